/*
 * Holds the chosen car, map and scene across scene loads for online play (NetworkSettings) and
 * solo play (SoloSettings), each kept alive with DontDestroyOnLoad until a ReturnMenu or CarMenu
 * destroys it. NetworkSettings also connects to Photon and handles matchmaking: JoinRoom tries a
 * random room, a failed join creates one for up to eight players, and its creator loads LevelName.
 * The waiting room stores the player's slot here through SetIdRoom.
 */
using UnityEngine;
using System.Collections;

public class NetworkSettings : MonoBehaviour
{
	private int IdRoom;
	private int PositionRoom;
	private string LevelName = "WaitingRoom";
	private string CarsName = "metalcar";

	private void Awake()
	{
		PhotonNetwork.automaticallySyncScene = true; //level sync
		// Connects only while the peer is in its freshly created state, so a client already
		// connecting or connected is left alone.
		if (PhotonNetwork.connectionStateDetailed == PeerState.PeerCreated)
		{
			PhotonNetwork.ConnectUsingSettings("0.9");
		}

		// generate a name for this player, if none is assigned yet
		if (string.IsNullOrEmpty(PhotonNetwork.playerName))
		{
			PhotonNetwork.playerName = "PLayerName";
		}

		DontDestroyOnLoad(this.gameObject);
	}


	public void SetPositionRoom(int PlayerPosition)
	{
		this.PositionRoom = PlayerPosition;
	}


	public int GetPositionRoom()
	{
		return (this.PositionRoom);
	}




	public void SetIdRoom(int PlayerId)
	{
		this.IdRoom = PlayerId;
	}


	public int GetIdRoom()
	{
		return (this.IdRoom);
	}


	/// <summary>
	/// The map index goes to the player's Photon properties under SelectedMap, while the scene name
	/// stays local for StartLevel.
	/// </summary>
	public void SetLevelName(int level, string name)
	{
		var hash = PhotonNetwork.player.allProperties;
		if (hash.ContainsKey("SelectedMap"))
			hash["SelectedMap"] = level;
		else
			hash.Add("SelectedMap", level);
		PhotonNetwork.player.SetCustomProperties(hash);
		this.LevelName = name;
	}

	public void SetCarsName(string cars)
	{
		this.CarsName = cars;
	}


	public string GetCarsName()
	{
		return (this.CarsName);
	}


	public string GetLevelName()
	{
		return (this.LevelName);
	}


	public void StartLevel()
	{
		Debug.Log(this.LevelName);
		PhotonNetwork.LoadLevel(this.LevelName);
	}

	public void JoinRoom()
	{
		PhotonNetwork.JoinRandomRoom();
	}

	/// <summary>
	/// Only the creator loads the scene here; OnJoinedRoom just logs, so other clients follow
	/// through the automaticallySyncScene set in Awake.
	/// </summary>
	public void OnCreatedRoom()
	{
		Debug.Log("OnCreatedRoom");
		PhotonNetwork.LoadLevel(this.LevelName);
	}



	public void OnPhotonRandomJoinFailed()
	{
		Debug.Log("OnPhotonRandomJoinFailed got called. Happens if no room is available (or all full or invisible or closed). JoinrRandom filter-options can limit available rooms.");
		PhotonNetwork.CreateRoom("WaitingRoom", new RoomOptions() {maxPlayers = 8}, null);
	}

	public void ReturnMenu()
	{
		Application.LoadLevel("MenuGame");
		DestroyObject(this.gameObject);
	}


	public void OnLeftLobby()
	{
		Debug.Log("Left");
	}

	public void OnJoinedRoom()
	{
		Debug.Log("OnJoinedRoom");
	}

	public void OnPhotonCreateRoomFailed()
	{
		Debug.Log("OnPhotonCreateRoomFailed got called. This can happen if the room exists (even if not visible). Try another room name.");
	}

	public void OnPhotonJoinRoomFailed(object[] cause)
	{
		Debug.Log("OnPhotonJoinRoomFailed got called. This can happen if the room is not existing or full or closed.");
	}
}

public class SoloSettings : MonoBehaviour
{
	private string CarsName = "metalcar";
	private string LevelName = "Map01";

	public void SetCarsName(string cars)
	{
		this.CarsName = cars;
	}


	/// <summary>
	/// The level index is not kept; only the scene name is used by StartLevel.
	/// </summary>
	public void SetLevelName(int level, string name)
	{
		this.LevelName = name;
	}

	void Start()
	{
		DontDestroyOnLoad(this.gameObject);
	}

	public void ReturnMenu()
	{
		Application.LoadLevel("MenuGame");
		// The car menu brings a fresh BehaviorSolo, so this kept one must go or a stale copy is
		// found.
		DestroyObject(this.gameObject);
	}

	public void MapMenu()
	{
		Application.LoadLevel("MenuMapSelectionSolo");
	}

	/// <summary>
	/// Destroyed as in ReturnMenu, while MapMenu keeps this object so the chosen car stays set.
	/// </summary>
	public void CarMenu()
	{
		Application.LoadLevel("MenuCarSelectionSolo");
		DestroyObject(this.gameObject);
	}


	public void StartLevel()
	{
		Application.LoadLevel(LevelName);
	}


	public string GetCarsName()
	{
		return (this.CarsName);
	}
}
