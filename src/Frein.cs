/*
 * Brakes two wheel colliders of the locally driven car and switches two Light objects as its
 * lamps. Update turns the first wheel's rpm into a rounded speed v. ft_frein then compares v with
 * the Vertical axis: pushing fully against the direction of travel brakes wheels 0 and 1, cuts
 * their motor torque and keeps gome instances at roue[0] and roue[1]. Holding Space brakes the
 * same way and shows red lamps; otherwise the lamps are yellow while Vertical is negative and off
 * in all other cases.
 */
using UnityEngine;

public class Frein : MonoBehaviour
{
    public GameObject gome;
    public WheelCollider[] cars_w;
    public GameObject[] roue;
    private GameObject S_gome;
    private GameObject S_gome1;
    private bool IsIa;

    private GameObject frein_l;     //lampe li frein
    private GameObject frein_r;     //lampe re frein
    private float freinage;
    private float v;

    void Start()
    {
        freinage = 500;
        // Child 1 of this object must hold the two lamp objects as its first two children.
        frein_r = transform.GetChild(1).GetChild(0).gameObject;
        frein_l = transform.GetChild(1).GetChild(1).gameObject;
        IsIa = this.gameObject.GetComponent<Cars>().IsIa;
    }

    private void anim_frein(bool ind, Color col)
    {
        frein_r.SetActive(ind);
        frein_l.SetActive(ind);
        frein_l.GetComponent<Light>().color = col;
        frein_r.GetComponent<Light>().color = col;
    }

    private void ft_frein()
    {
        //CROISSONS
        if (Input.GetAxis("Vertical") == -1 && v > 0 || Input.GetAxis("Vertical") == 1 && v < 0)
        {
            // The pair is made once and then only moved. The null test is also true for a
            // destroyed instance, so a new pair is made in that case.
            if (!S_gome){
                S_gome = Instantiate(gome, roue[0].transform.position, transform.rotation) as GameObject;
                S_gome1 = Instantiate(gome, roue[1].transform.position, transform.rotation) as GameObject;
            } else {
                S_gome.transform.position = roue[0].transform.position;
                S_gome1.transform.position = roue[1].transform.position;
            }
            cars_w[0].brakeTorque = freinage;
            cars_w[1].brakeTorque = freinage;
            cars_w[0].motorTorque = 0; 
            cars_w[1].motorTorque = 0;
        }     
        else if (S_gome && !S_gome.GetComponent<Derapage>().verif)
        {
            // Once that input stops, both instances get verif and the release time a single time,
            // because this test skips them once verif is set.
            S_gome.GetComponent<Derapage>().verif = true;
            S_gome.GetComponent<Derapage>().timer = Time.time;
            S_gome1.GetComponent<Derapage>().verif = true;
            S_gome1.GetComponent<Derapage>().timer = Time.time;
        }
        if (Input.GetKey(KeyCode.Space))
        {
            cars_w[0].brakeTorque = freinage;
            cars_w[1].brakeTorque = freinage;
            cars_w[0].motorTorque = 0; 
            cars_w[1].motorTorque = 0;
            anim_frein(true, Color.red);
        }
        else
        {
            // Without Space held, brake torque is cleared every frame, except while the
            // opposite-direction brake above holds the wheels.
            if (!(Input.GetAxis("Vertical") == -1 && v > 0 || Input.GetAxis("Vertical") == 1 && v < 0))
            {
                cars_w[0].brakeTorque = 0; 
                cars_w[1].brakeTorque = 0;
            }
            if (Input.GetAxis("Vertical")<0)
            {
                anim_frein(true, Color.yellow);
            }
            else
            {
                anim_frein(false, Color.red);
            }
        }
    }

    void Update()
    {
        if (!IsIa) {
            // Circumference times rpm times 60, divided by 1000: a radius of 0.4 at 300 rpm gives
            // 45.24, which rounds to 45. Negative rpm gives a negative v.
            v = Mathf.PI * 2f * cars_w[0].radius * cars_w[0].rpm * 60f / 1000f;
            v= Mathf.Round(v);
            ft_frein();
        }
    }
}
