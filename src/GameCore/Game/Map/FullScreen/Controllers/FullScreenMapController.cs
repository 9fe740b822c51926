/*
 * Keeps a marker for every character except the player on a full-screen map and drives the map
 * view through a binder of events. World positions become map coordinates from 0 to 1, measured
 * from the south-west corner and divided by the map's extent on x and z. While the map is shown,
 * CustomUpdate pushes marker positions, the death area and the player's own marker every frame.
 * The `_radarPoints` dictionary links each tracked character to its pooled marker. Call
 * BinderInitialize before Initialize, because Initialize raises ZoomInitialize through `_binder`,
 * and call Initialize before Show or CustomUpdate, which read `_player`.
 */
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.DeathArea.Interfaces;
using GameCore.Game.Enums;
using GameCore.Game.HudController.Interfaces;
using GameCore.Game.Map.FullScreen.Data;
using GameCore.Game.Map.FullScreen.Enums;
using GameCore.Game.Map.FullScreen.Interfaces;
using GameCore.Game.Map.View;
using GameCore.Game.Pool.Interfaces;
using General.Interfaces;
using General.WindowController.Interfaces;
using General.WindowFSM.Interfaces;
using MVC.Interfaces;
using System.Collections.Generic;
using UnityEngine;

namespace GameCore.Game.Map.FullScreen.Controllers
{
    public class FullScreenMapController : IFullScreenMap
    {
        /// <summary>
        /// The zoom range goes to the view in Initialize, and the starting zoom is 1.
        /// </summary>
        private const float MaxZoom = 5f;
        private const float MinZoom = 1f;
        /// <summary>
        /// Half-widths of the square checks in CheckVisibleInRadar. RadiusShot decides whether a
        /// marker is active at all, and RadiusView decides whether it is shown. For example, a
        /// character 100 units east of the player is active (100 &lt; 150) but not shown (100 ≥
        /// 50).
        /// </summary>
        private const float RadiusView = 50f;
        private const float RadiusShot = 150f;

        /// <summary>
        /// This ratio multiplies the death area's diameter before it is divided by the map width in
        /// GetDeathArea.
        /// </summary>
        private const float RatioDeathAreaRadius = 1.1377778f;

        /// <summary>
        /// Pool key used to spawn each character marker.
        /// </summary>
        private const string RadarPointViewPrefabName = "MapPointView";

        private readonly IPoolWrapper _poolWrapper;
        private readonly IHudController _hudController;
        private readonly ICharactersStorage _charactersStorage;
        private readonly IDeathAreaController _deathArea;
        private readonly IWindowFSM<EGameWindowType> _windowFsm;
        /// <summary>
        /// Holds one entry per tracked character other than the player, and each marker stays here
        /// until OnRemoveCharacter despawns it.
        /// </summary>
        private readonly IDictionary<ICharacter, MapPointView> _radarPoints;

        /// <summary>
        /// Lets repeated Show and Close calls do nothing, and stops CustomUpdate while the map is
        /// hidden.
        /// </summary>
        private bool _isMapShow;
        private IPlayer _player;
        private Vector3 _northEast;
        private Vector3 _southWest;
        /// <summary>
        /// World extent of the map. Its x and z must be non-zero because every map coordinate
        /// divides by them.
        /// </summary>
        private Vector3 _rectMap;
        private IBinder<EFullScreenMapLogicUnit> _binder;

        public FullScreenMapController(ICharactersStorage charactersStorage, IPoolWrapper poolWrapper,
            IHudController hudController, IDeathAreaController deathArea, IWindowFSM<EGameWindowType> windowFSM)
        {
            _radarPoints = new Dictionary<ICharacter, MapPointView>();

            _charactersStorage = charactersStorage;
            _poolWrapper = poolWrapper;
            _hudController = hudController;
            _deathArea = deathArea;
            _windowFsm = windowFSM;
        }

        /// <summary>
        /// Must run before Initialize so that the zoom, close and location events from the view
        /// reach this controller.
        /// </summary>
        public void BinderInitialize(IBinder<EFullScreenMapLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EFullScreenMapLogicUnit.OnChangeZoom, OnChangeZoom);
            _binder.AddListenerObject(EFullScreenMapLogicUnit.ButtonClosePressed, OnButtonClosePressed);
            _binder.AddListenerObject(EFullScreenMapLogicUnit.ButtonLocationPressed, OnButtonLocationPressed);
        }

