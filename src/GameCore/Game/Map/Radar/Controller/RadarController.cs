/*
 * Drives a minimap radar: it keeps one pooled point view for each tracked character, and each
 * frame it turns world positions into coordinates that are relative to the player or to the map
 * bounds, then sends them to the view through the binder. BinderInitialize must run before
 * Initialize, because Initialize sends the map scale through the binder. Initialize must run
 * before Show, because Show and every later update read the player. Show registers the characters
 * already stored, other than the player, and then listens to the character storage for arrivals
 * and departures; Close and Dispose remove those subscriptions. Die, spawn and shot events from
 * each character go straight to its point view's animations.
 */
using System;
using System.Collections.Generic;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.DeathArea.Interfaces;
using GameCore.Game.Enums;
using GameCore.Game.HudController.Enums;
using GameCore.Game.HudController.Interfaces;
using GameCore.Game.Map.Radar.Enums;
using GameCore.Game.Map.Radar.Interfaces;
using GameCore.Game.Map.View;
using GameCore.Game.Pool.Interfaces;
using General.Interfaces;
using General.WindowController.Interfaces;
using General.WindowFSM.Interfaces;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.Map.Radar.Controller
{
    public class RadarController : IRadar, ILogic<ERadarLogicUnit>, IUpdatable, IWindow, IDisposable
    {
        /// <summary>
        /// Half-width in world units of the square around the player in which characters appear; it
        /// is also the divisor that scales offsets so the edge of that square maps to ±1.
        /// </summary>
        private const float Radius = 75f;

        private const float SqrRadiusAlphaBegin = 1f;
        private const float SqrRadiusAlphaEnd = 1f;

        private const string RadarPointViewPrefabName = "MapPointView";

        /// <summary>
        /// One point view per tracked character; the keys decide whether a character already has a
        /// point, and unsubscribing reads the view back from here.
        /// </summary>
        private readonly IDictionary<ICharacter, MapPointView> _radarPoints;
        private readonly ICharactersStorage _charactersStorage;
        private readonly IPoolWrapper _poolWrapper;
        private readonly IHudController _hudController;
        private readonly IDeathAreaController _deathArea;
        private readonly IWindowFSM<EGameWindowType> _windowFSM;

        /// <summary>
        /// Lets Show and Close act only on a change of state, so repeated calls never subscribe
        /// twice.
        /// </summary>
        private bool _isShow;

        private IPlayer _player;

        /// <summary>
        /// World-space map corners set by Initialize; their difference is the map extent used to
        /// normalise positions.
        /// </summary>
        private Vector3 _northEast;
        private Vector3 _southWest;

        private MapPointView _pointSelf;

        private IBinder<ERadarLogicUnit> _binder;

        public RadarController(ICharactersStorage charactersStorage, IPoolWrapper poolWrapper,
            IHudController hudController, IDeathAreaController deathArea, IWindowFSM<EGameWindowType> windowFSM)
        {
            _radarPoints = new Dictionary<ICharacter, MapPointView>();
            _charactersStorage = charactersStorage;
            _poolWrapper = poolWrapper;
            _hudController = hudController;
            _deathArea = deathArea;
            _windowFSM = windowFSM;
        }

        public void BinderInitialize(IBinder<ERadarLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ERadarLogicUnit.OnClickRadar, OnClickRadar);
        }

        public void Initialize(IPlayer player, Vector3 northEast, Vector3 southWest)
        {
            _player = player;

            _northEast = northEast;
            _southWest = southWest;

            // Sends 150 divided by the map extent on each axis; a map 300 units wide on x and 600
            // deep on z gives (0.5, 0.25), which the view uses as the map image's uv width and
            // height.
            Vector2 v = new Vector2(150 / (_northEast.x - _southWest.x),
                150 / (_northEast.z - _southWest.z));

            _binder.InvokeEvent(ERadarLogicUnit.SetMapSize, v);
        }

        private void OnClickRadar(object someObject)
        {
            // Opening the full map goes through the window state machine instead of being shown
            // here.
            _windowFSM.Advance(EGameWindowType.FullScreenMap);
        }

        private void OnAddCharacter(ICharacter character)
        {
            // Guards against duplicates, so a character added by Show and then again by a storage
            // event keeps a single view.
            if (!_radarPoints.ContainsKey(character))
            {
                // Spawns from the pool at the origin with no parent; the view reparents it into
                // the radar window when it receives Add.
                GameObject go = _poolWrapper.Spawn(RadarPointViewPrefabName, Vector3.zero, null);
                MapPointView view = go.GetComponent<MapPointView>();
                _radarPoints.Add(character, view);

                _binder.InvokeEvent(ERadarLogicUnit.Add, view);
                // Runs after the dictionary insert because it looks the view up by character.
                CharacterEventAdd(character);
            }
        }

        private void OnRemoveCharacter(ICharacter character)
        {
            if (_radarPoints.ContainsKey(character))
            {
                // Unsubscribes first, while the view is still in the dictionary where
                // CharacterEventRemove looks it up.
                CharacterEventRemove(character);
                _poolWrapper.Despawn(_radarPoints[character].gameObject);
                _radarPoints.Remove(character);
            }
        }

        private void CharacterEventAdd(ICharacter character)
        {
            // The handlers are the view's own methods, so CharacterEventRemove can remove the same
            // delegates later.
            character.OnDie += _radarPoints[character].PlayDieAnimation;
            character.OnSpawn += _radarPoints[character].PlaySpawnAnimation;
            character.WeaponsContainer.OnCurrentWeaponShot += 
                _radarPoints[character].PlayShotAnimation;
        }

        private void CharacterEventRemove(ICharacter character)
        {
            character.OnDie -= _radarPoints[character].PlayDieAnimation;
            character.OnSpawn -= _radarPoints[character].PlaySpawnAnimation;
            character.WeaponsContainer.OnCurrentWeaponShot -=
                _radarPoints[character].PlayShotAnimation;
        }

        public void Show()
        {
            if(!_isShow)
            {
                // Characters already in storage are added before subscribing to the storage; the
                // local player is skipped by id, so it gets no tracked point.
                foreach (ICharacter character in _charactersStorage.GetCharacters())
                {
                    if (character.Id != _player.Id)
                    {
                        OnAddCharacter(character);
                    }
                }

                _charactersStorage.OnAddCharacter += OnAddCharacter;
                _charactersStorage.OnRemoveCharacter += OnRemoveCharacter;

                // The death area image starts out matching whether the area is running;
                // CustomUpdate moves it only while the area runs.
                _binder.InvokeEvent(ERadarLogicUnit.SetDeathAreaEnable, _deathArea.IsRunning);

                _hudController.SetElementState(EHudControllerElement.Radar, true);

                _isShow = true;
            }
        }

        public void Close()
        {
            if(_isShow)
            {
                foreach (ICharacter character in _charactersStorage.GetCharacters())
                {
                    if (character.Id != _player.Id)
                    {
                        OnRemoveCharacter(character);
                    }
                }

                _charactersStorage.OnAddCharacter -= OnAddCharacter;
                _charactersStorage.OnRemoveCharacter -= OnRemoveCharacter;

                _hudController.SetElementState(EHudControllerElement.Radar, false);
                _isShow = false;
            }
        }

        public void CustomUpdate(float deltaTime)
        {
            // Each frame refreshes every tracked point, then the map scroll and heading, then the
            // death area if it is running.
            foreach (KeyValuePair<ICharacter, MapPointView> pair in _radarPoints)
            {
                RefreshCharacter(pair.Key, pair.Value);
            }
            
            _binder.InvokeEvent(ERadarLogicUnit.SetRadarPosition, GetRadarPosition());

            if (_deathArea.IsRunning)
            {
                _binder.InvokeEvent(ERadarLogicUnit.SetDeathArea, GetDeathArea());
            }

        }

        /// <summary>
        /// Gives the player's position as a fraction of the map extent on x and z, and puts the y
        /// component of the model's rotation in z. With corners (0,0,0) and (200,0,400) and the
        /// player at (50,0,100), the result is (0.25, 0.25, rotation).
        /// </summary>
        private Vector3 GetRadarPosition()
        {
            Vector3 mapArea = _northEast - _southWest;
            
            Vector3 playerPos = _player.Model.Position - _southWest;

            Vector3 vector3 = new Vector3(playerPos.x / mapArea.x, 
                playerPos.z / mapArea.z);

            vector3.z = _player.Model.Rotation.y;

            return vector3;
        }

        /// <summary>
        /// Gives the death area centre relative to the player in radar units, with z replaced by
        /// the diameter over Radius so the view can size the circle; a diameter of 150 gives z = 2.
        /// </summary>
        private Vector3 GetDeathArea()
        {
            Vector3 radarPosition = GetRadarPosition(_player.Model.Position, _deathArea.Position);

            radarPosition.z = (_deathArea.Diameter / Radius);

            return radarPosition;
        }

        private void RefreshCharacter(ICharacter character, MapPointView pointView)
        {
            // Dead characters get no update, so their point keeps the state that its die animation
            // left.
            if (character.Model.IsLive)
            {
                if (CheckVisibleInRadar(_player.Model.Position, 
                    character.Model.Position))
                {
                    Vector2 radarPosition = GetRadarPosition(_player.Model.Position, 
                        character.Model.Position);

                    // The point and its position travel as one boxed pair because the binder event
                    // carries a single object.
                    KeyValuePair<MapPointView, Vector2> pair =
                        new KeyValuePair<MapPointView, Vector2>(pointView, radarPosition);


                    _binder.InvokeEvent(ERadarLogicUnit.SetPointPosition, pair);   
                }
                else
                {
                    _binder.InvokeEvent(ERadarLogicUnit.HidePoint, pointView);
                }
            }
        }

        /// <summary>
        /// Opacity by squared distance: full inside SqrRadiusAlphaBegin, none beyond
        /// SqrRadiusAlphaEnd, and in between 1 minus the square of how far across the band the
        /// point lies, so halfway gives 0.75.
        /// </summary>
        private float GetAlpha(Vector2 position)
        {
            float sqr = position.sqrMagnitude;

            if(sqr < SqrRadiusAlphaBegin)
            {
                return 1;
            }

            if(sqr > SqrRadiusAlphaEnd)
            {
                return 0;
            }

            float delta = (sqr - SqrRadiusAlphaBegin) / (SqrRadiusAlphaEnd - SqrRadiusAlphaBegin);

            return 1 - delta * delta;
        }

        /// <summary>
        /// Tests an axis-aligned square on x and z with strict bounds, so a character exactly
        /// Radius away on either axis is not visible; y is ignored.
        /// </summary>
        private bool CheckVisibleInRadar(Vector3 player, Vector3 check)
        {
            return (player.x + Radius > check.x &&
                    player.x - Radius < check.x &&
                    player.z + Radius > check.z &&
                    player.z - Radius < check.z);
        }

        /// <summary>
        /// Divides the offset from the player by Radius and keeps x and z; a player at (10,0,10)
        /// and a character at (85,0,-27.5) give (1, -0.5), the right edge of the radar.
        /// </summary>
        private Vector2 GetRadarPosition(Vector3 player, Vector3 character)
        {
            Vector3 result = (character - player) / Radius;

            return new Vector2(result.x, result.z);
        }

        /// <summary>
        /// Acts only while shown: it drops the storage subscriptions and the character event
        /// handlers, and it does not despawn the views.
        /// </summary>
        public void Dispose()
        {
            if (_isShow)
            {
                foreach (ICharacter character in _charactersStorage.GetCharacters())
                {
                    if (character.Id != _player.Id)
                    {
                        CharacterEventRemove(character);
                    }
                }

                _charactersStorage.OnAddCharacter -= OnAddCharacter;
                _charactersStorage.OnRemoveCharacter -= OnRemoveCharacter;
            }
        }
    }
}
