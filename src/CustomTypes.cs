using System;
using System.Collections;
using UnityEngine;

#if UNITY_EDITOR || UNITY_WINRT || UNITY_SWITCH
#endif
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>Option to define matchmaking rules for Join or Create room operations.</summary>
public enum MatchmakingMode : byte
{
    /// <summary>
    /// Fills up rooms (oldest first) to get players together as fast as possible. Default.
    /// </summary>
    /// <remarks>
    /// Makes most sense with MaxPlayers > 0 and games that can only start with more players.
    /// </remarks>
    FillRoom = 0,

    /// <summary>
    /// Distributes players across available rooms sequentially but takes filter into account. Without filter, rooms get players evenly distributed.
    /// </summary>
    SerialMatching = 1,

    /// <summary>
    /// Joins a (fully) random room. Expected properties must match but aside from this, any available room might be selected.
    /// </summary>
    /// <remarks>
    /// Makes most sense with MaxPlayers > 0 and when a high variance in the number of players is unlikely.
    ///
    /// Sends: ExpectedProperties and MatchingRule.
    /// </remarks>
    RandomMatching = 2
}

/// <summary>
/// Options for optimized lobby types. Defines how Rooms are sorted and propagated in the lobby.
/// </summary>
/// <remarks>
/// The value defines how space is reserved (pre-allocated) per type.
/// Pre-allocated buffers will automatically be expanded (with lag) if needed.
/// </remarks>
public enum LobbyType : byte
{
    /// <summary>
    /// Uses a default lobby that lists all games.
    /// </summary>
    Default = 0,

    /// <summary>
    /// Uses a lobby that filters games based on SqlLobby syntax.
    ///
    /// This enum value is used instead of a Lobby object when sent to the server.
    /// </summary>
    SqlLobby = 2,

    /// <summary>
    /// Used when game server sends LobbyStats event and on TypedLobby of client when you want to use OpJoinRandom (when already connected).
    /// </summary>
    /// <remarks>
    /// This kind of lobby does not allow room creation, so client op CreateRoom will fail when used on lobby type asyncRandomLobby.
    /// </remarks>
    AsyncRandomLobby = 3
}



/// <summary>Join Modes enum defines variations of joining a room.</summary>
public enum JoinMode : byte
{
    /// <summary>Used when players join a room via OpJoinRoom (e.g. after invite).</summary>
    Default = 0,

    /// <summary>Used when players join a room and the room is missing gets created, if not existing.</summary>
    /// <remarks>
    /// Needs: create-if-not-exists flag (set in operation).
    /// </remarks>
    CreateIfNotExists = 1,

    /// <summary>Players may join the room or re-join it.</summary>
    /// <remarks>
    /// Sends: actorNumber (must be set by client).
    /// Needs: rejoin flag (set in operation).
    /// </remarks>
    JoinOrRejoin = 2,

    /// <summary>Only re-joins are accepted. To re-join a room, players must be listed as inactive.</summary>
    /// <remarks>
    /// Sends: actorNumber (must be set by client).
    /// Needs: only-rejoin flag (set in operation).
    /// </remarks>
    RejoinOnly = 3
}



/// <summary>Internal Operation used for the different type of JoinRoom operation.</summary>
internal enum JoinType : int
{
    CreateRoom,
    JoinRoom,
    JoinRandomRoom,
    JoinOrCreateRoom
}

/// <summary>
/// Options for auth modes.
/// Defines the way authentication is done on the sevrer in GameServer.
/// Read: http://doc.photonengine.com/en/realtime/current/connection-and-authentication/tls
/// </summary>
public enum AuthModeOption
{
    /// <summary>
    /// Usual authentication.
    /// </summary>
    Auth = 0,
    /// <summary>
    ///  Authenticates this user and not another. See remarks.
    /// </summary>
    /// <remarks>
    /// Makes sense when you want to avoid folks hiding behind multiple user-ids.
    /// Photon Cloud counts CCU by user-id. Each can join 1 room and consume 1 CCU.
    /// This mode helps you avoid hiding behind multiple user-ids.
    ///
    /// Usually, when a clients sends a user-id that is in use already, the new client takes precendence.
    /// This mode allows the client to opt-out of an operation if a previous client is using the same user-id.
    /// Those clients will get a specific error code.
    /// </remarks>
    AuthOnce = 1,
    /// <summary>
    /// Authenticates this user and not another while setting up a (custom) encrypted communication. See remarks.
    /// </summary>
    /// <remarks>
    /// Makes sense when you want to avoid folks hiding behind multiple user-ids.
    /// Photon Cloud counts CCU by user-id. Each can join 1 room and consume 1 CCU.
    /// This mode helps you avoid hiding behind multiple user-ids.
    ///
    /// Usually, when a clients sends a user-id that is in use already, the new client takes precendence.
    /// This mode allows the client to opt-out of an operation if a previous client is using the same user-id.
    /// Those clients will get a specific error code.
    /// </remarks>
    AuthOnceWss = 2,
}

/// <summary>
/// Used to define the local Photon loggging level.
/// </summary>
public enum PhotonLogLevel
{
    ErrorsOnly = 0,
    Informational = 1,  // good to see the operations flow
    Full = 2
}

/// <summary>
/// Common base interface for Views to be synchronized in PhotonNetwork
/// </summary>
public interface IPunObservable
{
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}


/// <summary>
/// Defines methods that Lite GameServer can call to instantiate and destroy GameObjects for PUN.
/// </summary>
/// <remarks>
/// Some frameworks don't rely on InstantiationData parameters when instantiating a prefab.
/// In some cases, prefabs are not in a Resources folder and can't be found in the usual way.
/// Some frameworks and solutions also prefer a clear separation of game logic and loading or caching prefabs.
///
/// If you want to use PUN with your own asset management, you need to be able to Instantiate and Destroy, as their
/// replacement. This interface will then serve well.
/// </remarks>
public interface IPunPrefabPool
{
    /// <summary>
    /// Called to instantiate an object with some position and rotation, similar to PhotonNetwork.Instantiate for PUN or the UnityEngine.Object.Instantiate.
    /// </summary>
    /// <remarks>
    /// This will be called for PUN's manually allocated (scene) objects that specify a prefabId (a name) and for anything that is being instantiated by the server.
    ///
    /// Called by PUN when a networked Instantiation needs to be done.
    /// This is only called for the remote instantiations. The local client instantiates the object normally,
    /// but will also find it in the pool when it's disabled and needs to be reused.
    ///
    /// When prefabs are loaded from Resources, not much is needed from your side. The following code has all cases covered:
    /// <code>
    /// public GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation){
    ///     GameObject result = (GameObject) Instantiate(Resources.Load(prefabId), position, rotation);
    ///     return result;
    /// }
    ///
    /// public void Destroy(GameObject gameObject){
    ///     GameObject.Destroy(gameObject);
    /// }
    /// </code>
    /// </remarks>
    GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation);

    /// <summary>
    /// Called to destroy a GameObject, similar to PhotonNetwork.Destroy for PUN or the UnityEngine.Object.DestroyObject.
    /// </summary>
    /// <remarks>
    /// Called by PUN when a PhotonView gets destroyed, except when PhotonView.OnLevelLoaded is disabled on scene changes.
    /// This is only called for remote clients. The local client destroys the object normally via Object.Destroy(..).
    /// </remarks>
    void Destroy(GameObject gameObject);
}
