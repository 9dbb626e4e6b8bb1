/*
 * Base for generators that fill lsEditorPathData with several paths, each a list of Vector3
 * points, from the dataOri template. Subclasses override GeneratePathPoints; callers set
 * ColloectionCount before generating, then read paths or single points by index.
 */
using UnityEngine;
using System.Collections.Generic;

namespace braveLio
{
    public class GeneratePathBase : MonoBehaviour
    {
        public EditorPathData dataOri;
        protected int collectionCounts;
        protected List<List<Vector3>> lsEditorPathData = new List<List<Vector3>>();
        public int ColloectionCount
        {
            get { return collectionCounts; }
            set { collectionCounts = value; }
        }

        /// <summary>
        /// Returns -1 for an index past the end; a negative index reaches the list indexer and
        /// throws.
        /// </summary>
        public int ElementCount(int iIndex)
        {
            if (lsEditorPathData == null || iIndex >= lsEditorPathData.Count)
                return -1;
            return lsEditorPathData[iIndex].Count;
        }

        public virtual void GeneratePathPoints() { }

        public List<Vector3> GetPathAt(int iIndex)
        {
            return lsEditorPathData[iIndex];
        }

        public Vector3 GetPathAt(int iunitindex, int iposindex)
        {
            return lsEditorPathData[iunitindex][iposindex];
        }
    }
}
