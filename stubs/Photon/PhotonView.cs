// Stands in for Photon PUN 1's networked-object parts: PhotonView (view id, owner, observed components, RPC),
// PhotonMessageInfo, PhotonStream, [PunRPC], PhotonTransformView and Photon.MonoBehaviour.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class PhotonView : Photon.MonoBehaviour
{
    public int viewID { get; internal set; }

    public int ownerId { get; internal set; }

    public List<Component> ObservedComponents { get; } = new List<Component>();

    public PhotonPlayer owner => PhotonNetwork.room?.ServerRoom.Players.FirstOrDefault(p => p.ID == ownerId)
                                 ?? (ownerId == PhotonNetwork.player.ID ? PhotonNetwork.player : null);

    public bool isMine => PhotonNetwork.offlineMode || ownerId == PhotonNetwork.player.ID;

    // All: runs here right away and goes to the others; Others: only to the other clients of the room.
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        PhotonNetwork.Peer.CountOutgoing(parameters);
        // No message leaves this client in this stub. With Others the call reaches nobody, and
        // with All the method only runs here after Peer.CountOutgoing. PUN also delivers the call
        // to the other clients of the room.
        if (target == PhotonTargets.All)
        {
            ExecuteRpc(methodName, parameters);
        }
    }

    private void ExecuteRpc(string methodName, object[] parameters)
    {
        var info = new PhotonMessageInfo(PhotonNetwork.player, PhotonNetwork.time, this);
        var called = false;
        foreach (var behaviour in GetComponents<MonoBehaviour>())
        {
            foreach (var method in behaviour.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (method.Name != methodName || !method.IsDefined(typeof(PunRPC), true))
                {
                    continue;
                }
                var types = method.GetParameters().Select(p => p.ParameterType).ToArray();
                var args = types.Length == parameters.Length + 1 && types[types.Length - 1] == typeof(PhotonMessageInfo)
                    ? parameters.Concat(new object[] { info }).ToArray()
                    : parameters;
                if (args.Length != types.Length)
                {
                    continue;
                }
                called = true;
                method.Invoke(behaviour, args);
            }
        }
        if (!called)
        {
            Debug.LogError($"PhotonView with ID {viewID} has no method \"{methodName}\" marked with the [PunRPC] attribute that takes {parameters.Length} parameter(s).");
        }
    }
}

public struct PhotonMessageInfo
{
    internal PhotonMessageInfo(PhotonPlayer sender, double timestamp, PhotonView photonView)
    {
        this.sender = sender;
        this.timestamp = timestamp;
        this.photonView = photonView;
    }

    public PhotonPlayer sender { get; }

    public double timestamp { get; }

    public PhotonView photonView { get; }
}

public class PhotonStream
{
    private readonly List<object> _data;
    private int _readIndex;

    internal PhotonStream(bool write, List<object> data)
    {
        isWriting = write;
        _data = data;
    }

    public bool isWriting { get; }

    public void SendNext(object value)
    {
        _data.Add(value);
    }

    public object ReceiveNext()
    {
        return _data[_readIndex++];
    }
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

/// <summary>
/// This is empty in this stub. In PUN it synchronizes its object's transform across the network.
/// </summary>
public class PhotonTransformView : MonoBehaviour
{
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
    }
}
