/*
 * Checks the Photon helper scripts that sit beside the game: score and team extensions on the
 * local player, the connecting status label, the server time display, the support logger, the
 * label for the pointed-at view, and the TimeKeeper interval gate.
 */
using System.Linq;
using System.Threading;
using ExitGames.Client.DemoParticle;
using UnityEngine;
using Xunit;
using static Play;

public class PluginHelperTests
{
    [Fact]
    public void ScoresAreSetAddedAndReadFromThePlayersProperties()
    {
        Game.Start(1);
        Assert.Equal(0, PhotonNetwork.player.GetScore());
        PhotonNetwork.player.SetScore(10);
        PhotonNetwork.player.AddScore(5);
        // AddScore adds to the stored value, so 10 + 5 gives 15, which is also kept in the
        // player's custom properties.
        Assert.Equal(15, PhotonNetwork.player.GetScore());
        Assert.Equal(15, PhotonNetwork.player.customProperties[PunPlayerScores.PlayerScoreProp]);
    }

    [Fact]
    public void TeamsAreNoneUntilSetAndSettingWarnsOffline()
    {
        Game.Start(1);
        var output = new System.IO.StringWriter();
        // Console output is captured so the offline warning can be checked, and standard output is
        // restored at the end.
        System.Console.SetOut(output);
        Assert.Equal(PunTeams.Team.none, PhotonNetwork.player.GetTeam());
        PhotonNetwork.player.SetTeam(PunTeams.Team.red);
        Assert.Contains("Not connectedAndReady", output.ToString());
        // Even offline with the warning, the team is still set locally.
        Assert.Equal(PunTeams.Team.red, PhotonNetwork.player.GetTeam());
        Online();
        // The buffer is cleared so that only output from the online call is checked.
        output.GetStringBuilder().Clear();
        PhotonNetwork.player.SetTeam(PunTeams.Team.blue);
        Assert.DoesNotContain("Not connectedAndReady", output.ToString());
        Assert.Equal(PunTeams.Team.blue, PhotonNetwork.player.GetTeam());
        System.Console.SetOut(new System.IO.StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = true });
    }

    [Fact]
    public void TheConnectingStatusShowsDotsByTimeAndEndsOnceJoined()
    {
        Game.Start(1);
        Do("click MenuGameScript LoadMultiScene", "wait 0.7");
        // After 0.7 s two dots are drawn, and after 1.1 s three, so the dot count grows with time.
        Assert.Equal(new[] { "Connecting . .", "Status: ConnectedToMaster" }, GUI.drawn);
        Do("wait 0.4");
        Assert.Equal("Connecting . . .", GUI.drawn[0]);
        ShowStatusWhenConnecting status = Get<ShowStatusWhenConnecting>("ShowStatusWhenConnecting");
        Do("click NetworkSettings JoinRoom", "wait 0.02");
        Assert.Contains("Status: Joined", GUI.drawn);
        // Joining a room turns the status component off.
        Assert.False(status.enabled);
    }

    [Fact]
    public void TheServerTimeIsShownAndFetchedOnTheButton()
    {
        Online();
        int stamp = PhotonNetwork.networkingPeer.ServerTimeInMilliSeconds;
        Assert.StartsWith("Time Offset: ", GUI.drawn[0]);
        // Server time equals the local tick count plus the displayed offset, within 100 ms.
        Assert.InRange(stamp - System.Environment.TickCount - int.Parse(GUI.drawn[0].Substring(13)), -100, 0);
        Thread.Sleep(50);
        Game.Frame();
        // A frame alone does not refresh the stored server time; only the fetch button does, so
        // after the 50 ms sleep the value grows by at least 40.
        Assert.Equal(stamp, PhotonNetwork.networkingPeer.ServerTimeInMilliSeconds);
        Do("gui fetch");
        Assert.InRange(PhotonNetwork.networkingPeer.ServerTimeInMilliSeconds - stamp, 40, 10000);
    }

    [Fact]
    public void TheSupportLoggerIsMadeOnceAndSurvivesLoads()
    {
        Game.Start(1);
        Do("click MenuGameScript LoadMultiScene", "wait 0.02");
        // The flag set on SupportLogger is passed on within a frame to the PunSupportLogger
        // component.
        Get<SupportLogger>("SupportLogger").LogTrafficStats = false;
        Do("wait 0.02");
        SupportLogging logging = Get<SupportLogging>("PunSupportLogger");
        Assert.False(logging.LogTrafficStats);
        Do("click NetworkSettings ReturnMenu", "wait 0.05", "click MenuGameScript LoadMultiScene", "wait 0.05");
        // After a return to the menu and a second load, the very same SupportLogging instance is
        // still the only one.
        Assert.Same(logging, Engine.All<SupportLogging>().Single());
    }

    [Fact]
    public void ThePointedAtLabelTellsTheViewAndItsOwner()
    {
        Cars player = Solo();
        Do("point " + player.name, "wait 0.02");
        // Owner 0 is labeled "scene", another id "owner: 3", and the local player's id "mine".
        Assert.Equal("ViewID 0 InstID 0 Lvl 0 scene", GUI.drawn.Single());
        player.GetComponent<PhotonView>().ownerId = 3;
        Do("wait 0.02");
        Assert.Equal("ViewID 0 InstID 0 Lvl 0 owner: 3", GUI.drawn.Single());
        player.GetComponent<PhotonView>().ownerId = PhotonNetwork.player.ID;
        Do("wait 0.02");
        Assert.Equal("ViewID 0 InstID 0 Lvl 0 mine", GUI.drawn.Single());
    }

    [Fact]
    public void TheTimeKeeperWaitsItsIntervalUnlessForcedOrDisabled()
    {
        // The 50 ms interval is still running at first and has passed after 80 ms. Reset starts it
        // again, setting ShouldExecute forces it true, and IsEnabled false overrides everything.
        var keeper = new TimeKeeper(50);
        Assert.False(keeper.ShouldExecute);
        Thread.Sleep(80);
        Assert.True(keeper.ShouldExecute);
        keeper.Reset();
        Assert.False(keeper.ShouldExecute);
        keeper.ShouldExecute = true;
        Assert.True(keeper.ShouldExecute);
        keeper.IsEnabled = false;
        Assert.False(keeper.ShouldExecute);
    }
}