        public void Initialize(IPlayer player, Vector3 northEast, Vector3 southWest)
        {
            _player = player;
            _northEast = northEast;
            _southWest = southWest;
            // For example, southWest (0,0,0) and northEast (1000,0,500) give an extent of
            // (1000,0,500).
            _rectMap = _northEast - _southWest;
            // Adds characters that already exist before subscribing, skipping the player, who is
            // drawn by the view's own self marker through SetSelfPosition.
            foreach (ICharacter character in _charactersStorage.GetCharacters())
            {
                if (character.Id != _player.Id)
                {
                    OnAddCharacter(character);
                }
            }

            _charactersStorage.OnAddCharacter += OnAddCharacter;
            _charactersStorage.OnRemoveCharacter += OnRemoveCharacter;

            // Packs the minimum zoom, maximum zoom and starting zoom into x, y and z, and the
            // view's ZoomInitialize unpacks them in that order.
            Vector3 initVector = new Vector3(MinZoom, MaxZoom, 1f);
            _binder.InvokeEvent(EFullScreenMapLogicUnit.ZoomInitialize, initVector);
        }

        /// <summary>
        /// Receives the slider value as a boxed float. Markers get the inverse scale so their
        /// on-screen size stays the same while the map image is scaled. For example, zoom 2 gives
        /// markers a scale of 0.5.
        /// </summary>
        private void OnChangeZoom(object someObject)
        {
            float zoom = (float)someObject;
            float zoomReverse = 1 / zoom;

            foreach (KeyValuePair<ICharacter, MapPointView> pair in _radarPoints)
            {
                pair.Value.SetScale(zoomReverse);
            }

            _binder.InvokeEvent(EFullScreenMapLogicUnit.SetMapScale, zoom);
            _binder.InvokeEvent(EFullScreenMapLogicUnit.SetPointScale, zoomReverse);
        }

        private void OnButtonClosePressed(object someObject)
        {
            _windowFsm.Advance(EGameWindowType.NothingWindow);
        }

        private void OnButtonLocationPressed(object someObject)
        {
            _binder.InvokeEvent(EFullScreenMapLogicUnit.SetFocusOnPoint, GetPointInMap(_player.Position));
        }

        /// <summary>
        /// Each time the map opens, it is centred on the player and the death-area graphics are
        /// turned on or off to match whether the area is running.
        /// </summary>
        public void Show()
        {
            if (!_isMapShow)
            {
                _binder.InvokeEvent(EFullScreenMapLogicUnit.Show, null);
                _binder.InvokeEvent(EFullScreenMapLogicUnit.SetFocusOnPoint, GetPointInMap(_player.Position));
                _binder.InvokeEvent(EFullScreenMapLogicUnit.SetDeathAreaEnable, _deathArea.IsRunning);
                _isMapShow = true;
            }
        }

        public void Close()
        {
            if (_isMapShow)
            {
                _binder.InvokeEvent(EFullScreenMapLogicUnit.Close, null);
                _isMapShow = false;
            }
        }

        /// <summary>
        /// A character that is already tracked is ignored. The marker spawns at the origin with no
        /// parent, and the view's AddPoint then parents it to the map image.
        /// </summary>
        private void OnAddCharacter(ICharacter character)
        {
            if (!_radarPoints.ContainsKey(character))
            {
                GameObject obj = _poolWrapper.Spawn(RadarPointViewPrefabName, Vector3.zero, null);
                MapPointView pointView = obj.GetComponent<MapPointView>();
                _radarPoints.Add(character, pointView);
                _binder.InvokeEvent(EFullScreenMapLogicUnit.AddPoint, pointView);
                CharacterEventAdd(character);
            }
        }

        private void OnRemoveCharacter(ICharacter character)
        {
            if (_radarPoints.ContainsKey(character))
            {
                // Unsubscribes before despawning so the pooled marker no longer plays animations
                // for this character once it is reused.
                CharacterEventRemove(character);
                _poolWrapper.Despawn(_radarPoints[character].gameObject);
                _radarPoints.Remove(character);
            }
        }

        /// <summary>
        /// Needs the character's entry to be in `_radarPoints` already, because each handler is
        /// looked up there.
        /// </summary>
        private void CharacterEventAdd(ICharacter character)
        {
            character.OnDie += _radarPoints[character].PlayDieAnimation;
            character.OnSpawn += _radarPoints[character].PlaySpawnAnimation;
            character.WeaponsContainer.OnCurrentWeaponShot += _radarPoints[character].PlayShotAnimation;
        }

