/*
 * Inspector-assigned anchor transforms for weapon, camera and parachute placement.
 * AvatarAnimationView searches the two weapon pivots for hand points.
 */
using UnityEngine;

namespace GameCore.Game.Characters.Avatars.Views 
{
	public class AvatarTransformPoints : MonoBehaviour
	{
		public Transform ThirdPersonWeaponRotatePoint;
		public Transform ThirdPersonWeaponPivot;
		public Transform ThirdPersonBackWeaponPoint;
		public Transform ThirdPersonSideWeaponPoint;
		
		public Transform FirstPersonWeaponRotatePoint;
		public Transform FirstPersonWeaponPivot;
		
		public Transform CameraParentTransform;
		public Transform ParachuteParentTransform;

	}
}
