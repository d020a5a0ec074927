/*
 * Leaves a gome instance at one wheel while the car slides. When the wheel is grounded, LeftShift
 * is held and a steering key is down, an instance is made at the wheel and follows it each frame.
 * Releasing LeftShift or leaving the ground sets that instance's Derapage verif and timer, after
 * which a new instance can be made.
 */
using UnityEngine;

public class roue : MonoBehaviour
{
    bool verif;
    private GameObject S_gome;
    private WheelCollider cars_w;
    public GameObject gome;
    // Use this for initialization
    void Start()
    {
        verif = false;
        cars_w = GetComponent<WheelCollider>();
    }

    void Update()
    {
        if (cars_w.isGrounded && Input.GetKey(KeyCode.LeftShift)
            && (verif == false || !S_gome || S_gome.GetComponent<Derapage>().verif)
            && (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.RightArrow)))
        {
            S_gome = Instantiate(gome, transform.position, transform.rotation) as GameObject;
            verif = true;
        }

        else if (Input.GetKeyUp(KeyCode.LeftShift) || (!cars_w.isGrounded && verif))
        {
            verif = false;
            if (S_gome)
            {
                S_gome.GetComponent<Derapage>().verif = true;
                S_gome.GetComponent<Derapage>().timer = Time.time;
            }
        }

        if (S_gome && verif && !S_gome.GetComponent<Derapage>().verif && cars_w.isGrounded)
        {
            S_gome.transform.position = transform.position;
        }
    }
}
