using UnityEngine;

public class Missile : MonoBehaviour
{
 private Rigidbody rb;
 public int range = 1;
 public int speed = 80;
	// Use this for initialization
	void Start () {
     rb = GetComponent<Rigidbody>();
		// range is the lifetime in seconds.
		Invoke ("Destroy", range);
	}

	private void Destroy(){
		Destroy(gameObject);
	}

	// Update is called once per frame
	void FixedUpdate () {
    // The impulse is the target velocity minus the current one, so at mass 1 the missile moves at
    // exactly speed along forward each physics step.
    rb.AddForce (transform.forward * speed - rb.velocity, ForceMode.Impulse);
	}

	void Update ()
	{
	}
}
