/*
 * Holds the transforms where the left and right hands attach to a weapon, plus a right-hand weight
 * offset, and marks both points in the editor.
 */
using UnityEngine;

namespace GameCore.Game.Characters.Weapons.Components
{
    public class WeaponHandPoints : MonoBehaviour
    {
        public Transform LeftHandPoint;
        public Transform RightHandPoint;
        public float WeightRightOffset = 0.06f;

        /// <summary>
        /// Draws red spheres of radius 0.03 at each assigned point; unassigned points are skipped.
        /// </summary>
        private void OnDrawGizmos()
        {
            Gizmos.color = Color.red;
            
            if (LeftHandPoint != null)
            {
                Gizmos.DrawSphere(LeftHandPoint.position, 0.03f);
            }

            if (RightHandPoint != null)
            {
                Gizmos.DrawSphere(RightHandPoint.position, 0.03f);
            }
        }
    }
}
