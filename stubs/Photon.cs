// Stand-in for the networking plug-in and its game server (namespace Photon, PhotonNetwork,
// PhotonView, PhotonPlayer, ExitGames.Client.Photon.Hashtable, and the plug-in's helpers
// InputToEvent, SupportLogging and PunTeams). The server is kept inside the process with this
// program as its one client: rooms, players and their properties, RPCs to this client,
// view serialization each frame and the server's clock. Nothing goes over a network; other
// players are made by the host through the internal calls OpenRoom, AddPlayer and RemovePlayer.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine;

namespace ExitGames.Client.Photon
{
    /// <summary>A missing key reads as null.</summary>
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get { object value; TryGetValue(key, out value); return value; }
            set { base[key] = value; }
        }
    }
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
    }
}

public enum PeerState { PeerCreated, ConnectedToMaster, Joined }

public enum PhotonTargets { All, Others }

public class PunRPC : Attribute { }

public class RoomOptions
{
    public int maxPlayers;
}

public class TypedLobby { }

public class PhotonMessageInfo { }

public class PhotonStream
{
    internal List<object> data = new List<object>();
    int read;

    public bool isWriting { get; internal set; }
    public void SendNext(object value) { data.Add(value); }
    public object ReceiveNext() { return data[read++]; }
}

public class PhotonPlayer
{
    public int ID;
    public ExitGames.Client.Photon.Hashtable customProperties = new ExitGames.Client.Photon.Hashtable();

    internal PhotonPlayer(int id) { ID = id; }

    public ExitGames.Client.Photon.Hashtable allProperties
    {
        get
        {
            var copy = new ExitGames.Client.Photon.Hashtable();
            foreach (KeyValuePair<object, object> pair in customProperties)
                copy[pair.Key] = pair.Value;
            return copy;
        }
    }

    /// <summary>Merges into customProperties; a null value removes the key.</summary>
    public void SetCustomProperties(ExitGames.Client.Photon.Hashtable properties)
    {
        foreach (KeyValuePair<object, object> pair in properties)
            if (pair.Value == null)
                customProperties.Remove(pair.Key);
            else
                customProperties[pair.Key] = pair.Value;
    }
}

public class PhotonView : UnityEngine.MonoBehaviour
{
    public int viewID, ownerId, instantiationId, prefix;
    /// <summary>What this view wrote in the last frame, as sent to the others.</summary>
    internal List<object> lastSent;

    public bool isMine { get { return ownerId == PhotonNetwork.player.ID; } }
    public bool isSceneView { get { return ownerId == 0; } }

    /// <summary>Runs the [PunRPC] method at once for All; Others are the other clients, of whom there are none here.</summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (target != PhotonTargets.All)
            return;
        foreach (UnityEngine.MonoBehaviour b in gameObject.components.OfType<UnityEngine.MonoBehaviour>().ToList())
        {
            System.Reflection.MethodInfo m = Engine.Method(b.GetType(), methodName);
            if (m != null && m.IsDefined(typeof(PunRPC), false))
                Engine.Call(b, methodName, parameters);
        }
    }

    internal List<object> Serialize(bool writing, List<object> values)
    {
        var stream = new PhotonStream { isWriting = writing, data = values };
        foreach (UnityEngine.MonoBehaviour b in gameObject.components.OfType<UnityEngine.MonoBehaviour>().ToList())
            Engine.Call(b, "OnPhotonSerializeView", stream, new PhotonMessageInfo());
        return stream.data;
    }

    /// <summary>Host side: hands another client's values to this view, which reads them.</summary>
    internal void Receive(params object[] values)
    {
        Serialize(false, values.ToList());
    }
}

public class NetworkingPeer
{
    internal static Stopwatch serverClock = Stopwatch.StartNew();

    /// <summary>The server's clock in ms, as last fetched.</summary>
    public int ServerTimeInMilliSeconds { get; internal set; }
}

/// <summary>Writes the views that are mine each frame while in a room; kept across loads like the plug-in's own handler.</summary>
internal class PhotonHandler : UnityEngine.MonoBehaviour
{
    void LateUpdate()
    {
        if (PhotonNetwork.room == null)
            return;
        foreach (PhotonView view in Engine.All<PhotonView>().ToList())
            if (view.isMine)
                view.lastSent = view.Serialize(true, new List<object>());
    }
}

public static class PhotonNetwork
{
    internal class Room
    {
        public string name, level;
        public int maxPlayers, nextActor = 1;
        public List<PhotonPlayer> players = new List<PhotonPlayer>();
    }

    internal static List<Room> rooms = new List<Room>();
    internal static Room room;
    static int lastViewId;

    public static bool automaticallySyncScene;
    public static string playerName;
    public static PhotonPlayer player { get; private set; } = new PhotonPlayer(-1);
    public static PeerState connectionStateDetailed { get; private set; }
    public static NetworkingPeer networkingPeer { get; private set; } = new NetworkingPeer();

