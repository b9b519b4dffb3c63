// Stand-in for the Photon networking client (PUN): PhotonNetwork, rooms, players, PhotonView RPCs
// and the PunBehaviour callbacks, all served by the in-process LoopbackServer below. Callbacks reach
// every live MonoBehaviour by method name on the next frame, as the real client does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get { return TryGetValue(key, out object v) ? v : null; }
            set { base[key] = value; }
        }
    }
    public class SupportClass { }
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
    }

    public class PunBehaviour : MonoBehaviour
    {
        public virtual void OnConnectedToMaster() { }
        public virtual void OnJoinedLobby() { }
        public virtual void OnLeftLobby() { }
        public virtual void OnReceivedRoomListUpdate() { }
        public virtual void OnCreatedRoom() { }
        public virtual void OnPhotonCreateRoomFailed(object[] codeAndMsg) { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnLeftRoom() { }
        public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer) { }
        public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer) { }
        public virtual void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps) { }
    }
}

public class PunRPC : Attribute { }

public enum PhotonTargets { All, Others, MasterClient }

public enum ClientState { PeerCreated, ConnectingToMasterserver, ConnectedToMaster, JoinedLobby, Joining, Joined, Leaving, Disconnected }

public static class ErrorCode
{
    public const short GameFull = 32765;
    public const short GameClosed = 32764;
    public const short GameDoesNotExist = 32758;
    public const short GameIdAlreadyExists = 32766;
}

public class TypedLobby
{
    public string Name = "";
    public static readonly TypedLobby Default = new TypedLobby();
}

public class RoomOptions
{
    public byte MaxPlayers;
    public bool IsOpen = true;
    public bool IsVisible = true;
    public string[] CustomRoomPropertiesForLobby = new string[0];
}

public class PhotonPlayer
{
    public readonly int ID;
    public readonly bool isLocal;
    public string name = "";
    public ExitGames.Client.Photon.Hashtable customProperties = new ExitGames.Client.Photon.Hashtable();
    public PhotonPlayer(bool isLocal, int id, string name) { this.isLocal = isLocal; ID = id; this.name = name; }
    public bool isMasterClient { get { return LoopbackServer.RoomOf(this)?.Master == this; } }

    /// <summary>Merges the properties on the server; every client in the room hears of it next frame.</summary>
    public void SetCustomProperties(ExitGames.Client.Photon.Hashtable props)
    {
        // A null value is stored as it stands; in PUN setting a property to null removes it.
        foreach (var p in props) customProperties[p.Key] = p.Value;
        if (LoopbackServer.RoomOf(this) == PhotonNetwork.room)
            LoopbackServer.Callback("OnPhotonPlayerPropertiesChanged", new object[] { new object[] { this, props } });
    }
    public override string ToString() { return "#" + ID + " '" + name + "'"; }
}

public class RoomInfo
{
    public string name { get; internal set; }
    public byte maxPlayers { get; internal set; }
    public ExitGames.Client.Photon.Hashtable customProperties { get; } = new ExitGames.Client.Photon.Hashtable();
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal int lastId;
    internal bool isOpen = true;
    public bool open { get { return isOpen; } set { isOpen = value; } }
    public bool visible = true;
    public int playerCount { get { return players.Count; } }
    internal PhotonPlayer Master { get { return players.OrderBy(p => p.ID).FirstOrDefault(); } }
    internal string[] propertiesForLobby = new string[0];

    /// <summary>The room as the lobby lists it: of its custom properties, only those named for the lobby.</summary>
    internal RoomInfo Listed()
    {
        RoomInfo listed = new RoomInfo { name = name, maxPlayers = maxPlayers, isOpen = isOpen, visible = visible };
        listed.players.AddRange(players);
        foreach (string key in propertiesForLobby.Where(customProperties.ContainsKey)) listed.customProperties[key] = customProperties[key];
        return listed;
    }
}

