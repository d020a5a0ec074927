/*
 * Keeps one car's lives and munitions, lets the local player spend munitions on a mine, a missile
 * or a shield, and applies damage from hazards. Start finds the HUD objects by name and decides
 * whether this car reads keys and draws the HUD. Each Update refreshes the HUD, handles the number
 * keys and ends the shield after invincibilityDelay seconds. OnTriggerEnter collects Item pickups
 * and turns objects whose tag contains Malus into damage or into the loss of the shield.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectManager : MonoBehaviour
{
    public enum Types : int
    {
        /// <summary>
        /// Starts at 1, so Water is 2 and Explosion is 3.
        /// </summary>
        Fire = 1,
        Water,
        Explosion
    };

    public Types type = Types.Fire;

    public int lives;
    public int munitions = 100;

    public int livesMax = 50;
    public int munitionsMax = 500;
    
    public int minePrice = 30;
    public int missilePrice = 50;
    public int invincibilityPrice = 100;

    public Transform mine;
    public Transform missile;
    public AudioSource aShield;
    public AudioSource aItem;

    public float mineStartY = -3.5f;
    public float missileStartY = 4.0f;

    public int invincibilityDelay = 10;

    private GameObject healthBar;
    private GameObject munitionsBar;
    private GameObject SpeedNeedle;

    private GameObject livesUI;
    private GameObject munitionsUI;
    private GameObject minePriceUI;
    private GameObject missilePriceUI;
    private GameObject invincibilityPriceUI;
    private GameObject shield;

    private GameObject nbrlaps;

    private bool hasShield = false;
    private float lastTime;
    private bool IsIa;

    /// <summary>
    /// Static, so every car shares one base damage per hit.
    /// </summary>
    static public int force=10;
    // Use this for initialization
    void Start()
    {
        lives = livesMax;

        healthBar = GameObject.Find("HealthBar");
        munitionsBar = GameObject.Find("MunitionsBar");
        SpeedNeedle = GameObject.Find("Needle");

        livesUI = GameObject.Find("Lives");
        munitionsUI = GameObject.Find("Munitions");
        minePriceUI = GameObject.Find("MinePrice");
        missilePriceUI = GameObject.Find("MissilePrice");
        invincibilityPriceUI = GameObject.Find("InvincibilityPrice");

        nbrlaps= GameObject.Find("NbrLaps");

        shield = transform.GetChild(1).GetChild(2).gameObject;
        // Computer cars and other players' cars neither read the keys nor draw the HUD.
        IsIa = this.gameObject.GetComponent<Cars>().IsIa || !(this.gameObject.GetComponent<Cars>().SoloPlay || this.gameObject.GetComponent<Cars>().photonView.isMine);
    }

    void UpdateUI()
    {
        if (healthBar != null)
        {
            // The bars take a fraction: 25 lives out of 50 gives 0.5.
            healthBar.GetComponent<GUIBarScript>().Value = (float)lives / livesMax;
        }

        if (munitionsBar != null)
        {
            munitionsBar.GetComponent<GUIBarScript>().Value = (float)munitions / munitionsMax;
        }

        if (SpeedNeedle != null)
        {
            // The needle angle is 22 minus five times the speed: at 10 units per second it points
            // at -28 degrees.
            SpeedNeedle.transform.eulerAngles = new Vector3(0, 0, -this.gameObject.GetComponent<Cars>().R_voiture.velocity.magnitude * 5 + 22);
        }

        if (livesUI != null)
        {
            livesUI.GetComponent<Text>().text = lives.ToString();
        }

        if (munitionsUI != null)
        {
            munitionsUI.GetComponent<Text>().text = munitions.ToString();
        }

        if (minePriceUI != null)
        {
            minePriceUI.GetComponent<Text>().text = minePrice.ToString();
        }

        if (missilePriceUI != null)
        {
            missilePriceUI.GetComponent<Text>().text = missilePrice.ToString();
        }

        if (invincibilityPriceUI != null)
        {
            invincibilityPriceUI.GetComponent<Text>().text = invincibilityPrice.ToString();
        }

        // The lap shown is Turn+1, capped at NbrLaps: with NbrLaps 3, Turn 1 shows 2/3 and Turn 3
        // still shows 3/3.
        nbrlaps.GetComponent<Text>().text ="Laps "+ ((((this.GetComponent<Cars>().Turn+1)  <= (this.GetComponent<Cars>().NbrLaps) ) ? (this.GetComponent<Cars>().Turn + 1) : (this.GetComponent<Cars>().Turn))) + "/" + this.GetComponent<Cars>().NbrLaps;
    }

    void StartInvincibilityMode()
    {
        hasShield = true;
        shield.SetActive(true);
        aShield.Play();

        lastTime = Time.time;
    }

    void StopInvincibilityMode()
    {
        hasShield = false;
        shield.SetActive(false);
    }

    void Update()
    {

        if(!IsIa)
        {
            UpdateUI();
        }
        if (lives > 0 && !IsIa)
        {
            // The else-if chain allows one purchase per frame, and each purchase needs munitions
            // at least equal to its price.
            if ((Input.GetKeyDown(KeyCode.Keypad1) || Input.GetKeyDown(KeyCode.Alpha1)) && munitions >= minePrice)
            {
                munitions -= minePrice;
                // With the default mineStartY of -3.5 the mine lands behind the car; the missile
                // spawns 4 units ahead with the car's heading.
                Instantiate(mine, gameObject.transform.position + transform.forward * mineStartY, Quaternion.identity);
            }

            else if ((Input.GetKeyDown(KeyCode.Keypad2) || Input.GetKeyDown(KeyCode.Alpha2)) && munitions >= missilePrice)
            {
                munitions -= missilePrice;
                Instantiate(missile, gameObject.transform.position + transform.forward * missileStartY, transform.rotation);
            }

            else if ((Input.GetKeyDown(KeyCode.Keypad3) || Input.GetKeyDown(KeyCode.Alpha3)) && munitions >= invincibilityPrice)
            {
                munitions -= invincibilityPrice;
                // Buying while already shielded resets lastTime and so restarts the full delay.
                StartInvincibilityMode();
            }
        }

        // Runs for every car, including those that skip input.
        if (hasShield && Time.time - lastTime > invincibilityDelay)
        {
            StopInvincibilityMode();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        var hit = other.gameObject;

        if (hit.tag == "Item")
        {
            aItem.Play();
            hit.GetComponent<Item>().Sleep();
            getMunitions(hit.GetComponent<Item>().munitions);
                      
        }
        else if (hit.tag.Contains("Malus"))
        {
			// Every hazard explodes and is removed on contact, with or without a shield.
			hit.GetComponent<Weapon>().Explode();
			Destroy(hit);

            if (!hasShield)
            {
                // Damage is force times multi, rounded. With force 10, an Explosion car hit by
                // MalusWater loses 20, a Water car hit by MalusExplosion loses 5, and any other
                // pairing loses 10; lives stop at 0.
                float multi = 1;
                if (type == Types.Explosion && hit.tag == "MalusWater")
                {
                    multi = 2;
                }

                else if (type == Types.Water && hit.tag == "MalusExplosion")
                {
                    multi = 0.5f;
                }

                lives -= (int)Mathf.Round(force * multi);
                if (lives < 0)
                    lives = 0;
            }

            else
            {
                // A shield absorbs one hit and then ends.
                StopInvincibilityMode();
            }

            CheckGameOver();
        }
    }

    void getMunitions(int munitions)
    {
        // Adds the amount and caps the total at munitionsMax: 480 plus 30 gives 500.
        this.munitions += munitions;
        if (this.munitions > munitionsMax)
        {
            this.munitions = munitionsMax;
        }
        Debug.Log("get " + munitions + " munitions (total : " + this.munitions + ")");
    }

    void CheckGameOver()
    {
        // Only logs; nothing else reacts to zero lives here.
        if (lives <= 0)
        {
            Debug.Log("Game Over");
        }
    }

}
