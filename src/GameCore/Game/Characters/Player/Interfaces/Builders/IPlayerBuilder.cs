/*
 * Builds a local or remote IPlayer from a nickname and a view object; one remote variant returns
 * nothing.
 */
using UnityEngine;

namespace GameCore.Game.Characters.Player.Interfaces.Builders
{
    public interface IPlayerBuilder
    {
        IPlayer BuildLocalPlayer(string nickname, GameObject playerView);
        IPlayer BuildRemotePlayer(string nickname, GameObject playerView);
        void BuildRemotePlayerNotReturn(string nickname, GameObject playerView);
    }
}
