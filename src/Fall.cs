/*
 * Trigger that puts a car back on the track: when a collider whose grandparent is tagged Car
 * enters, that car moves to its current checkpoint and faces along it.
 */
using UnityEngine;

public class Fall : MonoBehaviour {

	GameObject cars;
	int CurrentCheckPoint;
	GameObject Checkpoint;

	void    OnTriggerEnter(Collider other)
	{
		if (other.gameObject.transform.parent && other.gameObject.transform.parent.parent)
		{
			cars = other.gameObject.transform.parent.parent.gameObject;
			CurrentCheckPoint = cars.GetComponent<Cars>().CurrentCheckPoint;
            // Child CurrentCheckPoint - 1 is the transform that Cars stores at
            // CheckPoint[CurrentCheckPoint], because that array starts with the parent; the
            // grandparent must carry Cars.
            Checkpoint = GameObject.Find("PlayerPosition").transform.GetChild(CurrentCheckPoint - 1).gameObject;
            if (cars.tag == "Car")
            {
                cars.GetComponent<Rigidbody>().isKinematic = true;
                cars.transform.position = new Vector3(Checkpoint.transform.position.x, Checkpoint.transform.position.y, Checkpoint.transform.position.z);
                cars.transform.rotation = Quaternion.LookRotation(Checkpoint.transform.forward);
                cars.GetComponent<Rigidbody>().isKinematic = false;
            }
        }
	}
}
