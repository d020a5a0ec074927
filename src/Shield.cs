using UnityEngine;

public class Shield : MonoBehaviour
{
	public Shield ()
	{
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void setCar(Transform car)
    {
    	// Once parented, the shield follows the car and keeps its current world position.
    	gameObject.transform.parent = car;
    }
}