public class Room : RoomInfo
{
    /// <summary>
    /// Merges only into this room object, keeping null values, and raises no callback; in PUN the
    /// change goes to the server, a null value deletes the key, and every client gets
    /// OnPhotonCustomRoomPropertiesChanged.
    /// </summary>
    public void SetCustomProperties(ExitGames.Client.Photon.Hashtable props)
    {
        foreach (var p in props) customProperties[p.Key] = p.Value;
    }
}

public struct PhotonMessageInfo
{
    public PhotonPlayer sender;
    public int timestamp;
}

public class PhotonStream
{
    readonly Queue<object> data;
    public readonly bool isWriting;
    public PhotonStream(bool write, IEnumerable<object> incoming) { isWriting = write; data = new Queue<object>(incoming ?? new object[0]); }
    public bool isReading { get { return !isWriting; } }
    public void SendNext(object obj) { data.Enqueue(obj); }
    public object ReceiveNext() { return data.Dequeue(); }
    public object[] ToArray() { return data.ToArray(); }
}

public class PhotonView : UnityEngine.MonoBehaviour
{
    public int viewID;
    /// <summary>Actor number of the owner; 0 for a scene object, which the master client controls.</summary>
    public int ownerId;
    public bool isMine
    {
        get
        {
            if (!PhotonNetwork.inRoom) return true;
            return ownerId == 0 ? PhotonNetwork.isMasterClient : ownerId == PhotonNetwork.player.ID;
        }
    }

    /// <summary>To All runs here at once and goes to the others; to Others only goes to the others.</summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        LoopbackServer.sent.Add(new LoopbackServer.Rpc { viewID = viewID, method = methodName, target = target, args = parameters });
        if (target == PhotonTargets.All || (target == PhotonTargets.MasterClient && PhotonNetwork.isMasterClient))
            Receive(methodName, parameters);
    }

    internal void Receive(string methodName, object[] parameters)
    {
        foreach (UnityEngine.MonoBehaviour mb in Engine.Behaviours(gameObject))
        {
            MethodInfo m = mb.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null && m.GetCustomAttribute<PunRPC>() != null && !mb.destroyed)
                Engine.Invoke(mb, m, parameters);
        }
    }
}

public class SupportLogging : UnityEngine.MonoBehaviour
{
    public bool LogTrafficStats;
    void Start() { Debug.Log("SupportLogger started (traffic stats: " + LogTrafficStats + ")"); }
    void OnJoinedRoom() { Debug.Log("SupportLogger: joined room " + PhotonNetwork.room.name); }
}

public static class PhotonNetwork
{
    internal static bool isConnected, insideLobby;
    internal static ClientState state = ClientState.PeerCreated;
    internal static PhotonPlayer localPlayer = new PhotonPlayer(true, -1, "");
    internal static int clockOffset;
    internal static Room currentRoom;

    public static bool connected { get { return isConnected; } }
    public static ClientState connectionStateDetailed { get { return state; } }
    public static PhotonPlayer player { get { return localPlayer; } }
    public static Room room { get { return currentRoom; } }
    public static bool inRoom { get { return currentRoom != null; } }
    public static bool isMasterClient { get { return inRoom && localPlayer.isMasterClient; } }
    public static PhotonPlayer[] playerList { get { return currentRoom == null ? new PhotonPlayer[0] : currentRoom.players.OrderBy(p => p.ID).ToArray(); } }
    public static PhotonPlayer[] otherPlayers { get { return playerList.Where(p => p != localPlayer).ToArray(); } }
    public static int ServerTimestamp { get { return Environment.TickCount + clockOffset; } }

    /// <summary>
    /// The game version is ignored and no settings are read; the connection always succeeds on the
    /// next frame.
    /// </summary>
    public static bool ConnectUsingSettings(string gameVersion)
    {
        state = ClientState.ConnectingToMasterserver;
        LoopbackServer.Later(() =>
        {
            isConnected = true;
            state = ClientState.ConnectedToMaster;
            FetchServerTimestamp();
            LoopbackServer.Callback("OnConnectedToMaster");
        });
        return true;
    }

