/*
 * Destroys its GameObject three seconds after it first sees Left Shift released or no steering key
 * held (A, D, left or right arrow). The latched verif flag keeps the start time from moving.
 */
using UnityEngine;

public class Derapage : Photon.MonoBehaviour {
    
    public bool verif;
    public float   timer;

	void Start () {
		gameObject.name = gameObject.name + GetInstanceID();
		verif = false;
	}

	void Update () {
	    if (verif == false && Input.GetKeyUp(KeyCode.LeftShift))
		{
		    verif = true;
		    timer = Time.time;
		}
		if (verif == false && Input.GetKey(KeyCode.A) == false && Input.GetKey(KeyCode.D) == false && Input.GetKey (KeyCode.RightArrow) == false && Input.GetKey(KeyCode.LeftArrow) == false)
		{
			verif = true;
			timer = Time.time;
		}
		if (verif == true && (Time.time - timer) > 3)
		{
			Destroy(gameObject);
		}
	}
}
