using System;
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.CameraControllerSwitcher.Enums;
using GameCore.Game.CameraControllerSwitcher.Interfaces;
using GameCore.Game.Characters.Avatars.Interfaces;
using GameCore.Game.Characters.Avatars.Views;
using GameCore.Game.Characters.Bots.Interfaces;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Decals.Interfaces;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.Characters.Weapons.WeaponSelector.Interfaces;
using GameCore.Game.DeathArea.Interfaces;
using GameCore.Game.EntitiesBuilders.Interfaces;
using GameCore.Game.Enums;
using GameCore.Game.GameRound.Interfaces;
using GameCore.Game.HudController.Interfaces;
using GameCore.Game.InputController.Controllers;
using GameCore.Game.InputController.Enums;
using GameCore.Game.InputController.Interfaces;
using GameCore.Game.Inventory.InventoryWindow.InventoryOperations.Interfaces;
using GameCore.Game.Landing.Airplane.Interfaces;
using GameCore.Game.Landing.Airplane.Interfaces.Factories;
using GameCore.Game.Landing.LandingOperations.Implementations;
using GameCore.Game.Landing.Parachute.Interfaces;
using GameCore.Game.Landing.Parachute.Interfaces.Factories;
using GameCore.Game.Map.Radar.Interfaces;
using GameCore.Game.SpawnPoints.Interfaces;
using GameCore.Game.WalkingCamera.Interfaces;
using General.ConfigsProvider.Interfaces;
using General.ScreenFade.Interfaces;
using General.WindowFSM.Interfaces;
using MVC;
using Network.Interfaces;
using Scripts.GameCore.Game.CameraControllerSwitcher.Interfaces.Builders;
using UnityEngine;
using Xunit;
using Zenject;

namespace Game.Tests.Game
{
    public class LandingTests
    {
        private readonly DiContainer _container = new DiContainer();

        private void Bind<T>(T instance) => _container.Bind<T>().FromInstance(instance);

        private T Bind<T>(out Fake fake) where T : class
        {
            T instance = Fake.Of<T>(out fake);
            Bind(instance);
            return instance;
        }

