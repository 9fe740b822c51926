/*
 * Keeps one pooled "PlayerDecal" view for each character except the local human player, and syncs
 * that set whenever the character storage changes. Every update it places each decal over its
 * character and refreshes health. Visibility flags and draw distance are stored so that decals
 * spawned later start with the same settings. BinderInitialize must run before the storage first
 * changes, since each new decal is announced through the binder. The local character recorded
 * during syncing is the reference point for decal distances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Decals.Enums;
using GameCore.Game.Characters.Decals.Interfaces;
using GameCore.Game.Characters.Decals.Views;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Pool.Interfaces;
using MVC.Interfaces;
using UnityEngine;
using Object = UnityEngine.Object;

namespace GameCore.Game.Characters.Decals
{
	public class DecalController : IDecalController
	{
		private const float DefaultDistanceForDraw = 50f;

		private readonly ICharactersStorage _charactersStorage;
		private readonly IPoolWrapper _poolWrapper;
		/// <summary>
		/// Maps each character to its spawned decal; the keys are exactly the characters that
		/// currently have a decal.
		/// </summary>
		private readonly IDictionary<ICharacter, DecalView> _characterDecals;
		
		private IBinder<EDecalLogicUnit> _binder;
		/// <summary>
		/// Set while syncing and required by CustomUpdate to measure distances whenever decals
		/// exist.
		/// </summary>
		private ICharacter _localCharacter;

		private bool _isVisible;
		private bool _isVisibleHp;
		private bool _isVisibleNickname;
		private float _maxDistanceForDraw;

		public DecalController(ICharactersStorage charactersStorage, IPoolWrapper poolWrapper)
		{
			_charactersStorage = charactersStorage;
			_poolWrapper = poolWrapper;
			_characterDecals = new Dictionary<ICharacter, DecalView>();
			// The matching unsubscribe runs in Dispose, which the view's DestroyByView event
			// triggers.
			_charactersStorage.OnChange += UpdateDecalsList;
			_isVisible = true;
			_isVisibleHp = true;
			_isVisibleNickname = true;
			_maxDistanceForDraw = DefaultDistanceForDraw;
		}

		public void BinderInitialize(IBinder<EDecalLogicUnit> binder)
		{
			_binder = binder;
			_binder.AddListenerObject(EDecalLogicUnit.DestroyByView, o => Dispose());
		}

		private void UpdateDecalsList()
		{
			IEnumerable<ICharacter> characters = _charactersStorage.GetCharacters();
			// Stale decals are despawned before new ones are added.
			RemoveDecals(characters);
			AddNewDecals(characters);
		}

		private void RemoveDecals(IEnumerable<ICharacter> characters)
		{
			IEnumerable<KeyValuePair<ICharacter, DecalView>> characterDecalsForRemove = _characterDecals
				.Where(d => !characters.Contains(d.Key));

			// ToList materializes the query first, because removing from the dictionary during a
			// live enumeration would invalidate it.
			foreach (KeyValuePair<ICharacter, DecalView> characterDecal in characterDecalsForRemove.ToList())
			{
				_poolWrapper.Despawn(characterDecal.Value.gameObject);
				_characterDecals.Remove(characterDecal.Key);
			}
		}

		private void AddNewDecals(IEnumerable<ICharacter> characters)
		{
			foreach (ICharacter character in characters)
			{
				if (_characterDecals.ContainsKey(character))
				{
					continue;
				}

				// Only the local non-bot character is skipped and remembered, so local bots still
				// get decals.
				if (character.IsLocal && !character.IsBot)
				{
					_localCharacter = character;
					continue;
				}

				GameObject spawnObject = _poolWrapper.Spawn("PlayerDecal", Vector3.zero, Quaternion.identity);
				DecalView spawnDecal = spawnObject.GetComponent<DecalView>();
				spawnDecal.SetNickname(character.Model.Nickname);
				spawnDecal.SetVisibleHp(_isVisibleHp);
				spawnDecal.SetVisibleNickname(_isVisibleNickname);
				spawnDecal.SetMaxDistanceForDraw(_maxDistanceForDraw);
				_characterDecals.Add(character, spawnDecal);
				// Sends the spawned object to the view, which parents it under its decal
				// container.
				_binder.InvokeEvent(EDecalLogicUnit.AddNewDecal, spawnObject.gameObject);
			}
		}

		public void SetVisible(bool isVisible)
		{
			_isVisible = isVisible;

			foreach (DecalView decal in _characterDecals.Values)
			{
				// Turning visible back on activates every decal, including those of dead
				// characters; the next CustomUpdate hides those again.
				decal.gameObject.SetActive(_isVisible);
			}
		}

		public void SetVisibleNickname(bool isVisible)
		{
			_isVisibleNickname = isVisible;

			foreach (DecalView decal in _characterDecals.Values)
			{
				decal.SetVisibleNickname(isVisible);
			}
		}

		public void SetVisibleHp(bool isVisible)
		{
			_isVisibleHp = isVisible;

			foreach (DecalView decal in _characterDecals.Values)
			{
				decal.SetVisibleHp(isVisible);
			}
		}

		public void SetMaxDistanceForDraw(float distance)
		{
			_maxDistanceForDraw = distance;

			foreach (DecalView decal in _characterDecals.Values)
			{
				decal.SetMaxDistanceForDraw(_maxDistanceForDraw);
			}
		}

		public void CustomUpdate(float deltaTime)
		{
			// While hidden, neither health nor position is updated.
			if (!_isVisible)
			{
				return;
			}

			foreach (KeyValuePair<ICharacter, DecalView> characterDecal in _characterDecals)
			{
				ICharacter character = characterDecal.Key;
				DecalView decal = characterDecal.Value;

				// Dead or invisible characters have their decal deactivated. For the rest,
				// DecalView.UpdatePosition decides whether the decal is shown.
				if (character.Model.IsLive &&
				    character.Model.IsVisible)
				{
					float distance = Vector3.Distance(_localCharacter.Model.Position, character.Model.Position);
					decal.UpdateHp(character.Model.Hp, character.Model.MaxHp);
					decal.UpdatePosition(character.Model.ViewPosition, distance);
				}
				else
				{
					decal.gameObject.SetActive(false);
				}
			}
		}

		public void Dispose()
		{
			_charactersStorage.OnChange -= UpdateDecalsList;
		}
	}
}
