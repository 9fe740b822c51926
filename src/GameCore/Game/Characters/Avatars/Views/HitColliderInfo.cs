/*
 * A serializable pairing of a collider and its EHitType with a DamageModidier that defaults to 1.
 */
using GameCore.Game.Characters.Avatars.Enums;
using UnityEngine;

namespace GameCore.Game.Characters.Avatars.Views
{
	[System.Serializable]
	public class HitColliderInfo
	{
		public Collider Collider;
		public EHitType HitType;
		public float DamageModidier = 1;
	}
}
