/*
 * Fires every unit exactly once in shuffled order, one unit per 0.1-second step. SetParam builds
 * one randomstru per unit and a pool of unused indices. Each cast refills the pool, and each draw
 * removes a random entry, so no index repeats within a cast.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace braveLio
{
    public class SkillCastActionRandom : SkillCastActionBase
    {
        /// <summary>
        /// Pairs a unit index with a used flag; ResetContent clears the flag at the start of each
        /// cast.
        /// </summary>
        class randomstru
        {
            public bool bset;
            public int iIndex;
            public randomstru(int iInd)
            {
                bset = false;
                iIndex = iInd;

            }
            public void Use()
            {
                bset = true;
            }
            public bool GetUsed()
            {
                return bset;
            }

            public void Reset()
            {
                bset = false;
            }
        }
        List<randomstru> lsrandom = new List<randomstru>();
        List<int> lsUnusedIndex = new List<int>();
        public override void SetParam(eSkillBase skill, int iSkillUnitCount)
        {
            lsrandom.Clear();
            lsUnusedIndex.Clear();
            base.SetParam(skill, iSkillUnitCount);
            for (int i = 0; i < iSkillUnitCount; i++)
            {
                randomstru rd = new randomstru(i);
                lsrandom.Add(rd);
                lsUnusedIndex.Add(i);
            }
        }

        void ResetContent()
        {
            lsUnusedIndex.Clear();
            for (int i = 0; i < iUnitCounts; i++)
            {
                lsrandom[i].Reset();
                lsUnusedIndex.Add(i);
            }
        }

        public override void CaseSkill()
        {
            StartCoroutine(CaseSkillProc());
        }

        protected override IEnumerator CaseSkillProc()
        {
            ResetContent();

            int i = 0;

            while (i < iUnitCounts)
            {
                yield return waitstep;//暂停不需要一直等待，否则总会延迟。
                skb.CastSkillByIndex(GetRandomIndex());

                i++;
            }

            yield return null;
        }

        int GetRandomIndex()
        {
            int iCounts = lsUnusedIndex.Count;
            // The integer overload of Random.Range excludes its upper bound, so iseed is always a
            // valid pool position. Example: pool [0,2,3] with iseed 1 returns 2 and leaves [0,3].
            int iseed = Random.Range(0, iCounts);
            int iindex = lsrandom[lsUnusedIndex[iseed]].iIndex;

            lsUnusedIndex.RemoveAt(iseed);
            return iindex;
        }
    }
}
