/*
 * Assembles a bot after it has been created: it picks a skin, spawns and names the scene object,
 * creates the avatar, hitting, animation and parachute controllers, registers them with the Unity
 * event mediator, and arms the bot for its mode. The three public entry points share the view and
 * controller steps. They differ only in how the skin is chosen and how the bot is armed. Each one
 * ends with bot.Build(_charactersStorage), so the controllers and weapons are already in place
 * when that call runs. The skin list and the start-weapon list are read once in the constructor
 * and reused for every bot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.CameraControllerSwitcher.Enums;
using GameCore.Game.Characters.Avatars.Views;
using GameCore.Game.Characters.Bots.Avatars.Interfaces;
using GameCore.Game.Characters.Bots.Interfaces;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Containers.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using GameCore.Game.Inventory.Structure.Enums;
using GameCore.Game.Inventory.Structure.Interfaces;
using GameCore.Game.Landing.Parachute.Interfaces.Factories;
using General.Interfaces;
using General.ResourceProviders.Interfaces;
using General.SkinsDataProvider.Interfaces;
using General.UnityEventMediator;
using LitJson;
using UnityEngine;
using Random = UnityEngine.Random;

namespace GameCore.Game.Characters.Bots.Implementations
{
    public class BotBuilder : IBotBuilder
    {
        /// <summary>
        /// Weapon name passed to the weapon factory as the only weapon a Survival bot starts with.
        /// </summary>
        private const string DefaultWeaponName = "Fistattack";
        /// <summary>
        /// Resources path of the JSON config whose top-level keys are the Deathmatch start weapon
        /// names; the nested values are not read here.
        /// </summary>
        private const string StartWeaponsAssetPath = "Jsons/DeathmatchStartWeapons";

        private readonly IBotViewsFactory _viewsFactory;
        private readonly IInventoryItemFactory _inventoryItemFactory;
        private readonly ICharactersStorage _charactersStorage;
        private readonly IUnityEventMediator _unityEventMediator;
        private readonly IParachuteFactory _parachuteFactory;
        private readonly IWeaponFactory _weaponFactory;
        /// <summary>
        /// Shop skin names in provider order; GetSkinNameById indexes into this list, so the order
        /// decides which id maps to which skin.
        /// </summary>
        private readonly List<string> _skinNames;
        private readonly string[] _startWeapons;

        public BotBuilder(
            ISkinsDataProvider shopSkinsDataProvider,
            IInventoryItemFactory inventoryItemFactory,
            IUnityEventMediator unityEventMediator,
            ICharactersStorage charactersStorage,
            IBotViewsFactory viewsFactory,
            IParachuteFactory parachuteFactory,
            IWeaponFactory weaponFactory,
            IResourceProvider resourceProvider)
        {
            _viewsFactory = viewsFactory;
            _inventoryItemFactory = inventoryItemFactory;
            _charactersStorage = charactersStorage;
            _unityEventMediator = unityEventMediator;
            _parachuteFactory = parachuteFactory;
            _weaponFactory = weaponFactory;
            _skinNames = shopSkinsDataProvider.GetShopSkinDatas().Select(s => s.Name).ToList();

            var startWeaponsConfigText = resourceProvider.LoadAsset<TextAsset>(StartWeaponsAssetPath);
            // A missing config makes construction fail, rather than failing later when the first
            // Deathmatch bot is armed.
            if (startWeaponsConfigText == null)
                throw new Exception($"Error. Json: {StartWeaponsAssetPath} - not found in resources.");
            // Only the outer keys are kept, giving one candidate per weapon entry; the random pick
            // in BuildWeaponContainerDeathmatch needs at least one key.
            _startWeapons = JsonMapper.ToObject<Dictionary<string, Dictionary<string, string>>>(startWeaponsConfigText.text).Keys.ToArray();
        }

        public void BuildDetmatchBot(IBot bot)
        {
            var skinName = GetSkinNameById(bot.Id);
            var botView = BuildView(bot, skinName);
            BuildControllersContainer(bot, botView);
            BuildWeaponContainerDeathmatch(bot);
            bot.Build(_charactersStorage);
        }

        public void BuildSurvivalBot(IBot bot)
        {
            var skinName = GetSkinNameById(bot.Id);
            var botView = BuildView(bot, skinName);
            BuildControllersContainer(bot, botView);
            BuildWeaponContainerSurvival(bot);
            bot.Build(_charactersStorage);
        }

        /// <summary>
        /// Polygon bots take their skin from the caller and get no weapons at all.
        /// </summary>
        public void BuildPolygonBot(IBot bot, string skinName)
        {
            var botView = BuildView(bot, skinName);
            BuildControllersContainer(bot, botView);
            bot.Build(_charactersStorage);
        }

        private GameObject BuildView(IBot bot, string skinName)
        {
            // Создание самого объекта на сцене
            var botViewObject = _viewsFactory.CreateBotView(skinName);
            botViewObject.name = bot.Nickname;
            botViewObject.transform.SetAsFirstSibling();
            // The view prefab is expected to carry an AvatarTransformPoints component, and the bot
            // receives it here before any controller is created from the view.
            bot.SetAvatarTransformPoints(botViewObject.GetComponent<AvatarTransformPoints>());
            return botViewObject;
        }

        private string GetSkinNameById(int botId)
        {
            // Maps the id proportionally onto the skin list, so the same id always yields the same
            // skin on every client. Example with 20 skins: id 4321 gives 4321/10000*20 = 8.642,
            // rounded to 9, minus 1 gives index 8.
            var skinIndex = (int)Math.Round(botId / 10000f * _skinNames.Count) - 1;
            return _skinNames[skinIndex];
        }

        private void BuildControllersContainer(IBot bot, GameObject botView)
        {
            bot.ControllersContainer.SetBotAvatarController(_viewsFactory.CreateAvatarController(bot, botView));
            bot.ControllersContainer.SetAvatarHittingController(_viewsFactory.CreateHittingController(bot, botView));
            // Initialize runs right after the hitting controller is stored and before the
            // animation controller exists.
            bot.AvatarHittingController.Initialize();
            bot.ControllersContainer.SetAvatarAnimController(_viewsFactory.CreateAvatarAnimController(bot, botView));
            // Damage taking is switched on only for a bot that is local to this client.
            bot.ControllersContainer.AvatarHittingController.SetActiveTakeDamage(bot.IsLocal);
            bot.ControllersContainer.SetParachuteController(_parachuteFactory.CreateParachute(bot));

            bot.SetCameraControllerType(ECameraControllerType.ThirdPerson);
            // Unregistration is tied to the bot's OnDispose, so the mediator drops both
            // controllers when the bot goes away; the avatar and parachute controllers are not
            // registered here.
            bot.OnDispose += () =>
            {
                _unityEventMediator.UnRegister(bot.ControllersContainer.AvatarAnimationController);
                _unityEventMediator.UnRegister(bot.ControllersContainer.AvatarHittingController);
            };

            _unityEventMediator.Register(bot.ControllersContainer.AvatarAnimationController);
            _unityEventMediator.Register(bot.ControllersContainer.AvatarHittingController);
        }

        private void BuildWeaponContainerDeathmatch(IBot bot)
        {
            // The int overload of Random.Range excludes the upper bound, so every key from index 0
            // to Length-1 can be picked.
            var weaponName = _startWeapons[Random.Range(0, _startWeapons.Length)];
            var weapon = _inventoryItemFactory.CreateItem(bot, EInventoryItemType.Weapon, weaponName) as IWeapon;
            // The ammo is matched to the weapon through the bullet name in its WeaponData and
            // given a large fixed quantity.
            var ammo = _inventoryItemFactory.CreateItem(bot, EInventoryItemType.Ammo, weapon.WeaponData.BulletName);
            ammo.Data.ChangeQuantity(9999999);

            // The ammo goes to the backpack and the weapon to the weapons slot, and only then is
            // the weapon made current.
            bot.Inventory.Backpack.PushItem(ammo);
            bot.Inventory.Weapons.PushItem(weapon);
            bot.WeaponsContainer.SetCurrentWeapon(weapon);
        }

        private void BuildWeaponContainerSurvival(IBot bot)
        {
            // Survival bots start with this default weapon only and with nothing in their
            // inventory.
            var defaultWeapon = _weaponFactory.CreateWeapon(DefaultWeaponName, bot);
            bot.WeaponsContainer.SetDefaultWeapon(defaultWeapon);
        }
    }
}
