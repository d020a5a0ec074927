/*
 * Runs the multiplayer map draw in a Photon room. Start assigns start slots by passing a token
 * from one player id to the next, has player 0 draw NumberRandom for everyone, and starts
 * TimerCoroutine. When that countdown ends, the second screen shows each player's map, an
 * animation stops on slot NumberRandom, and WaitStartMap hands that player's map to
 * NetworkSettings and starts the level.
 */
using System.Collections;         //Permet l'utilisation de collections
using System.Collections.Generic;
using UnityEngine;                //Import des fonctionnalités de Unity
using UnityEngine.UI;       //Import des fonctions d'affichage


public class NetworkSelectMap : MonoBehaviour
{
	public string SelectMap;
	public int WaitStartTime;
	public Text TextTime;
    public Text TextTimeStart;
    public GameObject ScreenFirst;
	public GameObject ScreenSecond;
	public ChoiceMap Mapping;

	private NetworkSettings NetSet;
	private PhotonView PView;
    private int NumberRandom;
    /// <summary>
    /// Each entry is 0 for a free start slot and 1 for a taken one; the array travels between
    /// clients through GeneratePosition.
    /// </summary>
    private int[] FreePlacement = new int[8];            //Place déjà occupée

    /// <summary>
    /// Retries until it finds an unused slot among the 8.
    /// </summary>
    private int ReturnFreePosition()
    {
        while (true)
        {
            int PositionNumber = Random.Range(0, 8);
            if (FreePlacement[PositionNumber] == 0)
            {
                FreePlacement[PositionNumber] = 1;
                return PositionNumber;
            }
        }
    }

    [PunRPC]
    public void GeneratePosition(int IdPlayer, int[] SettingsPlacement)
    {
        // Only the client whose IdRoom equals IdPlayer acts. It takes the array it was sent,
        // claims a slot and passes the array on with IdPlayer+1. For example, player 0 claims slot
        // 5, then player 1 draws among the other seven, and so on until no client holds the next
        // id.
        if (NetSet.GetIdRoom() == IdPlayer)       //Verif si l'identifiant correspond
        {
            FreePlacement = SettingsPlacement;
            NetSet.SetPositionRoom(ReturnFreePosition());       //Genere la position
            PView.RPC("GeneratePosition", PhotonTargets.Others, IdPlayer+1, FreePlacement);      //Envoie RPC pour tous les joueurs sauf celui qui travail
        }
    }

    [PunRPC]
    public void GenerateRandomMap(int IdPlayer, int MaxPlayer)
    {
        if (NetSet.GetIdRoom() == IdPlayer)       //Verif si l'identifiant correspond
        {
            // Integer Random.Range gives 0 to MaxPlayer-1, so with three players the result is 0,
            // 1 or 2. Sending to All sets the same NumberRandom on this client too.
            int RandomNumber = Random.Range(0, MaxPlayer);
            PView.RPC("SetNumberRandom", PhotonTargets.All,RandomNumber);      //Envoie RPC pour tous les joueurs
        }
    }

    [PunRPC]
    public void SetNumberRandom(int Number)
    {
        NumberRandom = Number;
    }

    /// <summary>
    /// Premiere serie d'execution pour changer de place
    /// </summary>
    public void StartGeneratePosition()
    {
        GeneratePosition(0, FreePlacement);            //Appel aux random play
    }

    private void ChangeScreen()
    {
        ScreenFirst.SetActive(false);
        ScreenSecond.SetActive(true);
        StartCoroutine("StartAnimationSelectionMap");
        StartCoroutine("WaitStartMap");
    }

    private void SetSecondView(int NumberPlayer)
    {
        // Starts at 1, so child 0 is left as the scene has it; with three players children 1 and 2
        // are shown.
        for(int i = 1; i < NumberPlayer;i++)
        {
            ScreenSecond.transform.GetChild(1).GetChild(i).gameObject.SetActive(true);
        }
    }

    private void SetLevelSecondView()
    {
        PhotonPlayer[] PlayerInRoom = PhotonNetwork.playerList;
        for (int i = 0; i < PlayerInRoom.Length; i++)
        {
            // SelectedMap indexes the ChoiceMap arrays and IdRoom picks the panel; both properties
            // must be stored as int for these casts.
            var MapSprite = Mapping.SpriteElemMap[(int)PlayerInRoom[i].customProperties["SelectedMap"]];
            var TextMap=Mapping.TextElemMap[(int)PlayerInRoom[i].customProperties["SelectedMap"]];

            ScreenSecond.transform.GetChild(1).GetChild((int)PlayerInRoom[i].customProperties["IdRoom"]).GetChild(1).GetComponent<Image>().sprite = MapSprite;
            ScreenSecond.transform.GetChild(1).GetChild((int)PlayerInRoom[i].customProperties["IdRoom"]).GetChild(2).GetComponent<Text>().text = TextMap;
        }
    }

