/*
 * Builds a bullet by spawning the named object from the pool at the origin and reading its IBullet
 * component. It then files the object under the "_BulletsParent" group and returns the bullet;
 * placing and launching are left to the bullet's own initialization methods.
 */
using UnityEngine;
using GameCore.Game.Characters.Bullets.Interfaces;
using GameCore.Game.Pool.Interfaces;
using GameCore.Game.GameObjectParentStorage.Interfaces;

namespace GameCore.Game.Characters.Bullets
{
    public class BulletFactory : IBulletFactory
    {
        private readonly IPoolWrapper _poolWrapper;
        private readonly IGameObjectParentStorage _gameObjectParentStorage;

        public BulletFactory(IPoolWrapper poolWrapper, IGameObjectParentStorage gameObjectParentStorage)
        {
            _poolWrapper = poolWrapper;
            _gameObjectParentStorage = gameObjectParentStorage;
        }
        public IBullet CreateBullet(string bulletName)
        {
            var bulletGameObject = _poolWrapper.Spawn(bulletName, Vector3.zero, null);
            // If the spawned object has no IBullet component, the as-cast gives null and null is
            // returned.
            var bullet = bulletGameObject.GetComponent(typeof(IBullet)) as IBullet;

            _gameObjectParentStorage.AttachObject("_BulletsParent", bulletGameObject.transform);

            return bullet;
        }
    }
}
