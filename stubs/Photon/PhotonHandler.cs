// Stands in for Photon PUN 1's PhotonHandler: the hidden MonoBehaviour that, every frame, dispatches what the server
// sent and, ten times a second (PUN's sendRateOnSerialize), lets the observed components of this client's views write their state for the others.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

internal class PhotonHandler : MonoBehaviour
{
    private const float SerializeInterval = 0.1f;
    private float _serializeTimer;

    private void Update()
    {
        PhotonNetwork.Peer.Dispatch();
        _serializeTimer += Time.deltaTime;
        if (_serializeTimer < SerializeInterval)
        {
            return;
        }
        _serializeTimer = 0f;
        if (!PhotonNetwork.inRoom || PhotonNetwork.room.PlayerCount < 2)
        {
            return;
        }
        foreach (var view in FindObjectsOfType<PhotonView>().Where(v => v.isMine))
        {
            var data = new List<object>();
            var stream = new PhotonStream(true, data);
            var info = new PhotonMessageInfo(PhotonNetwork.player, PhotonNetwork.time, view);
            foreach (var observed in view.ObservedComponents)
            {
                observed.GetType().GetMethod("OnPhotonSerializeView", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    ?.Invoke(observed, new object[] { stream, info });
            }
            if (data.Count > 0)
            {
                PhotonNetwork.Peer.CountOutgoing(data);
            }
        }
    }
}
