// Stand-in for the Photon game server: an in-process loopback server that keeps the rooms and
// their players, queues the client's callbacks for the next frame, and lets the host or a test
// act as the other devices (create, join or leave rooms, set properties, send RPCs and poses).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class LoopbackServer
{
    public class Rpc
    {
        public int viewID;
        public string method;
        public PhotonTargets target;
        public object[] args;
        public override string ToString() { return method + "(" + string.Join(", ", args) + ") to " + target; }
    }

    internal static readonly List<Room> rooms = new List<Room>();
    internal static readonly List<Rpc> sent = new List<Rpc>();
    static readonly List<Action> later = new List<Action>();
    public static readonly Dictionary<int, object[]> serialized = new Dictionary<int, object[]>();
    public static int timestampFetches;
    /// <summary>How far the server's clock runs ahead of this machine's, in milliseconds.</summary>
    public static int ClockAhead = 5000;
    internal static int ServerClock { get { return Environment.TickCount + ClockAhead; } }

    public static void Reset()
    {
        rooms.Clear(); sent.Clear(); later.Clear(); serialized.Clear();
        timestampFetches = 0; ClockAhead = 5000;
        PhotonNetwork.isConnected = PhotonNetwork.insideLobby = false;
        PhotonNetwork.state = ClientState.PeerCreated;
        PhotonNetwork.localPlayer = new PhotonPlayer(true, -1, "");
        PhotonNetwork.currentRoom = null;
        PhotonNetwork.clockOffset = 0;
    }

    internal static void Later(Action action) { later.Add(action); }
    internal static void Callback(string method, object[] args = null)
    {
        Later(() =>
        {
            foreach (GameObject go in Engine.objects.Where(o => !o.destroyed && o.activeInHierarchy).ToList())
                foreach (UnityEngine.MonoBehaviour mb in Engine.Behaviours(go))
                    if (!mb.destroyed) Engine.Send(mb, method, args ?? new object[0]);
        });
    }

    /// <summary>Runs at the start of each frame: what the server answered since the last one, then the owners' poses.</summary>
    internal static void Deliver()
    {
        List<Action> now = later.ToList();
        later.Clear();
        foreach (Action a in now) a();
        if (!PhotonNetwork.inRoom) return;
        foreach (PhotonView view in Views())
        {
            if (!view.isMine) continue;
            PhotonStream stream = new PhotonStream(true, null);
            foreach (UnityEngine.MonoBehaviour mb in Engine.Behaviours(view.gameObject))
                Engine.Send(mb, "OnPhotonSerializeView", stream, new PhotonMessageInfo { sender = PhotonNetwork.player });
            if (stream.ToArray().Length > 0) serialized[view.viewID] = stream.ToArray();
        }
    }

    static List<PhotonView> Views()
    {
        return Engine.objects.Where(o => !o.destroyed && o.activeInHierarchy)
            .Select(o => o.GetComponent<PhotonView>()).Where(v => v != null).ToList();
    }

    internal static Room Find(string name) { return rooms.FirstOrDefault(r => r.name == name); }
    internal static Room RoomOf(PhotonPlayer p) { return rooms.FirstOrDefault(r => r.players.Contains(p)); }
    internal static Room NewRoom(string name, RoomOptions options)
    {
        Room r = new Room { name = name, maxPlayers = options.MaxPlayers, open = options.IsOpen, visible = options.IsVisible, propertiesForLobby = options.CustomRoomPropertiesForLobby };
        rooms.Add(r);
        return r;
    }

    // ---- the other devices, played by the host or a test ----

    public static IReadOnlyList<Rpc> Sent { get { return sent; } }
    public static void ClearSent() { sent.Clear(); }
    public static IReadOnlyList<RoomInfo> Rooms { get { return rooms; } }

    /// <summary>A room made by another device; the properties it gives are listed in the lobby.</summary>
    public static PhotonPlayer CreateRoomAsRemote(string roomName, string playerName, byte maxPlayers, bool open = true, Hashtable lobbyProperties = null)
    {
        lobbyProperties = lobbyProperties ?? new Hashtable();
        NewRoom(roomName, new RoomOptions { MaxPlayers = maxPlayers, IsOpen = open, CustomRoomPropertiesForLobby = lobbyProperties.Keys.Cast<string>().ToArray() })
            .SetCustomProperties(lobbyProperties);
        return JoinAsRemote(roomName, playerName);
    }

    public static PhotonPlayer JoinAsRemote(string roomName, string playerName)
    {
        Room r = Find(roomName);
        PhotonPlayer p = new PhotonPlayer(false, ++r.lastId, playerName);
        r.players.Add(p);
        if (r == PhotonNetwork.room) Callback("OnPhotonPlayerConnected", new object[] { p });
        return p;
    }

    public static void LeaveAsRemote(PhotonPlayer p)
    {
        Room r = RoomOf(p);
        r.players.Remove(p);
        if (r == PhotonNetwork.room) Callback("OnPhotonPlayerDisconnected", new object[] { p });
        else if (r.playerCount == 0) rooms.Remove(r);
    }

    public static void SetProperties(PhotonPlayer p, Hashtable props) { p.SetCustomProperties(props); }

    /// <summary>Delivered next frame to the local PhotonViews that have this [PunRPC] method.</summary>
    public static void SendRpcFromRemote(PhotonPlayer from, string method, params object[] args)
    {
        Later(() =>
        {
            foreach (PhotonView view in Views()) view.Receive(method, args);
        });
    }

    /// <summary>A remote owner's serialized state for one view, read by its local copy next frame.</summary>
    public static void SendSerializedFromRemote(PhotonPlayer from, int viewID, params object[] values)
    {
        Later(() =>
        {
            foreach (PhotonView view in Views().Where(v => v.viewID == viewID))
                foreach (UnityEngine.MonoBehaviour mb in Engine.Behaviours(view.gameObject))
                    Engine.Send(mb, "OnPhotonSerializeView", new PhotonStream(false, values), new PhotonMessageInfo { sender = from });
        });
    }
}
