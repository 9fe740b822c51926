/*
 * Tests the death area controller with its data file, and the hitting controller's damage outside
 * the area. The area's coroutines run on a real MonoBehaviour host and advance with one-second
 * ticks. The local character and the storage are Fakes, whose recorded calls show the damage set
 * at each step.
 */
using GameCore.Game.Characters.Avatars.Controllers;
using GameCore.Game.Characters.Avatars.Enums;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Characters.Weapons.Enums;
using GameCore.Game.DeathArea.Controllers;
using GameCore.Game.DeathArea.Enums;
using General.ResourceProviders;
using MVC;
using Unity.API.Interfaces;
using UnityEngine;
using Xunit;

namespace Game.Tests.Game
{
    public class DeathAreaTests
    {
        /// <summary>
        /// An empty MonoBehaviour that only owns coroutines; CameraTests uses it as well.
        /// </summary>
        public class CoroutineHost : MonoBehaviour
        {
        }

        [Fact]
        public void TheAreaRunsItsStepsFromTheDataFileAndSetsEachStepsDamage()
        {
            Engine.Reset();
            var host = new GameObject("Host").AddComponent<CoroutineHost>();
            IUnityAPI unityApi = Fake.Of<IUnityAPI>(out Fake unityFake);
            unityFake.Return(nameof(IUnityAPI.StartCoroutineDelegate), (StartCoroutineDelegate)host.StartCoroutine);
            ICharacter local = Characters.Character(0, isLocal: true);
            ICharactersStorage storage = Fake.Of<ICharactersStorage>(out Fake storageFake);
            storageFake.Return(nameof(ICharactersStorage.GetCharacters), new[] { local, Characters.Character(0) });
            var dataProvider = new DeathAreaDataProvider(new UnityResourceProvider());
            dataProvider.LoadData("Jsons/DeathArea");
            var deathArea = new DeathAreaController(storage, dataProvider, unityApi);
            var view = new RecordingView<EDeathAreaLogicUnit>();
            deathArea.Bind(view);

            // The starting diameter, 800, is the value the view is shown with.
            deathArea.Initialize(800f);
            deathArea.Run();
            Assert.Equal(new object[] { 800f }, view.ValuesOf(EDeathAreaLogicUnit.Show));

            for (int i = 0; i < 61; i++) Engine.Tick(1f);
            // After 61 seconds, the first damage value given to the local character's hitting
            // controller is 1.
            Assert.Equal(new object[] { 1f }, Fake.Of(local.AvatarHittingController).CallsTo("SetDeathAreaDamage")[0]);
            for (int i = 0; i < 60; i++) Engine.Tick(1f);
            // A diameter within 1 of 560 means a radius of 280. A point 250 from the origin is
            // therefore inside and one 300 away is outside.
            Assert.Equal(560f, deathArea.Diameter, 1f);
            Assert.True(deathArea.CheckPointInRadius(new Vector3(250f, 0f, 0f)));
            Assert.False(deathArea.CheckPointInRadius(new Vector3(300f, 0f, 0f)));

            // Ticks at most 300 more seconds and stops as soon as the area is no longer running.
            // By then the diameter is near 0 and five damage values have been set in all.
            for (int i = 0; i < 300 && deathArea.IsRunning; i++) Engine.Tick(1f);
            Assert.False(deathArea.IsRunning);
            Assert.Equal(0f, deathArea.Diameter, 1f);
            Assert.Equal(5, Fake.Of(local.AvatarHittingController).CallsTo("SetDeathAreaDamage").Count);
        }

        [Fact]
        public void TheAreasDamageHurtsTheLocalCharacterOnlyOutsideIt()
        {
            Engine.Reset();
            ICharacter character = Characters.Character(0, isLocal: true, id: 7);
            // A real hitting controller over a Fake character with id 7, whose model records the
            // TakeDamage calls.
            var hitting = new AvatarHittingController(character);
            var view = new RecordingView<EHittingLogicUnit>();
            hitting.Bind(view);
            hitting.SetDeathAreaDamage(2f);

            hitting.CustomUpdate(1f);
            // Inside the area no damage is taken, even with a damage value set.
            Assert.Empty(Fake.Of(character.Model).CallsTo(nameof(ICharacterModel.TakeDamage)));

            view.Binder.InvokeEvent(EHittingLogicUnit.OnLeaveDeathArea, null);
            hitting.CustomUpdate(1f);
            hitting.CustomUpdate(1f);
            // The first hit carries 1 as its first argument and the character's own id, 7, as its
            // last.
            Assert.Equal(new object[] { 1, EHitType.Normal, EWeaponType.Melee, string.Empty, 7 },
                Fake.Of(character.Model).CallsTo(nameof(ICharacterModel.TakeDamage))[0]);
            int outsideHits = Fake.Of(character.Model).CallsTo(nameof(ICharacterModel.TakeDamage)).Count;

            // After re-entering the area, a further update adds no hit, so the count stays at the
            // two taken outside.
            view.Binder.InvokeEvent(EHittingLogicUnit.OnEnterDeathArea, null);
            hitting.CustomUpdate(1f);
            Assert.Equal(2, outsideHits);
            Assert.Equal(outsideHits, Fake.Of(character.Model).CallsTo(nameof(ICharacterModel.TakeDamage)).Count);
        }
    }
}
