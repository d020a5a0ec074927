/*
 * Declares shared enumerations for connection, matchmaking, view synchronization, ownership and
 * logging, plus IPunObservable, whose single method takes a PhotonStream and the PhotonMessageInfo
 * of the message. Only the two [Flags] enums have values that combine bitwise; each other enum
 * names one choice at a time.
 */
using System;

public enum CloudRegionCode : int
{
    eu = 0,
    us = 1,
    asia = 2,
    jp = 3,
    /// <summary>
    /// au takes 5 while none keeps 4, so the codes do not follow declaration order.
    /// </summary>
    au = 5,
    none = 4
}

[Flags]
public enum CloudRegionFlag : int
{
    /// <summary>
    /// Each region has its own bit, so sets combine with |: eu | asia is 5. These numbers differ
    /// from CloudRegionCode, so casting one enum to the other names a different region; code us (1)
    /// read as a flag is eu.
    /// </summary>
    eu = 1,
    us = 2,
    asia = 4,
    jp = 8,
    au = 16
}

public enum ConnectionState : int
{
    Disconnected = 0,
    Connecting = 1,
    Connected = 2,
    Disconnecting = 3,
    InitializingApplication = 4
}

public enum CustomAuthenticationType : byte
{
    Custom = 0,
    Steam = 1,
    Facebook = 2,
    None = 255
}

public interface IPunObservable
{
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}

internal enum JoinType : int
{
    CreateGame = 0,
    JoinGame = 1,
    JoinRandomGame = 2,
    JoinOrCreateOnDemand = 3
}

public enum LobbyType : byte
{
    Default = 0,
    SqlLobby = 2
}

public enum MatchmakingMode : byte
{
    FillRoom = 0,
    SerialMatching = 1,
    RandomMatching = 2
}

public enum OnSerializeRigidBody : int
{
    OnlyVelocity = 0,
    OnlyAngularVelocity = 1,
    All = 2
}

public enum OnSerializeTransform : int
{
    OnlyPosition = 0,
    OnlyRotation = 1,
    OnlyScale = 2,
    PositionAndRotation = 3,
    All = 4
}

public enum OwnershipOption : int
{
    Fixed = 0,
    Takeover = 1,
    Request = 2
}

public enum PhotonLogLevel : int
{
    ErrorsOnly = 0,
    Informational = 1,
    Full = 2
}

public enum ServerConnection : int
{
    MasterServer = 0,
    GameServer = 1,
    NameServer = 2
}

public enum ViewSynchronization : int
{
    Off = 0,
    ReliableDeltaCompressed = 1,
    Unreliable = 2,
    UnreliableOnChange = 3
}

namespace ExitGames.Client.GUI
{
    public enum GizmoType : int
    {
        WireSphere = 0,
        Sphere = 1,
        WireCube = 2,
        Cube = 3
    }
}

namespace ExitGames.Client.Photon
{
    [Flags]
    public enum PropertyTypeFlag : byte
    {
        None = 0,
        Game = 1,
        Actor = 2,
        /// <summary>
        /// GameAndActor equals Game | Actor (1 | 2 = 3), so a test with &amp; Game also holds for
        /// it.
        /// </summary>
        GameAndActor = 3
    }

    public enum ReceiverGroup : byte
    {
        Others = 0,
        All = 1,
        MasterClient = 2
    }
}
