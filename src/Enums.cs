#if UNITY_4_7 || UNITY_5 || UNITY_5_3_OR_NEWER || UNITY_WEBGL || UNITY_WII || UNITY_IPHONE || UNITY_ANDROID || UNITY_PS3 || UNITY_XBOX360 || UNITY_PS4 || UNITY_SWITCH
#define UNITY
#endif
using System;
using System.Collections;

using ExitGames.Client.Photon;

using Hashtable = ExitGames.Client.Photon.Hashtable;     // avoid to write System.Collections.Hashtable that is unused anyways.
using SupportClass = ExitGames.Client.Photon.SupportClass;

/// <summary>Defines options for synchronizing Unity3D Transform components.</summary>
public enum OnSerializeTransform
{
    /// <summary>Synchronizes only position of the transform.</summary>
    OnlyPosition = 0,
    /// <summary>Synchronizes only rotation of the transform.</summary>
    OnlyRotation = 1,
    /// <summary>Synchronizes only scale of the transform.</summary>
    OnlyScale = 2,
    /// <summary>Synchronizes position and rotation of the transform.</summary>
    PositionAndRotation = 3,
    /// <summary>Synchronizes position, rotation and scale.</summary>
    All = 4
}

/// <summary>Defines options for synchronizing Unity3D RigidBadys.</summary>
public enum OnSerializeRigidBody
{
    /// <summary>Synchronizes only velocity. Useful for gliding behaviour without gravity.</summary>
    OnlyVelocity = 0,
    /// <summary>Synchronizes only angular velocity. Useful for creating spinning wheels etc.</summary>
    OnlyAngularVelocity = 1,
    /// <summary>Synchronizes both velocity and angular velocity. Useful for physical effects with gravity.</summary>
    All = 2
}

/// <summary>Option to define how the writing client / owner behaves in OnPhotonSerializeView().</summary>
public enum OwnershipOption
{
    /// <summary>Ownership does not change (what might cause inconsistent game states). Values of remote clients will be overwritten! Consider using "request" instead.</summary>
    Fixed = 0,
    /// <summary>Means that the last player to modify will become owner. Prevent changes in OnPhotonSerializeView by someone else.</summary>
    Takeover = 1,
    /// <summary>Other players can request and gain ownership.The former owner decides if it wants to hand over or is overpowered.</summary>
    Request = 2
}

public enum EncryptionMode
{
    /// <summary>
    /// This is the default encryption mode: Pings and other UDP packages are never encrypted.
    /// </summary>
    PayloadEncryption = 0,
    /// <summary>
    /// With this encryption mode for UDP, the connection gets initialized slightly, to encrypt all further packages.
    /// </summary>
    /// <remarks>This mode requires that the server also supports this kind of encryption. If not, the connection will fail.</remarks>
    DatagramEncryption = 10
}

public static class EncryptionDataParameters
{
    ///<summary>(0) Key for encryption mode which the client expects in EncryptionMode Enum Type.</summary>
    public const byte Mode = 0;

    ///<summary>(1) Key for encryption secret to exchange keys in diffie-hellman style. Only one of the two contains a value.</summary>
    public const byte Secret1 = 1;

    ///<summary>(2) Key for encryption secret to exchange keys in diffie-hellman style. Only one of the two contains a value.</summary>
    public const byte Secret2 = 2;
}
