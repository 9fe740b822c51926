/*
 * Carries one frame of death-area data from the controller's GetDeathArea to the view's
 * SetDeathArea. Position and DirectionPosition are map coordinates from 0 to 1, Radius and
 * DirectionLength are fractions of the map width, and DirectionAngle is in degrees.
 */
using UnityEngine;

namespace GameCore.Game.Map.FullScreen.Data
{
    public class DeathAreaInfo
    {
        public Vector2 Position { get; set; }
        public float Radius { get; set; }
        public float DirectionAngle { get; set; }
        public float DirectionLength { get; set; }
        public Vector2 DirectionPosition { get; set; }

        /// <summary>
        /// Leaves DirectionPosition at its default of zero.
        /// </summary>
        public DeathAreaInfo(Vector2 position, float radius, float directionAngle, float directionLength)
        {
            Position = position;
            Radius = radius;
            DirectionAngle = directionAngle;
            DirectionLength = directionLength;
        }

        public DeathAreaInfo()
        {

        }

        public override string ToString()
        {
            // The text leaves out DirectionPosition.
            return $"Position {Position}; Radius {Radius}; Angle {DirectionAngle}; Length {DirectionLength}";
        }
    }
}
