/*
 * Places drop items in the world. Start backpacks with random contents go to random free spawn
 * points, and character backpacks go to a given position. Each item is built against the shared
 * mediator. A batch call raises the mediator's OnItemsCreated once, after the whole batch.
 */
using GameCore.Game.DropItems.Interfaces;
using GameCore.Game.DropItems.Items.Interfaces;
using GameCore.Game.SpawnPoints.Interfaces;
using UnityEngine;

namespace GameCore.Game.DropItems.Implementations {
    public class DropItemSpawner : IDropItemSpawner {
        private readonly ISpawnPointProviderDropItem _spawnPointProvider;
        private readonly IDropItemMediator _dropItemMediator;
        private readonly IDropItemFactory _dropItemFactory;

        public DropItemSpawner(ISpawnPointProviderDropItem spawnPointProvider,
            IDropItemFactory dropItemFactory,
            IDropItemMediator dropItemMediator) {
            _spawnPointProvider = spawnPointProvider;
            _dropItemMediator = dropItemMediator;
            _dropItemFactory = dropItemFactory;
        }

        /// <summary>
        /// A count of 0 or less creates nothing, but OnItemsCreated is still raised.
        /// </summary>
        public void CreateAndSpawnDropItems(int count) {
            for (int i = 0; i < count; i++) {
                CreateAndSpawnDropItem();
            }

            _dropItemMediator.RaiseOnItemsCreated();
        }

        public void CreateAndSpawnDropItem() {
            IDropItem item = _dropItemFactory.CreateDropStartItem();
            Vector3 position = GetSpawnPosition();
            // The position is set before Build, because CreateDropStartItem spawns at the origin.
            item.SetPosition(position);
            item.Build(_dropItemMediator);
        }

        public IDropItem CreateAndSpawnDropItem(Vector3 position, string value) {
            IDropItem item = _dropItemFactory.CreateDropCharacterItem(position, value);
            item.Build(_dropItemMediator);
            return item;
        }

        public Vector3 GetSpawnPosition() {
            return _spawnPointProvider.GetRandomFreeSpawnPoint(10f).Position;
        }
    }
}
