/*
 * Toggles the camera on P between a close position at (0,1,0) and a chase position at (0,3.5,-10).
 */
using UnityEngine;

public class Cam : MonoBehaviour {
	
	
	void Start () {
	}
	
	void ft_cam()
	{
		if(Input.GetKeyDown (KeyCode.P))
		{
			if(this.transform.localPosition.y>1)
			{
			   this.transform.localPosition = new Vector3(0,1,0);
			   // Returning stops the second check from moving it straight back.
			   return;
			}
		}
		if(Input.GetKeyDown (KeyCode.P))
		{
		   this.transform.localPosition = new Vector3(0,3.5f,-10);
		}  
	}
	void Update () {
		ft_cam();		
	}
}
