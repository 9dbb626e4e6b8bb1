/*
 * Fires only the last unit, index iUnitCounts−1, once and immediately; nothing happens when no
 * skill is set or there are no units.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace braveLio
{
    public class SkillCastActionSingle : SkillCastActionBase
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

            skb.CastSkillByIndex(iUnitCounts - 1);
            yield return null;
        }
    }

}
