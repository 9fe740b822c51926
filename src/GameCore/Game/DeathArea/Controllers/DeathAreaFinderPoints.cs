/*
 * From a fixed set of candidate centres around a point, picks the one with the fewest character
 * points inside a radius. The constructor lays out the candidates: the point itself plus 3 rings
 * of 6 points at evenly spaced distances out to maxShift. Callers then add character points and
 * call GetMinPoints.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameCore.Game.DeathArea.Controllers {
    public class DeathAreaFinderPoints {
        private const int CountSectors = 6;
        private const int CountIterations = 3;

        private float _radiusArea;
        private float _maxShift;

        private List<Vector2> _checkPoints;
        private List<Vector2> _characterPoints;

        public DeathAreaFinderPoints(Vector2 aroundPosition, float radiusArea, float maxShift,
            int capacityCharacters = 15) {
            _radiusArea = radiusArea;
            _maxShift = maxShift;
            // The angle step is 60 degrees, and there are 1 + 6*3 = 19 candidates. For example, a
            // maxShift of 40 puts the rings at about 13.3, 26.7 and 40.
            float angleStep = 2 * Mathf.PI / CountSectors;
            _checkPoints = new List<Vector2>(1 + CountSectors * CountIterations);
            _checkPoints.Add(aroundPosition);
            float shiftStep = maxShift / CountIterations;

            for (int i = 0; i < CountIterations; i++) {
                float shift = shiftStep * (i + 1);
                for (int j = 0; j < CountSectors; j++) {
                    float angle = angleStep * j;
                    Vector2 vectorShift = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * shift;
                    _checkPoints.Add(aroundPosition + vectorShift);
                }
            }

            _characterPoints = new List<Vector2>(capacityCharacters);
        }

        /// <summary>
        /// AddPointXY keeps the x and y of the point and drops z. AddPointXZ stores the world z as
        /// the Vector2 y. Points from the two methods live in different planes.
        /// </summary>
        public void AddPointXY(Vector3 point) {
            _characterPoints.Add(point);
        }

        public void AddPointXZ(Vector3 point) {
            _characterPoints.Add(new Vector2(point.x, point.z));
        }

        /// <summary>
        /// Distances are compared squared and strictly. A candidate stops counting once it exceeds
        /// the current best, because it can no longer win. Ties keep the earlier candidate, so the
        /// centre at index 0 wins ties, and with no character points the centre is returned.
        /// </summary>
        public Vector3 GetMinPoints() {
            int minCountPoints = int.MaxValue;
            int npMinCheck = 0;
            for (int cp = 0; cp < _checkPoints.Count; cp++) {
                int countPointsAround = 0;
                for (int chp = 0; chp < _characterPoints.Count; chp++) {
                    float dx = _characterPoints[chp].x - _checkPoints[cp].x;
                    float dy = _characterPoints[chp].y - _checkPoints[cp].y;
                    if (dx * dx + dy * dy < _radiusArea * _radiusArea) {
                        countPointsAround += 1;
                        if (countPointsAround > minCountPoints) {
                            break;
                        }
                    }
                }

                if (countPointsAround < minCountPoints) {
                    minCountPoints = countPointsAround;
                    npMinCheck = cp;
                }
            }

            return _checkPoints[npMinCheck];
        }
    }
}
