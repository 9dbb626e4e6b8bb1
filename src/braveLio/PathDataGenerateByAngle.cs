/*
 * Produces ColloectionCount paths by turning the template's element root to evenly spaced angles
 * about its configured axis and sampling the point positions after each turn. Each point is stored
 * relative to transRootRef, so a path is a set of offsets. Generation changes the template's
 * localRotation and leaves it at the last angle.
 */
using UnityEngine;
using System.Collections.Generic;

namespace braveLio
{
    public class PathDataGenerateByAngle : GeneratePathBase
    {
        public float fAngleStart;
        public float fAngleEnd;

        

        void Start()
        {
            if (dataOri == null)
            {
                Debug.Log("PathDataGenerateByAngle dataOri is null ,cant generate path data!");
                return;
            }
        }

        public override void GeneratePathPoints()
        {
            lsEditorPathData.Clear();

            Vector3 vtrote = Vector3.zero;
            float fdegreestep = fAngleEnd - fAngleStart;
            // Example: fAngleStart 0, fAngleEnd 90 and four collections give a band of 30, so the
            // root is turned to 0, 30, 60 and 90 degrees.
            float fangelband = collectionCounts > 1 ? fdegreestep / (collectionCounts - 1) : 0.0f;
            float fcurdegree = 0.0f;
            for (int i = 0; i < collectionCounts; i++)
            {
                fcurdegree = fAngleStart + fangelband*i;
                ChangeRootParam(i, fcurdegree);
                lsEditorPathData.Add(GetCurrentPos());
            }
        }

        void ChangeRootParam(int iIndex,float frotate)
        {
            Vector3 rot = Vector3.zero;
            if (dataOri.m_rotateAxis == EditorPathData.rotateAxis.X_Axis)
            {
                rot.x = frotate;
            }
            else if (dataOri.m_rotateAxis == EditorPathData.rotateAxis.Y_Axis)
            {
                rot.y = frotate;
            }
            else if (dataOri.m_rotateAxis == EditorPathData.rotateAxis.Z_Axis)
            {
                rot.z = frotate;
            }

            // Replaces the whole local rotation, so only the chosen axis is non-zero.
            dataOri.transElementRoot.localRotation = Quaternion.Euler(rot);
        }

        List<Vector3> GetCurrentPos()
        {
            List<Vector3> lspos = new List<Vector3>();
            for (int i = 0, iCount = dataOri.vtPositions.Count; i < iCount; i++)
            {
                lspos.Add(dataOri.vtPositions[i].position - dataOri.transRootRef.position);
                if (i > 0)
                {

                    // Lines are drawn at the relative offsets, not at the template's world points,
                    // and last 100 seconds.
                    Debug.DrawLine(lspos[i - 1], lspos[i], Color.green, duration: 100);
                }
            }
            return lspos;
        }
        
    }
}
