/*
 * Exposes two scene references set in the inspector: the transform that bullets spawn from and the
 * weapon's hands object.
 */
using UnityEngine;

namespace GameCore.Game.Characters.Weapons.Components
{
    public class WeaponPoints : MonoBehaviour
    {
        [SerializeField] private Transform _spawnBulletParent;
        [SerializeField] private GameObject _handsGameObject;
        
        public Transform GetSpawnBulletTransform()
        {
            return _spawnBulletParent;
        }
        
        public GameObject GetHands()
        {
            return _handsGameObject;
        }
    }
}
