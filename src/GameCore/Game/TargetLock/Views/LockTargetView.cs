/*
 * Picks a lock-on target from the players the controller sends and reports the first qualifying
 * one as FindedTarget. A player qualifies when it is not a local human player and lies almost
 * exactly on the main camera's forward axis. A raycast from the camera must also hit an object
 * whose transform is within one unit of the player.
 */
using System;
using System.Collections.Generic;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.TargetLock.Enums;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.TargetLock.Views
{
    public class LockTargetView : MonoBehaviour, IView<ELockTargetLogicUnit>
    {
        private const float TargetCenterObjectOffset = 0.02f;

        private IBinder<ELockTargetLogicUnit> _binder;
        private float _findTargetTimer;

        public void BinderInitialize(IBinder<ELockTargetLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ELockTargetLogicUnit.FindTargetFromPlayers, FindTargetFromPlayers);
        }

        private void FindTargetFromPlayers(object someObject)
        {
            var players = (IEnumerable<IPlayer>) someObject;

            foreach (var player in players)
            {
                if (player.IsLocal && !player.IsBot) continue;

                var directionTarget = Camera.main.transform.InverseTransformPoint(player.Position).normalized;
                
                // This is 1 minus the cosine of the angle off the camera's forward axis. The 0.02
                // limit matches about 11.5 degrees.
                var angle = Math.Abs(1f - Vector3.Dot(directionTarget, Vector3.forward));

                if (angle > TargetCenterObjectOffset || !CheckRay(player.Position)) continue;
                
                _binder.InvokeEvent(ELockTargetLogicUnit.FindedTarget, player);

                break;
            }
        }

        private bool CheckRay(Vector3 position)
        {
            var cameraPos = Camera.main.transform.position;
            // The ray reaches 1.5 times the distance to the player, and only the first hit is
            // checked, so a nearer obstacle makes the check fail.
            if (Physics.Raycast(cameraPos, (position - cameraPos).normalized,
                    out var hit, Vector3.Distance(cameraPos, position) * 1.5f))
            {
                if (Vector3.Distance(hit.transform.position, position) <= 1)
                {
                    return true;
                }
            }

            return false;
        }
        
        public void OnDestroy()
        {
            if (_binder == null) return;
            
            _binder.Dispose();
        }
    }
}