    public static bool connected { get { return connectionStateDetailed != PeerState.PeerCreated; } }
    public static bool connectedAndReady { get { return connected; } }
    public static PhotonPlayer[] playerList { get { return room == null ? new PhotonPlayer[0] : room.players.ToArray(); } }

    internal static void Reset()
    {
        rooms.Clear();
        room = null;
        lastViewId = 0;
        automaticallySyncScene = false;
        playerName = null;
        player = new PhotonPlayer(-1);
        connectionStateDetailed = PeerState.PeerCreated;
        networkingPeer = new NetworkingPeer();
    }

    /// <summary>Connects at once.</summary>
    public static bool ConnectUsingSettings(string gameVersion)
    {
        connectionStateDetailed = PeerState.ConnectedToMaster;
        FetchServerTimestamp();
        if (GameObject.Find("PhotonMono") == null)
        {
            var handler = new GameObject("PhotonMono");
            handler.AddComponent<PhotonHandler>();
            UnityEngine.Object.DontDestroyOnLoad(handler);
        }
        return true;
    }

    /// <summary>Leaves any room and goes back to the state before connecting.</summary>
    public static void Disconnect()
    {
        if (room != null)
        {
            room.players.Remove(player);
            if (room.players.Count == 0)
                rooms.Remove(room);
            room = null;
        }
        player = new PhotonPlayer(-1);
        connectionStateDetailed = PeerState.PeerCreated;
    }

    public static bool FetchServerTimestamp()
    {
        networkingPeer.ServerTimeInMilliSeconds = (int)NetworkingPeer.serverClock.ElapsedMilliseconds;
        return true;
    }

    public static bool JoinRandomRoom()
    {
        Room open = rooms.FirstOrDefault(r => r.players.Count < r.maxPlayers);
        if (open == null)
        {
            Engine.Broadcast("OnPhotonRandomJoinFailed");
            return false;
        }
        Enter(open);
        Engine.Broadcast("OnJoinedRoom");
        // The level the master client loaded is loaded here too.
        if (automaticallySyncScene && open.level != null)
            Application.LoadLevel(open.level);
        return true;
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (rooms.Any(r => r.name == roomName))
        {
            Engine.Broadcast("OnPhotonCreateRoomFailed");
            return false;
        }
        var created = new Room { name = roomName, maxPlayers = roomOptions.maxPlayers };
        rooms.Add(created);
        Enter(created);
        Engine.Broadcast("OnCreatedRoom");
        Engine.Broadcast("OnJoinedRoom");
        return true;
    }

    static void Enter(Room joined)
    {
        room = joined;
        player.ID = joined.nextActor++;
        joined.players.Add(player);
        connectionStateDetailed = PeerState.Joined;
    }

    /// <summary>Loads through the engine; the master client's level is the room's.</summary>
    public static void LoadLevel(string levelName)
    {
        if (room != null && room.players[0] == player)
            room.level = levelName;
        Application.LoadLevel(levelName);
    }

    /// <summary>Copies the prefab as the engine does; every view in the copy gets an id owned by the local player.</summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
    {
        var copy = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(prefabName), position, rotation);
        PhotonView[] views = copy.GetComponentsInChildren<PhotonView>();
        foreach (PhotonView view in views)
        {
            view.viewID = player.ID * 1000 + ++lastViewId;
            view.ownerId = player.ID;
            view.instantiationId = views[0].viewID;
        }
        return copy;
    }

    /// <summary>Host side: a room held by another player, its master, who has loaded that level.</summary>
    internal static PhotonPlayer OpenRoom(string roomName, string level, ExitGames.Client.Photon.Hashtable properties)
    {
        var opened = new Room { name = roomName, level = level, maxPlayers = 8 };
        rooms.Add(opened);
        Room current = room;
        room = opened;
        PhotonPlayer master = AddPlayer(properties);
        room = current;
        return master;
    }

    /// <summary>Host side: another client's player enters the room, with the properties it set.</summary>
    internal static PhotonPlayer AddPlayer(ExitGames.Client.Photon.Hashtable properties)
    {
        var other = new PhotonPlayer(room.nextActor++);
        other.SetCustomProperties(properties);
        room.players.Add(other);
        return other;
    }

    /// <summary>Host side: another client's player leaves the room.</summary>
    internal static void RemovePlayer(PhotonPlayer other)
    {
        room.players.Remove(other);
        Engine.Broadcast("OnPhotonPlayerDisconnected", other);
    }
}

public static class PhotonExtensions
{
    public static PhotonView GetPhotonView(this GameObject go)
    {
        return go.GetComponent<PhotonView>();
    }
}

/// <summary>Where the mouse points; the host sets it.</summary>
public class InputToEvent : UnityEngine.MonoBehaviour
{
    public static GameObject goPointedAt;
}

public class SupportLogging : UnityEngine.MonoBehaviour
{
    public bool LogTrafficStats;
}

public class PunTeams : UnityEngine.MonoBehaviour
{
    public enum Team : byte { none, red, blue }
}