        private void CharacterEventRemove(ICharacter character)
        {
            character.OnDie -= _radarPoints[character].PlayDieAnimation;
            character.OnSpawn -= _radarPoints[character].PlaySpawnAnimation;
            character.WeaponsContainer.OnCurrentWeaponShot -= _radarPoints[character].PlayShotAnimation;
        }

        /// <summary>
        /// Markers are not moved while the map is hidden, so on Show their positions update at the
        /// next CustomUpdate.
        /// </summary>
        public void CustomUpdate(float deltaTime)
        {
            if (_isMapShow)
            {
                foreach (KeyValuePair<ICharacter, MapPointView> pair in _radarPoints)
                {
                    RefreshCharacter(pair.Key, pair.Value);
                }
                if (_deathArea.IsRunning)
                {
                    _binder.InvokeEvent(EFullScreenMapLogicUnit.SetDeathArea, GetDeathArea());
                }
                _binder.InvokeEvent(EFullScreenMapLogicUnit.SetSelfPosition, GetPointPlayerInMap(_player.Position));
            }
        }

        /// <summary>
        /// Works like GetPointInMap, but z carries the y component of the player model's Rotation,
        /// which the view uses to rotate the self marker.
        /// </summary>
        private Vector3 GetPointPlayerInMap(Vector3 position)
        {
            Vector3 pos = position - _southWest;
            return new Vector3(pos.x / _rectMap.x, pos.z / _rectMap.z) { z = _player.Model.Rotation.y };
        }

        /// <summary>
        /// World z maps to map y. For example, position (250,0,125) with southWest at the origin
        /// and an extent of (1000,0,500) gives (0.25, 0.25).
        /// </summary>
        private Vector3 GetPointInMap(Vector3 position)
        {
            Vector3 pos = position - _southWest;
            return new Vector3(pos.x / _rectMap.x, pos.z / _rectMap.z);
        }

        /// <summary>
        /// Radius and DirectionLength are fractions of the map width. DirectionAngle is in degrees,
        /// and Atan limits it to the range -90 to 90, so it gives the slope of the line through the
        /// player and the area centre. For example, with the area at (0,0,0), the player at
        /// (100,0,100) and an extent of (1000,0,500), the angle is 45, the length is about 0.141,
        /// and the midpoint (50,0,50) maps to (0.05, 0.1).
        /// </summary>
        private DeathAreaInfo GetDeathArea()
        {
            Vector3 pos = _deathArea.Position;
            Vector3 player = _player.Position;
            return new DeathAreaInfo()
            {
                Position = GetPointInMap(pos),
                Radius = RatioDeathAreaRadius * _deathArea.Diameter / _rectMap.x,
                DirectionAngle = Mathf.Rad2Deg * Mathf.Atan((player.z - pos.z) / (player.x - pos.x)),
                DirectionLength = (pos - player).magnitude / _rectMap.x,
                DirectionPosition = GetPointInMap((pos + player) * 0.5f),
            };
        }

        /// <summary>
        /// Dead characters are skipped, so their markers keep their last state until the character
        /// is alive again.
        /// </summary>
        private void RefreshCharacter(ICharacter character, MapPointView pointView)
        {
            if (character.Model.IsLive)
            {
                bool isSelfVisible = CheckVisibleInRadar(_player.Model.Position, character.Model.Position, RadiusShot);
                // The assignment sets IsActive, and the body runs only when the character is
                // inside the RadiusShot square.
                if (pointView.IsActive = isSelfVisible)
                {
                    bool isVisible = CheckVisibleInRadar(_player.Model.Position, character.Model.Position, RadiusView);
                    pointView.SetShow(isVisible);
                    Vector2 pos = GetPointInMap(character.Model.Position);

                    // The binder carries a single object, so the marker and its map position
                    // travel together as a pair.
                    KeyValuePair<MapPointView, Vector2> km = new KeyValuePair<MapPointView,Vector2>(pointView, pos);
                    _binder.InvokeEvent(EFullScreenMapLogicUnit.SetPointPosition, km);
                }
            }
        }

        /// <summary>
        /// Tests an axis-aligned square with strict bounds and ignores height, so a diagonal offset
        /// of up to radius × √2 still counts as inside.
        /// </summary>
        private bool CheckVisibleInRadar(Vector3 player, Vector3 check, float radius)
        {
            return player.x + radius > check.x && player.x - radius < check.x &&
                player.z + radius > check.z && player.z - radius < check.z;
        }

        /// <summary>
        /// Detaches the per-character handlers for every character in storage except the player,
        /// then the storage events. Markers stay in `_radarPoints` and are not despawned here.
        /// </summary>
        public void Dispose()
        {
            if (_charactersStorage != null)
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
