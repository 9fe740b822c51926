/*
 * Builds the drop-item services for tests and a room in which several of them can talk. LootRig
 * shares one pool between the parent storage, the factory and its own Pool property, creates the
 * drop-items parent before the factory, and gives its mediator to the spawner. Peers holds one
 * property table and one list of event fakes; each Join adds a peer that reads and writes that
 * table and whose raised events go to every other peer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game.Tests.Characters;
using Game.Tests.Game;
using GameCore.Game.DropItems.Implementations;
using GameCore.Game.GameObjectParentStorage.Controllers;
using GameCore.Game.Pool;
using GameCore.Game.SpawnPoints.Interfaces;
using Network.Interfaces;

namespace Game.Tests.Loot
{
    // The loot services wired as GameInfrastructure binds them; the characters' rig gives the local characters and item factory.
    internal class LootRig
    {
        public LootRig(CharactersRig characters = null)
        {
            // Passing another rig's characters lets two rigs, such as master and client, share one
            // set of item data and one item factory.
            Characters = characters ?? new CharactersRig();
            // Pool and Mediator are set by property initializers, which run before this body, so
            // both exist here.
            var parents = new GameObjectParentStorage(Pool);
            parents.CreateGameObject("_DropItemsParent");
            Factory = new DropItemFactory(Pool, parents, Characters.WeaponData, Characters.AmmoData, Characters.ItemFactory,
                Characters.AidKitsData, Characters.ArmorData);
            // The spawn point provider is a Fake; the tests spawn at positions they pass in.
            Spawner = new DropItemSpawner(Fake.Of<ISpawnPointProviderDropItem>(), Factory, Mediator);
        }

        public CharactersRig Characters { get; }
        public PoolWrapper Pool { get; } = new PoolWrapper();
        public DropItemMediator Mediator { get; } = new DropItemMediator();
        public DropItemFactory Factory { get; }
        public DropItemSpawner Spawner { get; }
    }

    // Peers of one room: room properties shared with their change subscribers; an event one peer raises reaches the others.
    internal class Peers
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        private readonly List<(string Name, Action OnChange)> _subscribers = new List<(string, Action)>();
        private readonly List<Fake> _events = new List<Fake>();

        public (INetworkProperties, INetworkEventSystem) Join(bool isMaster)
        {
            var properties = Fake.Of<INetworkProperties>(out Fake p);
            // Each peer answers LocalPlayerIsMaster with its own flag; GetProperty gives null for
            // a name never set, through GetValueOrDefault.
            p.Return("LocalPlayerIsMaster", isMaster);
            p.Returns["GetProperty"] = args => _values.GetValueOrDefault((string)args[0]);
            p.Returns["SubscribeChangeProperty"] = args => { _subscribers.Add(((string)args[0], (Action)args[1])); return null; };
            p.Returns["SetProperty"] = args =>
            {
                _values[(string)args[0]] = args[1];
                // Every subscriber to that name is called, the setting peer's own included; ToList
                // copies the matches first, so a handler that subscribes during the call does not
                // alter the loop.
                _subscribers.Where(s => s.Name == (string)args[0]).ToList().ForEach(s => s.OnChange());
                return null;
            };
            var events = Fake.Of<INetworkEventSystem>(out Fake e);
            // Sender ids follow join order: the first peer is 1, the second 2.
            int senderId = _events.Count + 1;
            e.Returns["RaiseEvent"] = args =>
            {
                // The event reaches OnReciveEvent of all peers but the raiser, with the raiser's
                // id; the list is read at raise time, so peers that joined later receive it too.
                _events.Where(other => other != e).ToList().ForEach(other => other.Raise("OnReciveEvent", args[0], args[1], senderId));
                return null;
            };
            _events.Add(e);
            return (properties, events);
        }
    }
}
