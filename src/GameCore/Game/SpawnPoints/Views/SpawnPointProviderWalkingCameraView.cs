/*
 * Answers spawn-point requests that arrive through the binder. On the first request it collects
 * every Transform under the configured parent, leaving out the parent itself, and caches the
 * array. Each request, first or later, sends that array back as the GetSpawnPointsFromView event.
 * The binder is disposed when the object is destroyed.
 */
using System.Linq;
using GameCore.Game.SpawnPoints.Enums;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.SpawnPoints.Views
{
    public class SpawnPointProviderWalkingCameraView : MonoBehaviour, IView<ESpawnPointProviderWalkingCameraLogicUnit>
    {
        [SerializeField] private Transform _spawnPointsParent;

        private Transform[] _spawnPoints;

        private IBinder<ESpawnPointProviderWalkingCameraLogicUnit> _binder;

        public void BinderInitialize(IBinder<ESpawnPointProviderWalkingCameraLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ESpawnPointProviderWalkingCameraLogicUnit.GetSpawnPoints, GetSpawnPoints);
        }

        private void GetSpawnPoints(object someObject)
        {
            // The child lookup runs only once, so children added under the parent later are never
            // picked up.
            if (_spawnPoints == null)
            {
                _spawnPoints = _spawnPointsParent.GetComponentsInChildren<Transform>()
                    .Where(t => t != _spawnPointsParent.transform).ToArray();
            }
            
            _binder.InvokeEvent(ESpawnPointProviderWalkingCameraLogicUnit.GetSpawnPointsFromView, _spawnPoints);
        }

        public void OnDestroy()
        {
            if (_binder == null) return;
            
            _binder.Dispose();
        }
    }
}
