using UnityEngine;

public class Explosion : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// The effect removes itself 2 seconds after it appears.
		Invoke("Destroy", 2f);
	}
	void Destroy(){
		Destroy(gameObject);
	}
	// Update is called once per frame
	void Update () {

	}
} 
