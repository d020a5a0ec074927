using UnityEngine;

public class Weapon : MonoBehaviour
{
	public Transform explosion;
	private bool exploded;

	public Weapon ()
	{
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void Explode()
	{
		// Both weapons of a contact get the callback before either is destroyed, so each explodes
		// once.
		if (exploded)
			return;
		exploded = true;
		Vector3 weaponLocation = transform.position;
		// The effect appears half a unit above the weapon.
		weaponLocation += new Vector3(0, 0.5f, 0);

		Instantiate (explosion, weaponLocation, Quaternion.identity);
		Destroy (gameObject);
	}

	void OnTriggerEnter(Collider other)
	{
		GameObject go = other.gameObject;
		// Any tag containing "Malus" counts as another weapon; that object must carry a Weapon
		// component, and both explode.
		if((go.tag).Contains("Malus") == true) {
			go.GetComponent<Weapon>().Explode();
			Explode ();
		}
		else if(go.tag == "Obstacle") {
			Explode();
		}
	}
}
