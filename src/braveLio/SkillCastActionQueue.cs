/*
 * Fires units 0 to iUnitCounts−1 in order, each after a 0.1-second wait, the first included; five
 * units take about half a second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace braveLio
{
    public class SkillCastActionQueue : SkillCastActionBase
    {
        public override void CaseSkill()
        {
            StartCoroutine(CaseSkillProc());
        }

        protected override IEnumerator CaseSkillProc()
        {
            int i = 0;
            while (i < iUnitCounts)
            {

                yield return waitstep;//暂停不需要一直等待，否则总会延迟。
                skb.CastSkillByIndex(i);
                i++;
            }

            yield return null;
        }
    }
}
