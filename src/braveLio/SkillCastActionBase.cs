/*
 * Base for ways of firing a skill's units. SetParam stores the skill and the unit count, and a
 * subclass's CaseSkill starts a coroutine that calls CastSkillByIndex on unit indices in its own
 * pattern. AddComponent attaches the subclass that matches a cast type and returns it, or null for
 * a null object or an unknown type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace braveLio
{
    public class SkillCastActionBase : MonoBehaviour
    {
        public enum eCastType
        {
            eVolley = 0,    //齐射
            eQueue = 1,     //序列发射
            eRandom = 2,    //随机发射
            eSingle = 3,    //单元体发射，无需循环
        };

        protected const float fTimestep = 0.1f;
        protected eSkillBase skb;
        protected int iUnitCounts;
        //协程 等待
        protected WaitForSeconds waitstep;


        void Awake()
        {
            // Created once and yielded again and again, so every step of a cast shares the same
            // 0.1-second wait.
            waitstep = new WaitForSeconds(fTimestep);
        }

        public virtual void SetParam(eSkillBase skill, int iSkillUnitCount)
        {
            skb = skill;
            iUnitCounts = iSkillUnitCount;
        }

        public virtual void CaseSkill() { }
        protected virtual IEnumerator CaseSkillProc() { yield return null; }

        public static SkillCastActionBase AddComponent(GameObject go, eCastType etype)
        {
            if (go == null) return null;
            switch (etype)
            {
                case eCastType.eVolley:
                    return go.AddComponent<SkillCastActionVolley>();

                case eCastType.eRandom:
                    return go.AddComponent<SkillCastActionRandom>();

                case eCastType.eQueue:
                    return go.AddComponent<SkillCastActionQueue>();
                case eCastType.eSingle:
                    return go.AddComponent<SkillCastActionSingle>();
                default:
                    return null;
            }
        }
    }
}
