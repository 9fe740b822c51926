/*
 * Runs a shrinking circular zone. Step settings come from the data provider in index order and are
 * played on a coroutine. Each step moves the radius factor and the centre linearly toward new
 * targets, pushes size and position to the view through the binder, and sets damage on local
 * characters. BinderInitialize must run before Initialize, and Initialize before Run. The view
 * answers GetPositionFromLogic by calling SetPositionFromView, which sets the starting centre.
 */
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.DeathArea.Data;
using GameCore.Game.DeathArea.Enums;
using GameCore.Game.DeathArea.Interfaces;
using General.Interfaces;
using MVC.Interfaces;
using System.Collections;
using UnityEngine;
using Unity.API.Interfaces;

namespace GameCore.Game.DeathArea.Controllers {
    public class DeathAreaController : IDeathAreaController, ILogic<EDeathAreaLogicUnit> {
        private readonly ICharactersStorage _charactersStorage;
        private readonly IDeathAreaDataProvider _dataProvider;
        private readonly IUnityAPI _unityAPI;

        /// <summary>
        /// Multiplier on the starting diameter. It is set to 1 when the run starts and then moves
        /// toward each step's TargetRadius.
        /// </summary>
        private float _factor;
        private float _startDiameter;
        private IBinder<EDeathAreaLogicUnit> _binder;

        public DeathAreaController(ICharactersStorage charactersStorage, IDeathAreaDataProvider dataProvider,
            IUnityAPI unityAPI) {
            _charactersStorage = charactersStorage;
            _dataProvider = dataProvider;
            _unityAPI = unityAPI;
        }
        public bool IsRunning { get; private set; }
        /// <summary>
        /// For example, a start diameter of 200 with a factor of 0.5 gives 100.
        /// </summary>
        public float Diameter => _startDiameter * _factor;
        public Vector3 Position { get; private set; }

        public void BinderInitialize(IBinder<EDeathAreaLogicUnit> binder) {
            _binder = binder;
            _binder.AddListenerVector3(EDeathAreaLogicUnit.SetPositionFromView, SetPositionFromView);
        }

        public void Initialize(float diameter) {
            _startDiameter = diameter;
            // Asks the view for its current transform position so that Position holds the real
            // centre before the first step computes pointFrom.
            _binder.InvokeEvent(EDeathAreaLogicUnit.GetPositionFromLogic, null);
        }

        public void Run() {
            if (!IsRunning) {
                IsRunning = true;
                _binder.InvokeEvent(EDeathAreaLogicUnit.Show, _startDiameter);
                _unityAPI.StartCoroutineDelegate(Running());
            }
        }

        private IEnumerator Running() {
            _factor = 1;
            int stepIndex = 0;

            // Steps run from index 0 upward, one after another. The first index the provider has
            // no data for ends the run and clears IsRunning. For each step, the wait named
            // DelayAfter comes first and the one named DelayBefore comes after.
            while (IsRunning) {
                DeathAreaStepData stepData = _dataProvider.GetStepData(stepIndex);
                if (stepData != null) {
                    yield return new WaitForSeconds(stepData.DelayAfter);
                    yield return _unityAPI.StartCoroutineDelegate(RunningStep(stepData));
                    yield return new WaitForSeconds(stepData.DelayBefore);
                    stepIndex += 1;
                }
                else {
                    IsRunning = false;
                    yield break;
                }
            }
        }

        /// <summary>
        /// If DecreaseTime is 0 or less, the loop never runs and the factor and centre stay
        /// unchanged. On the last frame counterTime can pass DecreaseTime, so the factor goes
        /// slightly past TargetRadius, while Vector3.Lerp clamps the position at pointTo. For
        /// example, going from a factor of 1 to 0.6, the halfway point is 0.8.
        /// </summary>
        private IEnumerator RunningStep(DeathAreaStepData data) {
            Vector3 pointFrom = Position;
            Vector3 pointTo = FindPosition(data, pointFrom, _factor);
            float factorFrom = _factor;
            float factorTo = data.TargetRadius;
            float counterTime = 0;

            // Damage is applied once when the step starts, and only to characters whose IsLocal is
            // true.
            SetDeathAreaDamage(data.Damage);

            while (IsRunning && (counterTime < data.DecreaseTime)) {
                counterTime += Time.deltaTime;
                float interpolator = counterTime / data.DecreaseTime;
                _factor = factorFrom + (factorTo - factorFrom) * interpolator;
                Position = Vector3.Lerp(pointFrom, pointTo, interpolator);
                _binder.InvokeEvent(EDeathAreaLogicUnit.SetSize, Diameter);
                _binder.InvokeEvent(EDeathAreaLogicUnit.SetPosition, Position);
                yield return null;
            }
        }

        private void SetDeathAreaDamage(float damage) {
            foreach (ICharacter character in _charactersStorage.GetCharacters()) {
                if (character.IsLocal) {
                    character.AvatarHittingController.SetDeathAreaDamage(damage);
                }
            }
        }

        /// <summary>
        /// Step 0 keeps the current centre. Otherwise the new radius is
        /// startDiameter*TargetRadius/2. The centre may move by up to the old radius minus the new
        /// one, which keeps the new circle inside the old. For example, with a start of 200, a
        /// factor of 1 and a target of 0.6, the new radius is 60 and the maximum shift is 40.
        /// </summary>
        private Vector3 FindPosition(DeathAreaStepData data, Vector3 areaPosition, float factor) {
            if (data.StepIndex == 0) {
                return areaPosition;
            }

            DeathAreaFinderPoints finder = new DeathAreaFinderPoints(new Vector2(areaPosition.x, areaPosition.z),
                _startDiameter * data.TargetRadius * 0.5f,
                _startDiameter * (factor - data.TargetRadius) * 0.5f, _charactersStorage.CharactersCount);

            foreach (ICharacter ch in _charactersStorage.GetCharacters()) {
                // Each character must implement IHavePosition, or this cast throws
                // InvalidCastException.
                finder.AddPointXZ(((IHavePosition) ch).Position);
            }

            // GetMinPoints returns a Vector2 widened to a Vector3, so its y component holds the
            // world z and its z is 0.
            Vector3 areaOffset = finder.GetMinPoints();

            return new Vector3(areaOffset.x, areaPosition.y, areaOffset.y);
        }

        /// <summary>
        /// Height is ignored, and the comparison is strict, so a point exactly on the edge counts
        /// as outside.
        /// </summary>
        public bool CheckPointInRadius(Vector3 point) {
            float distance = GetXZDistanceBetweenPoints(point, Position);
            return distance < Diameter * 0.5f;
        }

        private float GetXZDistanceBetweenPoints(Vector3 a, Vector3 b) {
            float dx = a.x - b.x;
            float dz = a.z - b.z;
            return Mathf.Sqrt(dx * dx + dz * dz);
        }

        private void SetPositionFromView(Vector3 position) {
            Position = position;
        }
    }
}
