/*
 * Fires all units from 0 to iUnitCounts−1 in a single frame with no wait, after checking that a
 * skill is set and the count is positive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
namespace braveLio
{
    public class SkillCastActionVolley : SkillCastActionBase
    {

        void Start()
        {

        }

        public override void CaseSkill()
        {
            if (skb == null || iUnitCounts <= 0) return;
            StartCoroutine(CaseSkillProc());
        }

        protected override IEnumerator CaseSkillProc()
        {
            int i = 0;
            while (i < iUnitCounts)
            {
                skb.CastSkillByIndex(i);
                i++;
            }


            yield return null;
        }



    }
}
