/*
 * Contract for spawning a named prefab at a given position, rotation and group.
 */
namespace Network.Interfaces
{
    public interface INetworkObjectCreator
    {
        UnityEngine.GameObject Instantiate(string prefabName, UnityEngine.Vector3 position, UnityEngine.Quaternion rotation, byte group = 0);
    }
}