    public static void FetchServerTimestamp()
    {
        LoopbackServer.timestampFetches++;
        clockOffset = LoopbackServer.ServerClock - Environment.TickCount;
    }

    public static bool JoinLobby()
    {
        if (!isConnected) return false;
        LoopbackServer.Later(() =>
        {
            insideLobby = true;
            state = ClientState.JoinedLobby;
            LoopbackServer.Callback("OnJoinedLobby");
            LoopbackServer.Callback("OnReceivedRoomListUpdate");
        });
        return true;
    }

    /// <summary>
    /// Reads the server's rooms directly, whether or not this client is in the lobby; PUN returns
    /// the copy the lobby last sent, so it can lag behind room changes.
    /// </summary>
    public static RoomInfo[] GetRoomList() { return LoopbackServer.rooms.Where(r => r.visible).Select(r => r.Listed()).ToArray(); }

    public static bool JoinRoom(string roomName)
    {
        if (!isConnected || inRoom || state == ClientState.Joining) return false;
        state = ClientState.Joining;
        LoopbackServer.Later(() =>
        {
            Room r = LoopbackServer.Find(roomName);
            short code = r == null ? ErrorCode.GameDoesNotExist : !r.open ? ErrorCode.GameClosed
                : r.maxPlayers > 0 && r.playerCount >= r.maxPlayers ? ErrorCode.GameFull : (short)0;
            if (code != 0)
            {
                state = ClientState.JoinedLobby;
                LoopbackServer.Callback("OnPhotonJoinRoomFailed", new object[] { new object[] { code, "join failed" } });
                return;
            }
            Enter(r);
            LoopbackServer.Callback("OnJoinedRoom");
        });
        return true;
    }

    /// <summary>
    /// The lobby argument is ignored.
    /// </summary>
    public static bool CreateRoom(string roomName, RoomOptions options, TypedLobby typedLobby)
    {
        if (!isConnected || inRoom || state == ClientState.Joining) return false;
        state = ClientState.Joining;
        LoopbackServer.Later(() =>
        {
            if (LoopbackServer.Find(roomName) != null)
            {
                state = ClientState.JoinedLobby;
                LoopbackServer.Callback("OnPhotonCreateRoomFailed", new object[] { new object[] { ErrorCode.GameIdAlreadyExists, "A game with this name exists already." } });
                return;
            }
            Room r = LoopbackServer.NewRoom(roomName, options);
            Enter(r);
            LoopbackServer.Callback("OnCreatedRoom");
            LoopbackServer.Callback("OnJoinedRoom");
        });
        return true;
    }

    static void Enter(Room r)
    {
        PhotonPlayer me = new PhotonPlayer(true, ++r.lastId, localPlayer.name);
        foreach (var p in localPlayer.customProperties) me.customProperties[p.Key] = p.Value;
        localPlayer = me;
        r.players.Add(me);
        currentRoom = r;
        insideLobby = false;
        state = ClientState.Joined;
    }

    public static bool LeaveRoom()
    {
        if (currentRoom == null) return false;
        currentRoom.players.Remove(localPlayer);
        if (currentRoom.playerCount == 0) LoopbackServer.rooms.Remove(currentRoom);
        currentRoom = null;
        state = ClientState.Leaving;
        LoopbackServer.Later(() =>
        {
            state = ClientState.ConnectedToMaster;
            LoopbackServer.Callback("OnLeftRoom");
            LoopbackServer.Callback("OnConnectedToMaster");
        });
        return true;
    }

    /// <summary>
    /// Loads only this client's scene; PUN's LoadLevel also pauses the incoming message queue and,
    /// with automaticallySyncScene on the master client, makes the other clients load the same
    /// level.
    /// </summary>
    public static void LoadLevel(string levelName) { Application.LoadLevel(levelName); }
}
