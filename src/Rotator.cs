/*
 * Spins the object every frame by xSpeed, ySpeed and zSpeed degrees per second.
 */
using UnityEngine;

public class Rotator : MonoBehaviour {
    public int xSpeed = 20;
    public int ySpeed = 40;
    public int zSpeed = 60;

	void Update () {
        transform.Rotate(new Vector3(xSpeed, ySpeed, zSpeed) * Time.deltaTime);
	}
}
