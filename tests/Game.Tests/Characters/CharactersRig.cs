/*
 * Builds the character services for tests: storage, events, audio, data providers loaded from the
 * shipped JSON resources, and the weapon, item and bot factories. It also offers helpers that make
 * spawned bots, arm them and fake spawn point providers. One mediator and one manual clock are
 * created per rig and handed to the weapon factory. Tests therefore move time by setting Time and
 * calling the mediator's CustomUpdate. Several dependencies are passed as null.
 */
using Game.Tests.Game;
using GameCore.Game.Characters;
using GameCore.Game.Characters.AidKits.Controllers;
using GameCore.Game.Characters.Armor.Controllers;
using GameCore.Game.Characters.Bots.AI.Enums;
using GameCore.Game.Characters.Bots.AI.Model;
using GameCore.Game.Characters.Bots.Implementations;
using GameCore.Game.Characters.Bots.Interfaces;
using GameCore.Game.Characters.Bullets;
using GameCore.Game.Characters.CharacterEvents;
using GameCore.Game.Characters.CharacterStorage;
using GameCore.Game.Characters.Containers;
using GameCore.Game.Characters.Weapons.Ammo.Controllers;
using GameCore.Game.Characters.Weapons.Weapon.Controllers;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using GameCore.Game.GameObjectParentStorage.Controllers;
using GameCore.Game.Inventory.Structure.Enums;
using GameCore.Game.Inventory.Structure.Implementations;
using GameCore.Game.Landing.Parachute.Controllers.Factories;
using GameCore.Game.Pool;
using GameCore.Game.SpawnPoints.Interfaces;
using General.AudioController.Controllers;
using General.ResourceProviders;
using General.SkinsDataProvider.Controllers;
using General.TimeProvider.Interfaces;
using Unity.API;
using UnityEngine;
using Mediator = General.UnityEventMediator.UnityEventMediator;

namespace Game.Tests.Characters
{
    // The characters' services wired as GameInfrastructure binds them, over a fresh engine and the shipped Resources.
    internal class CharactersRig
    {
        /// <summary>
        /// Pass false when another rig, such as the Photon one, has already set up engine state in
        /// the same test.
        /// </summary>
        public CharactersRig(bool resetEngine = true)
        {
            if (resetEngine)
            {
                Engine.Reset();
            }
            var resources = new UnityResourceProvider();
            Storage = new CharactersStorage();
            Events = new CharacterEvents(Storage);
            Events.Initialize();
            // The events are initialized and the binder bound before any bot exists.
            new CharacterEventBinder(Events, null, Storage, null).Bind();
            Audio = new AudioController(resources);
            Audio.Initialize("Sounds/Game", 20);
            UnityApi = new GameObject("UnityAPI").AddComponent<UnityAPI>();
            WeaponData = new WeaponDataProvider(resources);
            WeaponData.LoadData("Jsons/Weapons");
            AmmoData = new AmmoDataProvider(resources);
            AmmoData.LoadData("Jsons/Ammo");
            AidKitsData = new AidKitsDataProvider(resources);
            AidKitsData.LoadData("Jsons/AidKits");
            ArmorData = new ArmorDataProvider(resources);
            ArmorData.LoadData("Jsons/Armor");
            Skins = new SkinsDataProvider(resources);
            Skins.LoadData("Jsons/ShopSkins");
            var pool = new PoolWrapper();
            // Mediator and Time are set by property initializers, which run before this
            // constructor body, so they are not null here.
            WeaponFactory = new WeaponFactory(WeaponData, new BulletFactory(pool, new GameObjectParentStorage(pool)), pool, Time,
                Mediator, null, null, UnityApi, null, Audio, Storage);
            ItemFactory = new InventoryItemFactory(WeaponFactory, new AmmoFactory(AmmoData), new AidKitsFactory(AidKitsData),
                new ArmorFactory(ArmorData));
            BotBuilder = new BotBuilder(Skins, ItemFactory, Mediator, Storage, new BotViewsFactory(resources),
                new ParachuteFactory(pool, Audio), WeaponFactory, resources);
        }

        public CharactersStorage Storage { get; }
        public CharacterEvents Events { get; }
        public Mediator Mediator { get; } = new Mediator();
        public ManualTime Time { get; } = new ManualTime();
        public AudioController Audio { get; }
        public UnityAPI UnityApi { get; }
        public WeaponDataProvider WeaponData { get; }
        public AmmoDataProvider AmmoData { get; }
        public AidKitsDataProvider AidKitsData { get; }
        public ArmorDataProvider ArmorData { get; }
        public WeaponFactory WeaponFactory { get; }
        public InventoryItemFactory ItemFactory { get; }
        public BotBuilder BotBuilder { get; }
        public SkinsDataProvider Skins { get; }

        // A bot as BotFactory creates it (its AI logic attached before the build), built with its views from the bot prefab and spawned with full HP.
        public IBot Bot(int id, bool isLocal = true, System.Action<IBot> beforeBuild = null)
        {
            // Every bot gets 100 max HP, Moving and FindsTarget as its starting move and aim
            // states, and an empty inventory.
            var bot = new Bot(id, isLocal, new CharacterModel("Bot" + id, 100), new BotControllersContainer(),
                new WeaponsContainer(), new BotAiModel(EBotAiState.Moving, EBotAiState.FindsTarget),
                new InventoryFactory().CreateEmptyInventory());
            beforeBuild?.Invoke(bot);
            BotBuilder.BuildPolygonBot(bot, "Soldier");
            bot.Spawn();
            // HP is set to MaxHp after Spawn, so each bot is returned alive at full health.
            bot.Model.SetHp(bot.Model.MaxHp);
            return bot;
        }

        // A weapon put into the character's hands with the given rounds of its ammo in the backpack.
        public IWeapon Arm(IBot bot, string weaponKey, int rounds)
        {
            // The ammo item is of the weapon's BulletName type.
            var weapon = (IWeapon) ItemFactory.CreateItem(bot, EInventoryItemType.Weapon, weaponKey);
            var ammo = ItemFactory.CreateItem(bot, EInventoryItemType.Ammo, weapon.WeaponData.BulletName);
            // Changing the quantity by the difference leaves exactly the requested rounds; for
            // example, a request of 40 ends at 40 whatever the item started with.
            ammo.Data.ChangeQuantity(rounds - ammo.Quantity);
            bot.Inventory.Backpack.PushItem(ammo);
            bot.Inventory.Weapons.PushItem(weapon);
            bot.WeaponsContainer.SetCurrentWeapon(weapon);
            return weapon;
        }

        /// <summary>
        /// A clock the test sets by hand; nothing else advances it.
        /// </summary>
        internal class ManualTime : ITimeProvider
        {
            public float Time { get; set; }
        }

        // Spawn points that all are the one given.
        public static ISpawnPointProvider Points(Vector3 position)
        {
            var points = Fake.Of<ISpawnPointProvider>(out Fake fake);
            var point = new SpawnPointInfo(position, Quaternion.identity, position.ToString());
            // All three getters return the same point, so every patrol target or spawn lands at
            // that position.
            fake.Return(nameof(ISpawnPointProvider.GetRandomSpawnPoint), point)
                .Return(nameof(ISpawnPointProvider.GetRandomFreeSpawnPoint), point)
                .Return(nameof(ISpawnPointProvider.GetAllSpawnPoints), new[] { point });
            return points;
        }
    }
}
