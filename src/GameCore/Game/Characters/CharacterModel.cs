/*
 * Holds one character's health, movement, pose and visibility, and turns damage into hit and death
 * events that carry the killer and an assist list. Setters store values directly; SetPosition is
 * the only one that raises an event, and only when the value really changes. TakeDamage is the
 * path that lowers Hp and builds the assist list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Characters.Avatars.Enums;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Characters.Weapons.Enums;
using UnityEngine;

namespace GameCore.Game.Characters {
  public class CharacterModel : ICharacterModel {
    /// <summary>
    /// Ids of distinct attackers that hit without killing, in order of first hit. The list is
    /// emptied after each death.
    /// </summary>
    private readonly IList<int> _assists;
    
    public CharacterModel(string nickname, int maxHp) {
      Nickname = nickname;
      // Hp starts at zero, so IsLive is false and TakeDamage is ignored until SetHp gives a
      // positive value.
      Hp = 0;
      
      MaxHp = maxHp;
      _assists = new List<int>();
    }

    public event OnDieDelegate OnDie;
    public event OnHitDelegate OnTakeDamage;
    public event Action<Vector3> OnChangePosition;

    public string Nickname { get; }
    public int Hp { get; private set; }
    public int MaxHp { get; private set; }

    public Vector2 MoveDirection { get; private set; }
    public float MoveSpeed { get; private set; } = 5f;
    public float MoveSpeedFactor { get; private set; } = 1f;
    
    public Vector3 Position { get; private set; }
    public Vector3 ViewPosition { get; private set; }
    public Vector3 Rotation { get; private set; }
    public Vector3 LookPoint { get; private set; }

    public Vector3 Velocity { get; private set; }
    public bool IsVisible { get; private set; }

    public bool IsLive => Hp > 0;

    public void SetHp(int hp) {
      if (hp < 0) {
        throw new ArgumentException($"Error. New Hp value is negative: {hp}");
      }

      Hp = hp;
    }

    public void SetMaxHp(int hp) {
      if (hp < 0) {
        throw new ArgumentException($"Error. New MaxHp value is negative: {hp}");
      }

      MaxHp = hp;
    }
    
    public void SetMoveDirection(Vector2 direction) {
      MoveDirection = direction;
    }

    public void SetPosition(Vector3 position, bool invokeOnChange = true) {
      if (Position != position) {
        Position = position;
        if (invokeOnChange) {
          OnChangePosition?.Invoke(position);
        }
      }
    }

    public void SetViewPosition(Vector3 position) {
      ViewPosition = position;
    }

    public void SetVelocity(Vector3 velocity) {
      Velocity = velocity;
    }

    public void SetVisible(bool visible) {
      IsVisible = visible;
    }
    
    public void SetLookPoint(Vector3 lookdirection) {
      LookPoint = lookdirection;
    }

    public void SetRotation(Vector3 rotation) {
      Rotation = rotation;
    }

    public void SetMoveSpeed(float moveSpeed) {
      MoveSpeed = moveSpeed;
    }
    
    public void SetMoveSpeedFactor(float factor) {
      MoveSpeedFactor = factor;
    }

    public void TakeDamage(int damage, EHitType hitType, EWeaponType weaponType, string weaponName, int damageOwnerId) {
      // A model already at zero Hp ignores further damage, so it cannot die twice. This check runs
      // before the negative-damage check.
      if (Hp == 0) {
        return;
      }

      if (damage < 0) {
        throw new ArgumentException($"Error. Damage value is negative: {damage}");
      }

      Hp -= damage;
      // Raised before the clamp below, so a handler that reads Hp here can see a negative value.
      OnTakeDamage?.Invoke(hitType, weaponType, damageOwnerId, damage);

      if (Hp <= 0) {
        Hp = 0;
        // The killer is taken out of the assists so it is not credited twice. Example with a 100
        // Hp model: A hits for 40 (60 left), B hits for 30 (30 left), A hits for 40 (-10, clamped
        // to 0). OnDie then gets killer A and assists [B].
        if (_assists.Contains(damageOwnerId)) {
          _assists.Remove(damageOwnerId);
        }
        OnDie?.Invoke(hitType, weaponType, damageOwnerId, weaponName, _assists.ToArray());
        // Safe to clear after the event, because ToArray gave subscribers a separate array.
        _assists.Clear();
      } else {
        if (_assists.Contains(damageOwnerId)) {
          return;
        }
        // A hit of zero damage still adds the attacker as an assist.
        _assists.Add(damageOwnerId);
      }
    }

    public void RaiseDieEvent(EHitType hitType, EWeaponType weaponType, int damageOwnerId, string weaponName, int[] assists) {
      // Raises the death event without changing Hp or the assist list.
      OnDie?.Invoke(hitType, weaponType, damageOwnerId, weaponName, assists);
    }

    public void Dispose() {
      OnChangePosition = null;
      OnDie = null;
    }
  }
}