        [Fact]
        public void TheSurvivalLandingGoesAirplaneThenJumpThenParachuteThenGround()
        {
            Bind<IConfigsProvider>(Characters.Configs());
            IPlayer player = Characters.Character<IPlayer>(0, isLocal: true, id: 1);
            var transformPoints = new GameObject("Player").AddComponent<AvatarTransformPoints>();
            transformPoints.CameraParentTransform = new GameObject("CameraParent").transform;
            new GameObject("Camera").transform.SetParent(transformPoints.CameraParentTransform);
            Fake.Of(player).Return(nameof(IPlayer.AvatarTransformPoints), transformPoints);

            var input = new InputController();
            var inputView = new RecordingView<EInputLogicUnit>();
            input.Bind(inputView);
            Bind<IInputController>(input);
            _container.Bind<IInputBuilder>().To<GameInputBuilder>().AsSingle();
            var roomValues = new Dictionary<string, object>();
            Bind(Room.Properties(true, roomValues));
            Bind<ICharactersStorage>(out Fake storage);
            storage.Return(nameof(ICharactersStorage.GetCharacters), new[] { player }).Return(nameof(ICharactersStorage.GetPlayers), new[] { player });
            Bind<IScreenFadeController>(out Fake fade);
            fade.Returns[nameof(IScreenFadeController.BeginFastFade)] = args => { ((Action)args[0]).Invoke(); return null; };
            Bind<IGameRoundLandingAreaController>(out Fake landingArea);
            Bind<ISpawnPointProviderAirplane>(out Fake airplanePoints);
            airplanePoints.Return(nameof(ISpawnPointProviderAirplane.GetRandomAirplaneSpawnPoint), new SpawnPointInfo(Vector3.zero, Quaternion.identity, "North"))
                .Return(nameof(ISpawnPointProviderAirplane.GetFarAirplaneSpawnPoint), new SpawnPointInfo(Vector3.one * 500f, Quaternion.identity, "South"));
            IAirplaneFactory airplaneFactory = Bind<IAirplaneFactory>(out Fake airplaneFactoryFake);
            Bind<ICameraControllerSwitcher>(out Fake cameras);
            Bind<IPlayerSpawnerBehavior>(out Fake spawner);
            Bind<IGameRoundController>(out Fake round);
            Bind<IWindowFSM<EGameWindowType>>(out _);
            Bind<IHudController>(out _);
            Bind<ICameraControllerSwitcherBuilder>(out _);
            Bind<IDecalController>(out _);
            Bind<IRadar>(out Fake radar);
            Bind<IWalkingCamera>(out _);
            Bind<ISpawnPointProviderLandingArea>(out _);
            Bind<IWalkingCameraBuilder>(out Fake walkingCamera);
            Bind<IWeaponDefaultSelector>(out _);
            Bind<IWeaponSelectorBuilder>(out _);
            Bind<INetworkConnector>(out _);
            Bind<IParachuteFactory>(out Fake parachutes);
            Bind<IBotSurvivalController>(out Fake bots);
            Bind<IDeathAreaController>(out Fake deathArea);
            IInventoryOperations inventoryOperations = Fake.Of<IInventoryOperations>(out Fake inventory);
            var cameraOrder = new List<object>();
            cameras.Returns[nameof(ICameraControllerSwitcher.SetCameraController)] = args => { cameraOrder.Add(args[0]); return null; };

            new LandingOperations(_container).Initialize(player, inventoryOperations);

            Assert.Equal("North", roomValues["startAirplanePoint"]);
            Assert.Equal("South", roomValues["finishAirplanePoint"]);
            Assert.Single(walkingCamera.CallsTo(nameof(IWalkingCameraBuilder.Build)));
            Assert.Empty(airplaneFactoryFake.Calls);

            ((Action)landingArea.CallsTo(nameof(IGameRoundLandingAreaController.AddOnComplete))[0][0]).Invoke();

            Assert.Equal(new object[] { "North", "South" }, airplaneFactoryFake.CallsTo(nameof(IAirplaneFactory.CreateAirplane))[0]);
            Assert.Single(round.CallsTo(nameof(IGameRoundController.Initialize)));
            Assert.Single(parachutes.CallsTo(nameof(IParachuteFactory.CreateParachute)));
            Assert.Single(bots.CallsTo(nameof(IBotSurvivalController.StartFlight)));
            Assert.Equal(new object[] { 800f }, deathArea.CallsTo(nameof(IDeathAreaController.Initialize))[0]);
            Assert.Equal(new object[] { ECameraControllerType.AirplaneCamera }, cameraOrder);
            Assert.IsType<LandingInputBuilder>(_container.Resolve<IInputBuilder>());

            IAirplaneController airplane = airplaneFactory.CreateAirplane(null, null);
            Fake.Of(airplane).Raise(nameof(IAirplaneController.OnJumpArea), true);
            Assert.Empty(spawner.CallsTo(nameof(IPlayerSpawnerBehavior.SpawnPlayerAirdrop)));
            inputView.Binder.InvokeEvent(EInputLogicUnit.PressAirdropButton, null);

            Assert.Single(spawner.CallsTo(nameof(IPlayerSpawnerBehavior.SpawnPlayerAirdrop)));
            Assert.Equal(new object[] { 1f }, Fake.Of(player.AvatarsContainer.ParachuteController).CallsTo(nameof(IParachuteController.InitializeAirdrop))[0]);
            Assert.Equal(new object[] { ECameraControllerType.AirplaneCamera, ECameraControllerType.ThirdPerson }, cameraOrder);
            Assert.IsType<AirdropInputBuilder>(_container.Resolve<IInputBuilder>());
            Assert.Single(radar.CallsTo(nameof(IRadar.Show)));

            Fake.Of(player.AvatarsContainer.AvatarHittingController).Raise(nameof(IAvatarHittingController.OnTouchGround));
            inputView.Binder.InvokeEvent(EInputLogicUnit.PressActionButton, null);
            inputView.Binder.InvokeEvent(EInputLogicUnit.PressAirdropButton, null);

            Assert.Equal(new object[] { ECameraControllerType.AirplaneCamera, ECameraControllerType.ThirdPerson, ECameraControllerType.FirstPerson }, cameraOrder);
            Assert.IsType<GameInputBuilder>(_container.Resolve<IInputBuilder>());
            Assert.Single(inventory.CallsTo(nameof(IInventoryOperations.OpenAndCollectDropItems)));
            Assert.Single(spawner.CallsTo(nameof(IPlayerSpawnerBehavior.SpawnPlayerAirdrop)));
        }
    }
}
