/*
 * Creates and spawns drop items by count, singly, or at a given position and value. Only the last
 * form returns its item, and GetSpawnPosition yields a position.
 */
using GameCore.Game.DropItems.Items.Interfaces;
using UnityEngine;

namespace GameCore.Game.DropItems.Interfaces
{
    public interface IDropItemSpawner
    {
        void CreateAndSpawnDropItems(int count);

        void CreateAndSpawnDropItem();

        IDropItem CreateAndSpawnDropItem(Vector3 position, string value);

        Vector3 GetSpawnPosition();
    }
}
