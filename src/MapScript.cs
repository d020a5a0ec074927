/*
 * Spawns the cars at the start of a race on the children of the StarterPosition object. Start
 * reads NetworkSettings when an object of that name exists, otherwise SoloSettings from
 * BehaviorSolo. In a network game the local car is created through Photon at the slot number held
 * by NetworkSettings. In solo play the player's car gets a random slot and AddIaSolo fills the
 * other slots with computer cars.
 */
using UnityEngine;          //Import des fonctionnalités de Unity
using System.Collections;   //Permet l'utilisation de collections

/// <summary>
/// Classe pour la gestion des maps
/// </summary>
public class MapScript : MonoBehaviour                          
{
    private NetworkSettings NetSet;
    private SoloSettings SoloSet;
    private GameObject Position;
    private GameObject StarterPosition;
    private GameObject CarInstance;

    /// <summary>
    /// Fills every slot from 0 to 7 except PositionPlayer; with PositionPlayer 3, slots 0, 1, 2, 4,
    /// 5, 6 and 7 each get a car, seven in all.
    /// </summary>
    private void AddIaSolo(int PositionPlayer)
    {
        string[] NameCars = { "metalcar", "watercar", "earthcar" };
        for (int i = 0; i < 8; i++)
        {
            if (i != PositionPlayer)
            {
                Position = StarterPosition.transform.GetChild(i).gameObject;
                // Each car takes the slot's position and rotation.
                CarInstance = Instantiate(Resources.Load(NameCars[(Random.Range(0,NameCars.Length))]), new Vector3(Position.transform.position.x, Position.transform.position.y, Position.transform.position.z), new Quaternion(Position.transform.rotation.x, Position.transform.rotation.y, Position.transform.rotation.z, Position.transform.rotation.w)) as GameObject;
				// Integer Random.Range excludes its upper bound, so the suffix is 0 to 999 and the
				// model index is 0 to 2; two cars can draw the same suffix.
				CarInstance.name += Random.Range(0, 1000);
				CarInstance.GetComponent<Cars>().IsIa = true;
                // Adds a whole number from 0 to 3 to each agent's speed.
                CarInstance.GetComponent<NavMeshAgent>().speed += Random.Range(0, 4);
            }
        }
    }

	void Start ()       //Au début
	{
        if (GameObject.Find("NetworkSettings") != null)
        {
            NetSet = GameObject.Find("NetworkSettings").GetComponent<NetworkSettings>();
        }
        else
        {
            SoloSet = GameObject.Find("BehaviorSolo").GetComponent<SoloSettings>();
        }

        StarterPosition = GameObject.Find("StarterPosition");
        if (NetSet != null)
        {
            Position = StarterPosition.transform.GetChild(NetSet.GetPositionRoom()).gameObject;
            // Photon creates the car on every client in the room, in group 0.
            CarInstance = PhotonNetwork.Instantiate(NetSet.GetCarsName(), new Vector3(Position.transform.position.x, Position.transform.position.y, Position.transform.position.z), new Quaternion(Position.transform.rotation.x, Position.transform.rotation.y, Position.transform.rotation.z, Position.transform.rotation.w), 0);
            CarInstance.GetComponent<Cars>().SoloPlay = false;
            CarInstance.GetComponent<Cars>().IsIa = false;
            CarInstance.GetComponent<Cars>().Position = NetSet.GetPositionRoom();
        }
        else
        {
            // Draws a slot from 0 to 7, so StarterPosition needs at least eight children.
            int NumberIndice = Random.Range(0, 8);
            Position = StarterPosition.transform.GetChild(NumberIndice).gameObject;
            CarInstance = Instantiate(Resources.Load(SoloSet.GetCarsName()), new Vector3(Position.transform.position.x, Position.transform.position.y, Position.transform.position.z), new Quaternion(Position.transform.rotation.x, Position.transform.rotation.y, Position.transform.rotation.z, Position.transform.rotation.w)) as GameObject;
            CarInstance.GetComponent<Cars>().SoloPlay = true;
            CarInstance.GetComponent<Cars>().IsIa = false;
            CarInstance.GetComponent<Cars>().Position = NumberIndice;
            AddIaSolo(NumberIndice);
        }
    }
	

	void Update ()      //A chaque frame
	{

	}
}