    private IEnumerator WaitStartMap()
    {

        PhotonPlayer[] PlayerInRoom = PhotonNetwork.playerList;

        // Counts from 8 plus the player count down to 0, one second per step: with three players
        // it shows 11 to 0 over twelve seconds.
        for (int i = 8+ (int)PhotonNetwork.player.customProperties["NumberPlayer"]; i >= 0; i--)
        {
            TextTimeStart.text = i.ToString();
            yield return new WaitForSeconds(1f);
        }


        for (int i = 0; i < PlayerInRoom.Length; i++) 
        { 
            // If no player's IdRoom matches NumberRandom, the level set earlier is kept and still
            // started.
            if((int)PlayerInRoom[i].customProperties["IdRoom"] == NumberRandom) 
            { 
                NetSet.SetLevelName((int)PlayerInRoom[i].customProperties["SelectedMap"],Mapping.TextElemMap[(int)PlayerInRoom[i].customProperties["SelectedMap"]]);
            }
        }
        NetSet.StartLevel();
    }

	IEnumerator StartAnimationSelectionMap()
	{
        var np = (int)PhotonNetwork.player.customProperties["NumberPlayer"];

        if (np == 1)
        {
            ScreenSecond.transform.GetChild(1).GetChild(0).GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            // The wait per highlighted slot is 0.1 plus 0.1 times speed. Rounds 1 to 7 give 0.5,
            // 0.4, 0.3, 0.2, 0.3, 0.4 and 0.5 seconds, because speed drops three times and then
            // rises.
            var speed = 4;
            for (int i = 1; i <= 7; i++)
            {
                for (int j = 0; j < np; j++)
                {
                    ScreenSecond.transform.GetChild(1).GetChild(j).GetChild(0).gameObject.SetActive(true);
                    yield return new WaitForSeconds(0.1f + (0.1f * speed));
                    ScreenSecond.transform.GetChild(1).GetChild(j).GetChild(0).gameObject.SetActive(false);
                }

                if(i < 4)
                {
                    speed--;
                }
                else
                {
                    speed++;
                }
            }

            // Steps through the slots before NumberRandom at 0.75 seconds each and leaves the
            // highlight on the drawn slot.
            for (int j = 0; j < NumberRandom; j++)
            {
                ScreenSecond.transform.GetChild(1).GetChild(j).GetChild(0).gameObject.SetActive(true);
                yield return new WaitForSeconds(0.75f);
                ScreenSecond.transform.GetChild(1).GetChild(j).GetChild(0).gameObject.SetActive(false);
            }
            ScreenSecond.transform.GetChild(1).GetChild(NumberRandom).GetChild(0).gameObject.SetActive(true);
        }
    }

    IEnumerator SelectMapCoroutine()
	{
		int i = 0;
		while (i < 20) {
			TextTime.text = WaitStartTime.ToString();
			WaitStartTime--;
			yield return new WaitForSeconds (1f);
			i++;
		}
	}

	IEnumerator TimerCoroutine()
	{
		// Shows the value before lowering it: with WaitStartTime 3 it shows 3, 2, 1 and moves on
		// after three seconds; a value of 0 or less moves on at once.
		while (WaitStartTime > 0) {
			TextTime.text = WaitStartTime.ToString();
			WaitStartTime--;
			yield return new WaitForSeconds (1f);
		}
        SetLevelSecondView();
        ChangeScreen();
    }

	void Start ()       //Au début
	{
		NetSet = GameObject.Find ("NetworkSettings").GetComponent<NetworkSettings> ();
		PView = GetComponent<PhotonView> ();
        SetSecondView((int)PhotonNetwork.player.customProperties["NumberPlayer"]);

        // Level 0 named SelectMap is set first, so NetworkSettings holds a level before the draw.
        NetSet.SetLevelName (0, SelectMap);

		// Each client starts the chain with id 0 locally, but only player 0 acts on it, and
		// likewise for the map draw.
		StartGeneratePosition ();
        GenerateRandomMap(0, (int)PhotonNetwork.player.customProperties["NumberPlayer"]);

		StartCoroutine ("TimerCoroutine");
	}
}
