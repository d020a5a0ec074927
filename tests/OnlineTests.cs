/*
 * Drives the multiplayer game end to end through scripted input: connecting from the car menu,
 * joining or creating the waiting room, seats and ready states, the countdown into the map vote,
 * the drawn map, and the race. In the race the own car sends its pose and remote cars ease toward
 * the poses they receive. Each test starts from Game.Start, Online or Race and then checks scene
 * names, player custom properties and the UI. Rival builds the table another client would publish,
 * and OwnCar picks the car whose PhotonView is mine.
 */
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class OnlineTests
{
    /// <summary>What another player's client sets for itself in the waiting room.</summary>
    static Hashtable Rival(int idRoom, bool ready)
    {
        // NumberPlayer is always idRoom + 1, and PowerCoroutine is 1 only for a ready rival. For
        // example, Rival(1, false) yields IdRoom 1, NumberPlayer 2, State false and PowerCoroutine
        // 0.
        return new Hashtable { { "State", ready }, { "Name", "Rival" }, { "IdRoom", idRoom }, { "Skin", "earthcar" }, { "WaitStartTime", 10 },
            { "PowerCoroutine", ready ? 1 : 0 }, { "NumberPlayer", idRoom + 1 }, { "SelectedMap", 0 } };
    }

    /// <summary>
    /// Single throws unless exactly one tagged car has a PhotonView owned locally, so every caller
    /// also checks that only one own car was spawned.
    /// </summary>
    static GameObject OwnCar() { return GameObject.FindGameObjectsWithTag("Car").Single(c => c.GetComponent<PhotonView>().isMine); }

    /// <summary>Through the waiting room and the map vote into the race.</summary>
    static GameObject Race()
    {
        Online();
        // The 32 seconds roughly cover the countdown and the map-vote timings that the vote test
        // waits through step by step. The race scene therefore has its cars when OwnCar searches.
        Do("click NetWorkWaitingRoom ChangeForReady", "wait 32");
        return OwnCar();
    }

    [Fact]
    public void TheCarMenuConnectsCreatesOrJoinsARoomAndGoesBack()
    {
        Game.Start(1);
        // One step right from the default car selects watercar, which the own spawned car's name
        // confirms below.
        Do("click MenuGameScript LoadMultiScene", "wait 0.05", "click ChoiceCars ButtonRight");
        Assert.True(PhotonNetwork.connected);
        // No room exists yet, so joining creates a room named WaitingRoom and loads the scene of
        // the same name.
        Do("click NetworkSettings JoinRoom", "wait 0.05");
        Assert.Equal("WaitingRoom", Engine.scene);
        Assert.Equal("WaitingRoom", PhotonNetwork.room.name);
        Assert.StartsWith("watercar(Clone)", OwnCar().name);
        Do("click NetworkSettings ReturnMenu", "wait 0.05");
        Assert.Equal("MenuGame", Engine.scene);
        // Going back must destroy the NetworkSettings object, so the next visit to the car menu
        // does not find a leftover one.
        Assert.Null(Find("NetworkSettings"));
        Game.Start(1);
        // The existing room already seats IdRoom 1 and 2, so the joining player must take the free
        // seat 0.
        PhotonPlayer master = PhotonNetwork.OpenRoom("Other", "WaitingRoom", Rival(1, false)), second = new PhotonPlayer(5) { customProperties = Rival(2, false) };
        PhotonNetwork.rooms[0].players.Add(second);
        Do("click MenuGameScript LoadMultiScene", "wait 0.05", "click NetworkSettings JoinRoom", "wait 0.05");
        Assert.Equal("WaitingRoom", Engine.scene);
        // The list keeps join order: the room's master, then the added player, then the local
        // player last.
        Assert.Equal(new[] { master, second, PhotonNetwork.player }, PhotonNetwork.playerList);
        Assert.Equal(0, PhotonNetwork.player.customProperties["IdRoom"]);
    }

    [Fact]
    public void TheWaitingRoomSeatsDrawsReadiesCountsDownAndLetsPlayersGo()
    {
        Game.Start(1);
        PhotonPlayer rival = PhotonNetwork.OpenRoom("Other", "WaitingRoom", Rival(0, true));
        Do("click MenuGameScript LoadMultiScene", "wait 0.05", "click NetworkSettings JoinRoom", "wait 0.05");
        Hashtable mine = PhotonNetwork.player.customProperties;
        // The rival holds seat 0, so the own IdRoom is 1. NumberPlayer counts two players and
        // PowerCoroutine counts the one ready rival.
        Assert.Equal(new object[] { 1, 15, 2, 1 }, new[] { mine["IdRoom"], mine["WaitStartTime"], mine["NumberPlayer"], mine["PowerCoroutine"] });
        Assert.Equal(2, rival.customProperties["NumberPlayer"]);
        // The skin image's sprite name is the rival's Skin value with "pic" in front.
        Assert.Equal("Rival Ready picearthcar", Get<Text>("Canvas/PanelStates/Slot0/Card/Name").text + " " + Get<Text>("Canvas/PanelStates/Slot0/Card/State").text + " " + Get<Image>("Canvas/PanelStates/Slot0/Card/Skin").sprite.name);
        Assert.Equal("Toto", Get<Text>("Canvas/PanelStates/Slot1/Card/Name").text);
        Assert.Null(Find("Canvas/PanelStates/Slot1/Empty"));
        NetWorkWaitingRoom room = Get<NetWorkWaitingRoom>("NetWorkWaitingRoom");
        // Flipping slot 0's card state leaves the local State property alone; only the ready
        // button sets it.
        room.ChangeStates(0, false);
        room.ChangeStates(0, true);
        Assert.Equal(false, mine["State"]);
        Do("click NetWorkWaitingRoom ChangeForReady");
        Assert.Null(Find("Canvas/Ready"));
        Assert.NotNull(Find("Canvas/Unready"));
        // A ready card is tinted green, and an unready one is tinted red further down.
        Assert.Equal((Color)new Color32(97, 202, 77, 255), Get<Image>("Canvas/PanelStates/Slot1/Card").color);
        Assert.Equal(2, mine["PowerCoroutine"]);
        Do("wait 1");
        int before = int.Parse(Get<Text>("Canvas/TextTime").text);
        Do("wait 1");
        // With both players ready, the timer text falls by 2 within one second. Later, with one
        // ready player, it falls by only 1.
        Assert.Equal(before - 2, int.Parse(Get<Text>("Canvas/TextTime").text));
        PhotonNetwork.RemovePlayer(rival);
        Assert.Null(Find("Canvas/PanelStates/Slot0/Card"));
        Assert.NotNull(Find("Canvas/PanelStates/Slot0/Empty"));
        // Removing the rival empties slot 0 and recounts both totals down to the local player
        // alone.
        Assert.Equal(new object[] { 1, 1 }, new[] { mine["NumberPlayer"], mine["PowerCoroutine"] });
        PhotonNetwork.AddPlayer(Rival(0, false));
        // SetNewPlayer redraws seat 0 from the rival's properties, which now show it as not ready.
        room.SetNewPlayer(0);
        Assert.Equal("Not\nReady", Get<Text>("Canvas/PanelStates/Slot0/Card/State").text);
        Do("click NetWorkWaitingRoom ChangeForUnready");
        Assert.NotNull(Find("Canvas/Ready"));
        Assert.Equal((Color)new Color32(203, 77, 77, 255), Get<Image>("Canvas/PanelStates/Slot1/Card").color);
        Do("click NetWorkWaitingRoom ChangeForReady", "wait 1");
        before = int.Parse(Get<Text>("Canvas/TextTime").text);
        Do("wait 1");
        Assert.Equal(before - 1, int.Parse(Get<Text>("Canvas/TextTime").text));
        // The lone ready player's countdown finishes within these 11 seconds and opens the map
        // vote.
        Do("wait 11");
        Assert.Equal("MenuMapSelection", Engine.scene);
    }

    [Fact]
    public void TheMapVoteSeatsDrawsShowsTheVotesAndLoadsTheDrawnMap()
    {
        Online();
        PhotonNetwork.AddPlayer(Rival(1, true));
        // NumberPlayer is set by hand to 2 so the local count includes the added rival.
        PhotonNetwork.player.SetCustomProperties(new Hashtable { { "NumberPlayer", 2 } });
        Do("click NetWorkWaitingRoom ChangeForReady", "wait 11");
        Assert.Equal("MenuMapSelection", Engine.scene);
        NetworkSettings settings = Get<NetworkSettings>("NetworkSettings");
        // FreePlacement holds a 1 at the own starting position.
        Assert.Equal(1, ((int[])Field(Get<NetworkSelectMap>("NetworkSelectMap"), "FreePlacement"))[settings.GetPositionRoom()]);
        Do("click ChoiceMap ButtonRight");
        Assert.Equal(1, PhotonNetwork.player.customProperties["SelectedMap"]);
        Do("wait 10");
        Assert.Null(Find("ScreenFirst"));
        // The panels list each seat's pick: the own choice 1 shows Map02 and the rival's 0 shows
        // Map01.
        Assert.Equal("Map02 Map01", Get<Text>("ScreenSecond/Panels/Panel0/Name").text + " " + Get<Text>("ScreenSecond/Panels/Panel1/Name").text);
        // NumberRandom is the index of the drawn panel, 0 or 1. Only that panel gets a highlight,
        // and its map is the one loaded.
        int drawn = (int)Field(Get<NetworkSelectMap>("NetworkSelectMap"), "NumberRandom");
        Do("wait 8");
        Assert.NotNull(Find("ScreenSecond/Panels/Panel" + drawn + "/Highlight"));
        Assert.Null(Find("ScreenSecond/Panels/Panel" + (1 - drawn) + "/Highlight"));
        Do("wait 3.5");
        Assert.Equal(drawn == 0 ? "Map02" : "Map01", Engine.scene);
    }

    [Fact]
    public void TheEighthPlayerGetsTheLastFreeSlot()
    {
        Online();
        Do("click NetWorkWaitingRoom ChangeForReady", "wait 11");
        // Seats 0 to 6 are marked 1 and only seat 7 is 0, so the generated position must be 7.
        Get<NetworkSelectMap>("NetworkSelectMap").GeneratePosition(0, new[] { 1, 1, 1, 1, 1, 1, 1, 0 });
        Assert.Equal(7, Get<NetworkSettings>("NetworkSettings").GetPositionRoom());
    }

    [Fact]
    public void TheWaitingRoomWithoutAConnectionGoesBackToTheMenu()
    {
        Game.Start(1);
        Do("click MenuGameScript LoadMultiScene", "wait 0.05");
        PhotonNetwork.Disconnect();
        // Opening the waiting room while disconnected has to send the game straight back to the
        // main menu.
        Application.LoadLevel("WaitingRoom");
        Do("wait 0.05");
        Assert.Equal("MenuGame", Engine.scene);
    }

    [Fact]
    public void TheOnlineRaceSendsTheOwnPoseAndEasesRemoteCarsToTheirs()
    {
        GameObject car = Race();
        PhotonView view = car.GetComponent<PhotonView>();
        // An online car's name is its prefab clone name followed by its viewID.
        Assert.Equal("metalcar(Clone)" + view.viewID, car.name);
        Assert.True(Find(car.name + "/Camera").activeSelf);
        // The car stands on the StarterPosition child picked by its room position, within 0.01
        // units and with the same rotation.
        Transform slot = Find("StarterPosition").transform.GetChild(Get<NetworkSettings>("NetworkSettings").GetPositionRoom());
        Assert.True(Vector3.Distance(slot.position, car.transform.position) < 0.01f);
        Assert.Equal(slot.rotation.ToString(), car.transform.rotation.ToString());
        // Child 0 of Meshes is steered by D, and child 2 is a wheel that turns while driving and
        // sends its own rotation.
        Transform front = Find(car.name + "/Meshes").transform.GetChild(0), rear = Find(car.name + "/Meshes").transform.GetChild(2);
        Quaternion still = rear.rotation;
        Do("hold W", "hold D", "wait 0.1");
        Assert.True(Vector3.Distance(slot.position, car.transform.position) > 0.01f);
        // The car's view sends exactly its position and rotation, in that order.
        Assert.Equal(new object[] { car.transform.position, car.transform.rotation }, view.lastSent.ToArray());
        Assert.Equal(Quaternion.Euler(0, 12, 0).ToString(), front.localRotation.ToString());
        Assert.NotEqual(still.ToString(), rear.rotation.ToString());
        Assert.Equal(new object[] { rear.rotation }, rear.GetComponent<PhotonView>().lastSent.ToArray());
        var remote = (GameObject)Object.Instantiate(Resources.Load("earthcar"), Vector3.zero, Quaternion.identity);
        remote.GetComponent<PhotonView>().ownerId = 2;
        Do("release W", "release D", "wait 0.02");
        // The remote car is at the origin and receives a pose 12 units away. After one 0.02 s step
        // it has moved only to x = 1, and after 3 s it is within 0.1 units.
        remote.GetComponent<PhotonView>().Receive(new Vector3(12, 0, 0), Quaternion.Euler(0, 90, 0));
        Do("wait 0.02");
        Assert.Equal(new Vector3(1, 0, 0).ToString(), remote.transform.position.ToString());
        Do("wait 3");
        Assert.True(Vector3.Distance(new Vector3(12, 0, 0), remote.transform.position) < 0.1f);
        Transform wheel = remote.transform.Find("Meshes").GetChild(2);
        // A received wheel rotation is applied at once, without easing.
        wheel.GetComponent<PhotonView>().Receive(Quaternion.Euler(40, 90, 0));
        Assert.Equal(Quaternion.Euler(40, 90, 0).ToString(), wheel.rotation.ToString());
        Do("tap Alpha1");
        Assert.Single(Engine.All<Weapon>());
        // A remote car one lap ahead pushes the own car down to position 2.
        remote.GetComponent<Cars>().Turn = 1;
        Do("wait 0.2");
        Assert.Equal(2, car.GetComponent<Cars>().Position);
    }

    [Fact]
    public void AnOnlineRaceShowsItsFinishBoardOnceAndDrivesOn()
    {
        GameObject car = Race();
        Cars cars = car.GetComponent<Cars>();
        cars.Turn = 2;
        cars.CurrentCheckPoint = 3;
        // Lap 2 with checkpoint 3 reached makes the next start-line crossing the finish.
        Do("trigger StartLine " + car.name + "/Body/corp", "wait 0.5");
        Text row = Find("Canvas/Finish/Rows/Row1").GetComponent<Text>();
        Assert.Equal("1\tmetalcar", row.text);
        // The own row on the finish board is green.
        Assert.Equal(Color.green, row.color);
        Assert.True(cars.IsIa);
        // After finishing, the car becomes computer-driven, with its agent heading for one of the
        // IaPath points.
        Assert.Contains(Find("IaPath").GetComponentsInChildren<Transform>(), p => p.position.Equals(car.GetComponent<NavMeshAgent>().destination));
    }

    [Fact]
    public void ThePauseMenuLeavesTheRoomForTheMainMenu()
    {
        Race();
        Do("click SettingsMenu ReturnMenu", "wait 0.05");
        // Returning from the race's pause menu disconnects and removes NetworkSettings.
        Assert.False(PhotonNetwork.connected);
        Assert.Equal("MenuGame", Engine.scene);
        Assert.Null(Find("NetworkSettings"));
    }
}
