/*
 * Template for a path: point transforms under an element root that a generator turns about the
 * chosen axis, plus a reference root the points are measured from. GetMagnitude gives the straight
 * distance from the first point to the last, or 0 with fewer than two points.
 */
using UnityEngine;
using System.Collections.Generic;

namespace braveLio
{
    public class EditorPathData : MonoBehaviour
    {
        public enum rotateAxis
        {
            Z_Axis = 0,
            Y_Axis = 1,
            X_Axis = 2,
        }
        public rotateAxis m_rotateAxis = rotateAxis.Z_Axis;

        public Transform transRootRef;

        public Transform transElementRoot;

        public List<Transform> vtPositions = new List<Transform>();


        public float GetMagnitude()
        {
            if (vtPositions.Count <= 1) return 0;
            return (vtPositions[vtPositions.Count - 1].position - vtPositions[0].position).magnitude;


        }
         
    }
}
