/*
 * Keeps GameObjects by name: it creates and fetches them, attaches a Transform under a named
 * parent, and destroys one or all.
 */
using UnityEngine;

namespace GameCore.Game.GameObjectParentStorage.Interfaces
{
    public interface IGameObjectParentStorage
    {
        GameObject CreateGameObject(string name);
        GameObject GetGameObject(string name);
        void AttachObject(string parentName, Transform transform);
        void DestroyObject(string name);
        void DestroyAll();
    }
}
