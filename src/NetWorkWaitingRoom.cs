/*
 * Runs a waiting room where each client holds a numbered slot, shows every player's card and
 * counts down to map selection. Shared numbers travel in Photon player properties: on Awake a
 * newcomer works out its slot and the room totals in GetStartData, SetDataPlayer copies the totals
 * to every player, and RPCs restart each client's countdown and draw the new card. Ready toggles
 * reach all clients through ChangeStates, which changes how fast the countdown falls.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using UnityEngine.UI;

public class NetWorkWaitingRoom : NetworkBehaviour
{
	private PhotonView PView;
	/// <summary>
	/// Local slot index, used as the child index under PanelStates.
	/// </summary>
	private int		IdRoom;

	/// <summary>
	/// Countdown step per second, moved by one per ready toggle, so it follows the number of ready
	/// players.
	/// </summary>
	int 	PowerCoroutine;
	public GameObject PanelStates;
	public Text 	TextTime;
	public Button	ButtonReady;
	public Button	ButtonUnredy;
	public 	int		WaitStartTime;

	/// <summary>
	/// The RPC targets All so the sender also updates its own count and card through ChangeStates.
	/// </summary>
	public void ChangeForReady()
	{
		ButtonReady.gameObject.SetActive(false);
		ButtonUnredy.gameObject.SetActive(true);
		this.PView.RPC("ChangeStates", PhotonTargets.All, IdRoom, true);
	}

	public void ChangeForUnready()
	{
		ButtonUnredy.gameObject.SetActive(false);
		ButtonReady.gameObject.SetActive(true);
		this.PView.RPC("ChangeStates", PhotonTargets.All, IdRoom, false);
	}

	public void ReturnMenu()
	{
		PhotonNetwork.Disconnect();
	}

	void LoadMapSelect()
	{
		StopAllCoroutines();
		Application.LoadLevel("MenuMapSelection");
	}

	/// <summary>
	/// Starts from the stored WaitStartTime and reads PowerCoroutine on every pass, so a ready
	/// change counts within a second; e.g. 20 with two ready shows 20, 18 ... 2 and loads after ten
	/// ticks, while with nobody ready the number stays put.
	/// </summary>
	IEnumerator WaitCoroutine(){
		WaitStartTime = (int)PhotonNetwork.player.customProperties["WaitStartTime"];
		while (WaitStartTime > 0)
		{
			TextTime.text = WaitStartTime.ToString();
			WaitStartTime -= PowerCoroutine;
			yield return new WaitForSeconds(1);
		}
		LoadMapSelect();
	}

	[PunRPC]
	public void ChangeStates(int numberId, bool NewStates)
	{
          GameObject CurrentState = PanelStates.transform.GetChild(numberId).GetChild(0).gameObject;
          var hash = PhotonNetwork.player.allProperties;
          // Every client counts the change, but only the sender stores it as its own State.
          if (NewStates == false)
          {
            PowerCoroutine --;
            if (numberId == IdRoom)
              hash["State"] = false;
            // These shades and texts must match those SetNewPlayer draws for the same card.
            CurrentState.GetComponent<Image>().color = new Color32(203, 77, 77, 255);
            CurrentState.transform.GetChild(2).GetComponent<Text>().text = "Not\nReady";
          }
           else
           {
             PowerCoroutine ++;
             if (numberId == IdRoom)
               hash["State"] = true;
             CurrentState.GetComponent<Image>().color = new Color32(97, 202, 77, 255);
             CurrentState.transform.GetChild(2).GetComponent<Text>().text = "Ready";
           }
          hash["PowerCoroutine"] = PowerCoroutine;
          PhotonNetwork.player.SetCustomProperties(hash);
	}

	/// <summary>
	/// IdPlayer -1 redraws all cards, any other value only the player with that IdRoom. A slot's
	/// child 1 is the placeholder and child 0 the card, whose children are the skin sprite, the
	/// name and the status text.
	/// </summary>
	[PunRPC]
	public void SetNewPlayer(int IdPlayer)
	{
          PhotonPlayer[] Players = PhotonNetwork.playerList;
          for (int i = 0; i < Players.Length; i++)
          {
              var hash = Players[i].allProperties;
		          if ((IdPlayer == -1)
		           || (IdPlayer == (int)hash["IdRoom"]))
		          {
		          	Debug.Log("Player id :" + hash["IdRoom"] + " have state: " + hash["State"]);
					GameObject CurrentState = PanelStates.transform.GetChild((int)hash["IdRoom"]).GetChild(0).gameObject;
					PanelStates.transform.GetChild((int)hash["IdRoom"]).GetChild(1).gameObject.SetActive(false);
					PanelStates.transform.GetChild((int)hash["IdRoom"]).GetChild(0).gameObject.SetActive(true);
					CurrentState.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("SkinCars/pic" + hash["Skin"]);
					CurrentState.transform.GetChild(1).GetComponent<Text>().text = (string)hash["Name"];
					// Both looks are drawn, as the slot may have shown a ready player who left.
					if ((bool)hash["State"])
					{
						CurrentState.GetComponent<Image>().color = new Color32(97, 202, 77, 255);
						CurrentState.transform.GetChild(2).GetComponent<Text>().text = "Ready";
					}
					else
					{
						CurrentState.GetComponent<Image>().color = new Color32(203, 77, 77, 255);
						CurrentState.transform.GetChild(2).GetComponent<Text>().text = "Not\nReady";
					}
		          }
          	}
	}

	/// <summary>
	/// Stopping by name works only because the coroutine is also started by name; the step comes
	/// back from the local properties written by SetDataPlayer or ChangeStates.
	/// </summary>
	[PunRPC]
	public void ResetCoroutineTime()
	{
		StopCoroutine("WaitCoroutine");
		PowerCoroutine = (int)PhotonNetwork.player.customProperties["PowerCoroutine"];
		StartCoroutine("WaitCoroutine");
	}

	ExitGames.Client.Photon.Hashtable GetStartData(NetworkSettings NetSet)
	{
		var h = new ExitGames.Client.Photon.Hashtable();
		PhotonPlayer[] Players = PhotonNetwork.playerList;

		// By default the newest player takes the last index. The loop overwrites it with the lowest
		// list position that no other player holds as its IdRoom.
		IdRoom = Players.Length - 1;
		h.Add("State", false);
		h.Add("Name", "Toto");
		h.Add("IdRoom", IdRoom);
		h.Add("Skin", NetSet.GetCarsName());

		if (Players.Length == 1)
		{
			h.Add("WaitStartTime", WaitStartTime);
			h.Add("PowerCoroutine", 0);
			h.Add("NumberPlayer", 1);

          	PhotonNetwork.player.SetCustomProperties(h);
		}
		else {
			int MaxPowerCoroutine = 0;
			int MaxNumberPlayer = 0;
			int IndexLocalPlayer = 0;
			int CandidateIdRoom = 0;

			// Candidates run 0, 1, 2 and the check skips the local player; once a free one below
			// the default is taken, later ones never pass. E.g. three players, others holding 0
			// and 2: the default 2 gives way to 1.
			for (int i = 0; i < Players.Length; i++)
			{
				if (CandidateIdRoom < (int)h["IdRoom"] && !System.Array.Exists(Players, p => p.ID != PhotonNetwork.player.ID && (int)p.customProperties["IdRoom"] == CandidateIdRoom))
				{
					h["IdRoom"] = CandidateIdRoom;
					Debug.Log("Assigne: " + h["IdRoom"]);
				}
				if (Players[i].ID == PhotonNetwork.player.ID)
				{
					Debug.Log("tour: " + i + ", id player: " + IdRoom);
					IndexLocalPlayer = i;
				}
				else
				{
				   	Debug.Log("tour: " + i + ", id player: " + Players[i].customProperties["IdRoom"]);
					if (MaxPowerCoroutine < (int)Players[i].customProperties["PowerCoroutine"])
						MaxPowerCoroutine = (int)Players[i].customProperties["PowerCoroutine"];
					if (MaxNumberPlayer < (int)Players[i].customProperties["NumberPlayer"])
						MaxNumberPlayer = (int)Players[i].customProperties["NumberPlayer"];
				}
				CandidateIdRoom ++;
			}

			// MaxNumberPlayer is the highest NumberPlayer among the others; with a base of 10 and
			// MaxNumberPlayer 2, the wait is 20 and NumberPlayer becomes 3.
			h.Add("WaitStartTime", WaitStartTime + 5 * MaxNumberPlayer);
			h.Add("PowerCoroutine", MaxPowerCoroutine);
			h.Add("NumberPlayer", MaxNumberPlayer + 1);
			Players[IndexLocalPlayer].SetCustomProperties(h);
		}

		// Read back from h since the loop may have replaced the default slot.
		PowerCoroutine = (int)h["PowerCoroutine"];
		IdRoom = (int)h["IdRoom"];
		NetSet.SetIdRoom(IdRoom);

		return h;
	}

	/// <summary>
	/// Keys missing from PlayerNewData leave each player's value as it was.
	/// </summary>
	void SetDataPlayer(ExitGames.Client.Photon.Hashtable PlayerNewData){
		PhotonPlayer[] Players = PhotonNetwork.playerList;

	    for (int i = 0; i < Players.Length; i++)
	    {
			var hash = Players[i].allProperties;
			if(PlayerNewData.ContainsKey("PowerCoroutine"))
		          hash["PowerCoroutine"] = PlayerNewData["PowerCoroutine"];
		    if(PlayerNewData.ContainsKey("WaitStartTime"))
		          hash["WaitStartTime"] = PlayerNewData["WaitStartTime"];
		    if (PlayerNewData.ContainsKey("NumberPlayer"))
                  hash["NumberPlayer"] = PlayerNewData["NumberPlayer"];

          	Players[i].SetCustomProperties(hash);
		}
	}

	/// <summary>
	/// Each remaining client runs this: a ready leaver lowers the step, NumberPlayer drops by one
	/// and the leaver's slot shows its placeholder again.
	/// </summary>
	public void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
	{
		var h = otherPlayer.allProperties;
		var Myh = PhotonNetwork.player.allProperties;

        if ((bool)h["State"])
        {
            Myh["PowerCoroutine"] = (int)Myh["PowerCoroutine"] - 1;
            PowerCoroutine --;
        }

        Myh["NumberPlayer"] = (int)Myh["NumberPlayer"] - 1;
        PhotonNetwork.player.SetCustomProperties(Myh);

        PanelStates.transform.GetChild((int)h["IdRoom"]).GetChild(0).gameObject.SetActive(false);
        PanelStates.transform.GetChild((int)h["IdRoom"]).GetChild(1).gameObject.SetActive(true);
	}

	/// <summary>
	/// Properties are set before ResetCoroutineTime reads them, and SetNewPlayer(-1) draws all
	/// existing players before the others are told to draw only this one.
	/// </summary>
	void Awake()
	{
		PView = GetComponent<PhotonView>();

		NetworkSettings NetSet = GameObject.Find("NetworkSettings").GetComponent<NetworkSettings>();

        if (!PhotonNetwork.connected)
        {
         Application.LoadLevel("MenuGame");
          return;
        }

		SetDataPlayer(GetStartData(NetSet));
		this.PView.RPC("ResetCoroutineTime", PhotonTargets.All);

		SetNewPlayer(-1);
		this.PView.RPC("SetNewPlayer", PhotonTargets.Others, IdRoom);

		PhotonNetwork.Instantiate(NetSet.GetCarsName(), new Vector3(0, 2, 0), Quaternion.identity, 0);
	}

	void UNetVersion()
	{
		return;
	}
	
	/// <summary>
	/// Returning false reports nothing written, so UNet sends no state from this behaviour.
	/// </summary>
	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		return false;
	}
	
	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		return;
	}
}
