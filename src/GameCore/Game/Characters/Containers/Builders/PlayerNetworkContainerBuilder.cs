/*
 * Wires a player's view into Photon. It adds model sync, RPC and player-property components next
 * to the view's existing PhotonView and registers sync handlers for the model's state. It then
 * stores all three components and the owner id in the player's network container. The PhotonView
 * must already be on the view object, since its ObservedComponents list and ownerId are used
 * directly.
 */
using GameCore.Game.Characters.Containers.Builders.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.Characters.Player.Views;
using General.Interfaces;
using Network.Interfaces;
using Network.PhotonCloud;
using UnityEngine;

namespace GameCore.Game.Characters.Containers.Builders {
  public class PlayerNetworkContainerBuilder : IPlayerNetworkContainerBuilder {
    public void BuildNetworkWithPlayer(IPlayer player, GameObject playerView) {
      var photonView = playerView.GetComponent<PhotonView>();
      var playerModelSync = playerView.AddComponent<PhotonModelSync>();
      var playerRpc = playerView.AddComponent<PhotonRPCController>();
      var playerProperties = playerView.AddComponent<PhotonPlayerProperties>();
      // Listing the sync component as observed is what makes Photon serialize it along with this
      // view.
      photonView.ObservedComponents.Add(playerModelSync);

      if (player.IsLocal) {
        playerProperties.ClearProperties();
      }

      BuildNetworkModelSyncPlayer(playerModelSync, player);

      player.NetworkContainer.SetNetworkId(photonView.ownerId);
      player.NetworkContainer.SetNetworkRpcController(playerRpc);
      player.NetworkContainer.SetNetworkModelSync(playerModelSync);
      player.NetworkContainer.SetNetworkPlayerProperties(playerProperties);
      playerRpc.SetPlayer(player);
    }

    private void BuildNetworkModelSyncPlayer(INetworkModelSync networkModelSync, IPlayer player) {
      // Each handler pairs a getter that supplies the outgoing value with a setter that applies an
      // incoming value and its timestamp.
      networkModelSync.AddHandler(new SyncHandler(() => player.Model.Hp,
        (hp, timestamp) => { player.Model.SetHp((int) hp); }));

      networkModelSync.AddHandler(new SyncHandler(() => player.Model.Velocity,
        (vector, timestamp) => player.Model.SetVelocity((Vector3) vector)));

      networkModelSync.AddHandler(new SyncHandler(() => player.Model.MoveDirection,
        (vector, timestamp) => player.Model.SetMoveDirection((Vector2) vector)));

      networkModelSync.AddHandler(new SyncHandler(() => player.Position, (vector, timestamp) => {
        var lag = Mathf.Abs((float) (PhotonNetwork.time - timestamp));
        // The received position is pushed forward by twice the velocity, capped at 5 units, times
        // the lag in seconds. Example: velocity (3,0,0) doubles to length 6 and clamps to (5,0,0),
        // so a 0.1 s lag adds 0.5 on x.
        var fixedPosition = (Vector3) vector + Vector3.ClampMagnitude(player.Model.Velocity * 2f, 5f) * lag;
        player.Model.SetPosition(fixedPosition);
      }));

      networkModelSync.AddHandler(new SyncHandler(() => player.Model.LookPoint,
        (lookPoint, lag) => { player.Model.SetLookPoint((Vector3) lookPoint); }));
    }
  }
}
