/*
 * Runs step-based tutorial groups. There is a main line of groups played in list order, plus
 * trigger groups that unlock through an active key; each group is a list of steps tied to
 * canvases. On init this canvas hands its panel, text box, mask, effects, sort order and itself as
 * coroutine host to static fields of the item, step and control classes. When a canvas shows, the
 * current main group starts its step if that step's canvas matches. Once the main line is saved
 * complete, active trigger groups play instead. Each finished step calls back into its group,
 * which advances, saves completion, or rechecks the current screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using SmartLocalization;
using UnityEngine.UI;

namespace GameDefine
{
    public class twUICanvasTutorialGroups : twUICanvasBase
    {
        [Header("界面元素")]
        public GameObject _rootpanel;
        public TutoInstruction _Info;
        public Image _imgMask;

        [Header("效果列表")]
        public List<twUITutorialGroupItem_ProcEffect_Base> lsEffects;

        [Header("主线教程")]
        public List<twUITutorialGroupItem> lsMainGroupItems;

        [Header("触发型教程")]
        public List<twUITutorialGroupItem> lsTriggerGroupItems;

        /// <summary>
        /// The first main group not yet saved complete, or null once all are done.
        /// </summary>
        private twUITutorialGroupItem _currentMainGroup;

        private WaitForSeconds delaywait;

        //已激活的触发型教程
        private List<twUITutorialGroupItem> lsActiveTriggerTutorials = new List<twUITutorialGroupItem>();

        /// <summary>
        /// Set on init. Until then NotifyTriggerTutorialsActive does nothing and does not even save
        /// the key.
        /// </summary>
        private static twUICanvasTutorialGroups _SelfInstance = null;

        public static bool GetTutorialGroupKeyCompleted(TutorialGroupTriggerKey key)
        {
            return twGameProgress.GetTutorialGroupKeyComplete(key);
        }

        /// <summary>
        /// Completing the main line saves four related keys as well and ignores bvalue; any other
        /// key is saved with bvalue as given. Example: (iMainGroupTutorialCompleted, false) still
        /// stores true for all five keys.
        /// </summary>
        public static void SetTutorialGroupKeyCompleted(TutorialGroupTriggerKey key, bool bvalue)
        {
            if (key == TutorialGroupTriggerKey.iMainGroupTutorialCompleted)
            {
                //主线完成时相关key一并完成
                twGameProgress.SetTutorialGroupKeyComplete(TutorialGroupTriggerKey.iFirstTaskDoubleReward, true);
                twGameProgress.SetTutorialGroupKeyComplete(TutorialGroupTriggerKey.iFirstTaskRefresh, true);
                twGameProgress.SetTutorialGroupKeyComplete(TutorialGroupTriggerKey.iTutorialLevelCompleted, true);
                twGameProgress.SetTutorialGroupKeyComplete(TutorialGroupTriggerKey.iMainTutoRewardCompleted, true);
                twGameProgress.SetTutorialGroupKeyComplete(TutorialGroupTriggerKey.iMainGroupTutorialCompleted, true);
            }
            else
            {
                twGameProgress.SetTutorialGroupKeyComplete(key, bvalue);
                Debug.Log("SetTutorialGroupKeyComplete >>" + key.ToString() + " >>Completed is " + bvalue);
            }
        }

        /// <summary>
        /// The active key is saved after the groups are added. On a later launch InitTriggerGroup
        /// finds it set and re-activates the unfinished groups.
        /// </summary>
        public static void NotifyTriggerTutorialsActive(TutorialGroupTriggerActiveKey key)
        {
            if (_SelfInstance != null)
            {
                _SelfInstance.OnNotifyTriggerTutorialsActive(key);
                twGameProgress.SetTutorialTriggerGroupActiveKeySettted(key, true);
            }
        }

        public static bool GetTriggerGroupActiveKeySetted(TutorialGroupTriggerActiveKey key)
        {
            return twGameProgress.GetTutorialTriggerGroupActiveKeySettted(key);
        }

        /// <summary>
        /// Hides the shared root panel that each step shows again in PrepareForTutoRun.
        /// </summary>
        public void HideAllControlls()
        {
            _rootpanel.SetActive(false);
        }

        protected override void OnInitComplete()
        {
            base.OnInitComplete();

            _SelfInstance = this;

            delaywait = new WaitForSeconds(0.4f);

            // Static wiring read by every step without null checks, so it must be in place before
            // any group starts.
            twUITutorialGroupItem_Proc._Info = _Info;
            twUITutorialGroupItem_Proc._imgMask = _imgMask;
            // Keeps the inspector mask colour, so steps without bSetMaskColor can restore it after
            // an earlier step tinted the mask.
            twUITutorialGroupItem_Proc._imgMaskOriginColor = _imgMask.color;
            twUITutorialGroupItem_Proc._corutineContainer = this;

            twUITutorialGroupItem.rootPanel = _rootpanel;

            // One above this canvas's sortingOrder, for control handlers to use when lifting a
            // target.
            twUITutorialGroupItem_ProcControls_Base.SortLayer = GetComponent<Canvas>().sortingOrder + 1;
            twUITutorialGroupItem_ProcControls_Base._conrutineContainer = this;

            // Routes string commands; only ResetProgress is handled, and it rewinds the current
            // main group to its first step.
            OnCommonStringCallBack = OnCmdStringCallBack;

            // Effects start hidden, and steps look them up by type through the static list set
            // just below.
            lsEffects.ForEach(eb =>
            {
                eb.gameObject.SetActive(false);
            });

            twUITutorialGroupItem_Proc.lsEffect = lsEffects;

            // Both init passes read saved progress, so they run after the static wiring the steps
            // depend on.
            InitMainGroup();
            InitTriggerGroup();
        }

        void OnEnable()
        {
            _gEvent.OnToutorialCanvasShowChanged += OnToutorialCanvasShowChanged;
        }

        void OnDisable()
        {
            _gEvent.OnToutorialCanvasShowChanged -= OnToutorialCanvasShowChanged;
        }

        void OnCmdStringCallBack(string key, string param)
        {
            if (key.Equals("ResetProgress"))
            {
                UpdateCurrentMainGroup(true);
            }
        }

        /// <summary>
        /// Rewinds every unfinished main group to its first step and selects the lowest-index one.
        /// Example: flags [done, open, open] reset groups 1 and 2 and make group 1 current. With
        /// none open, the main line and its related keys are saved complete.
        /// </summary>
        void InitMainGroup()
        {
            _currentMainGroup = null;

            bool ballcompleted = true;
            int ifirstindex = -1;

            int icount = lsMainGroupItems.Count;
            for (int i = 0; i < icount; i++)
            {
                var g = lsMainGroupItems[i];

                if (!g.bCompleted)
                {
                    g.ResetTutorialProcProgress();
                    ballcompleted = false;

                    if (ifirstindex == -1)
                        ifirstindex = i;
                }
            }

            if (ballcompleted)
                SetTutorialGroupKeyCompleted(TutorialGroupTriggerKey.iMainGroupTutorialCompleted, true);
            else
                _currentMainGroup = lsMainGroupItems[ifirstindex];
        }

        /// <summary>
        /// Rebuilds the active trigger list from saved state. A group joins only if it is
        /// unfinished, has a non-iNULL active key, and that key was saved as set.
        /// </summary>
        void InitTriggerGroup()
        {
            lsActiveTriggerTutorials.Clear();

            int icount = lsTriggerGroupItems.Count;
            for (int i = 0; i < icount; i++)
            {
                var g = lsTriggerGroupItems[i];

                if (!g.bCompleted && g.triggerGroupActiveKey != TutorialGroupTriggerActiveKey.iNULL && GetTriggerGroupActiveKeySetted(g.triggerGroupActiveKey))
                {
                    g.ResetTutorialProcProgress();
                    lsActiveTriggerTutorials.Add(g);
                }
            }
        }

        /// <summary>
        /// Picks the first unfinished main group, and bReset rewinds it to step 0. Canvas shows
        /// pass false, so a group keeps its step index across screens. When no group is unfinished,
        /// the main line is saved complete.
        /// </summary>
        void UpdateCurrentMainGroup(bool bReset = true)
        {
            _currentMainGroup = null;

            int icount = lsMainGroupItems.Count;
            for (int i = 0; i < icount; i++)
            {
                var g = lsMainGroupItems[i];

                if (!g.bCompleted)
                {
                    _currentMainGroup = g;

                    if (bReset)
                        _currentMainGroup.ResetTutorialProcProgress();

                    break;
                }
            }

            if (_currentMainGroup == null)
                SetTutorialGroupKeyCompleted(TutorialGroupTriggerKey.iMainGroupTutorialCompleted, true);
        }

        /// <summary>
        /// Only shows are handled. During the main line, the current step starts only when its own
        /// canvas is the one just shown, so it waits until the player opens that screen.
        /// </summary>
        void OnToutorialCanvasShowChanged(twUICanvasBase canvas, bool bactive)
        {
            if (!bactive)
                return;

            if (!GetTutorialGroupKeyCompleted(TutorialGroupTriggerKey.iMainGroupTutorialCompleted))
            {
                UpdateCurrentMainGroup(false);

                if (_currentMainGroup != null && _currentMainGroup._attachedCanvasTag == canvas.CanvasTag)
                {
                    _currentMainGroup.StartTutorialProc();
                }
            }
            else
            {
                StartActiveTriggerTutorial(canvas);
            }
        }

        /// <summary>
        /// Same as the show handler, but it also starts a current step attached to
        /// MainMenuStaticHud whatever canvas is passed.
        /// </summary>
        public void ForceToutorialCanvasShowChanged(twUICanvasBase canvas)
        {
            if (!GetTutorialGroupKeyCompleted(TutorialGroupTriggerKey.iMainGroupTutorialCompleted))
            {
                UpdateCurrentMainGroup(false);

                if (_currentMainGroup != null && _currentMainGroup._attachedCanvasTag == canvas.CanvasTag)
                {
                    _currentMainGroup.StartTutorialProc();
                }
                else if (_currentMainGroup != null && _currentMainGroup._attachedCanvasTag == twUICanvasTag.MainMenuStaticHud)
                {
                    _currentMainGroup.StartTutorialProc();
                }
            }
            else
            {
                StartActiveTriggerTutorial(canvas);
            }
        }

        /// <summary>
        /// Starts only the first unfinished group for this canvas; others for the same canvas wait
        /// for a later show or recheck.
        /// </summary>
        void StartActiveTriggerTutorial(twUICanvasBase canvas)
        {
            int icount = lsActiveTriggerTutorials.Count;
            for (int i = 0; i < icount; i++)
            {
                var g = lsActiveTriggerTutorials[i];

                if (g._attachedCanvasTag == canvas.CanvasTag && !g.bCompleted)
                {
                    g.StartTutorialProc();
                    break;
                }
            }
        }

        /// <summary>
        /// Rechecks against twUIManager's current canvas. Called when a group ends, when a step
        /// moves to another canvas, and when trigger groups activate.
        /// </summary>
        public void ForceCheckCanvasActived()
        {
            twUICanvasBase tcanvas = Singleton<twUIManager>.Instance.CurrentCanvas;

            if (tcanvas != null)
                ForceToutorialCanvasShowChanged(tcanvas);
        }

        /// <summary>
        /// True if any active group already uses the key, which is used to avoid adding a key
        /// twice.
        /// </summary>
        bool CheckActiveTriggerAvalid(TutorialGroupTriggerActiveKey key)
        {
            int icount = lsActiveTriggerTutorials.Count;
            for (int i = 0; i < icount; i++)
            {
                if (lsActiveTriggerTutorials[i].triggerGroupActiveKey == key)
                    return true;
            }

            return false;
        }

        void OnNotifyTriggerTutorialsActive(TutorialGroupTriggerActiveKey key)
        {
            int icount = lsTriggerGroupItems.Count;
            for (int i = 0; i < icount; i++)
            {
                var g = lsTriggerGroupItems[i];

                // Once one group with this key is in the active list, the guard rejects the rest.
                // So each call adds at most the first unfinished group per key.
                if (!g.bCompleted && g.triggerGroupActiveKey == key && !CheckActiveTriggerAvalid(key))
                {
                    lsActiveTriggerTutorials.Add(g);
                }
            }

            // Every active group, not only the new ones, is rewound to step 0 before the recheck,
            // so a trigger group partway through restarts.
            if (lsActiveTriggerTutorials.Count > 0)
            {
                lsActiveTriggerTutorials.ForEach(ti =>
                {
                    ti.ResetTutorialProcProgress();
                });

                ForceCheckCanvasActived();
            }
        }
    }

    [System.Serializable]
    public class twUITutorialGroupItem
    {
        public string refname;
        /// <summary>
        /// Shared panel set by the canvas at init; each step shows it and hides it when the step
        /// finishes.
        /// </summary>
        public static GameObject rootPanel;

        public TutorialGroupTriggerKey TriggerKey;
        /// <summary>
        /// The enum name is used as the save key behind bCompleted.
        /// </summary>
        public TutorialGroupTag sSaveTag;//是否处理完成 状态存储key

        [Header("教程实现项目列表")]
        public List<twUITutorialGroupItem_Proc> lsProc;

        public TutorialGroupTriggerActiveKey triggerGroupActiveKey; //触发型教程是否处于激活可显示状态 key

        /// <summary>
        /// Scratch value written only by _nextAttachedCanvasTag.
        /// </summary>
        private int iNextIndex;

        private twUITutorialGroupItem_Proc _curActiveProc;
        private int iProcIndex;

        /// <summary>
        /// Canvas of the step in progress, or NULL when the group has no current step. A group with
        /// no steps therefore never matches a shown canvas.
        /// </summary>
        public twUICanvasTag _attachedCanvasTag
        {
            get
            {
                if (_curActiveProc != null)
                    return _curActiveProc.AttachCanvasTag;

                return twUICanvasTag.NULL;
            }
        }

        /// <summary>
        /// Looks at the step after the current one and returns NULL at the last step.
        /// </summary>
        public twUICanvasTag _nextAttachedCanvasTag
        {
            get
            {
                iNextIndex = iProcIndex + 1;

                if (iNextIndex >= lsProc.Count)
                {
                    return twUICanvasTag.NULL;
                }

                return lsProc[iNextIndex].AttachCanvasTag;
            }
        }

        /// <summary>
        /// Reads and writes a saved bool under sSaveTag's name, defaulting to false; setting it
        /// also logs the change.
        /// </summary>
        public bool bCompleted
        {
            get
            {
                if (!string.IsNullOrEmpty(sSaveTag.ToString()))
                    return twGameProgress.GetBool(sSaveTag.ToString(), false);

                return false;
            }

            set
            {
                if (!string.IsNullOrEmpty(sSaveTag.ToString()))
                {
                    twGameProgress.SetBool(sSaveTag.ToString(), value);
                    Debug.Log("Tutorial >>"+ sSaveTag.ToString() + " >>Completed is " + value );
                }

            }

        }

        public int iCount
        {
            get
            {
                return lsProc.Count;
            }
        }

        /// <summary>
        /// Needs ResetTutorialProcProgress to have run on a non-empty lsProc, since it calls
        /// straight into _curActiveProc.
        /// </summary>
        public void StartTutorialProc()
        {
            _curActiveProc.TutorialProcStep(OnStepCompleted);
        }

        /// <summary>
        /// Example with three steps on canvas A: steps 1 and 2 start directly from here. After step
        /// 2 the index becomes 3, the group is saved complete (with its TriggerKey if set), and the
        /// canvas rechecks so the next group can start.
        /// </summary>
        void OnStepCompleted()
        {
            bool bneedSwitchCanvas = false;

            iProcIndex++;

            if (iProcIndex >= lsProc.Count)
            {
                //tutorial completed
                bCompleted = true;

                if(TriggerKey != TutorialGroupTriggerKey.iNULL)
                    twUICanvasTutorialGroups.SetTutorialGroupKeyCompleted(TriggerKey, true);

                twUICanvasTutorialGroups tc = twUICanvasBase.GetCanvasByTag(twUICanvasTag.ToutorialGroup) as twUICanvasTutorialGroups;

                tc.ForceCheckCanvasActived();
            }
            else
            {

                
                // Compared before _curActiveProc moves on, so the old step's canvas is still in
                // hand. A step on another canvas starts only through the recheck, once that canvas
                // is current.
                if(_curActiveProc.AttachCanvasTag != lsProc[iProcIndex].AttachCanvasTag)
                {
                    bneedSwitchCanvas = true;
                }

                _curActiveProc = lsProc[iProcIndex];

                if (bneedSwitchCanvas)
                {
                    twUICanvasTutorialGroups tc = twUICanvasBase.GetCanvasByTag(twUICanvasTag.ToutorialGroup) as twUICanvasTutorialGroups;

                    tc.ForceCheckCanvasActived();
                }
                else
                    StartTutorialProc();
            }
        }

        /// <summary>
        /// A group with no steps gets index -1 and no current step.
        /// </summary>
        public void ResetTutorialProcProgress()
        {
            if (lsProc.Count > 0)
            {
                _curActiveProc = lsProc[0];
                iProcIndex = 0;
            }
            else
            {
                _curActiveProc = null;
                iProcIndex = -1;
            }
        }

    }

    [System.Serializable]
    public class twUITutorialGroupItem_Proc
    {
        public string refname;

        /// <summary>
        /// Shared UI handed over by the groups canvas on init and used by every step.
        /// </summary>
        public static TutoInstruction _Info;

        public static Image _imgMask;
        public static Color _imgMaskOriginColor;
        /// <summary>
        /// False hides the mask for this step. Otherwise the mask takes _maskColor when
        /// bSetMaskColor is set, or the saved original colour.
        /// </summary>
        public bool MaskEnabled = true;

        public twUICanvasTag AttachCanvasTag;

        public bool bSetMaskColor;
        public Color _maskColor;

        public bool bHaveDesc;
        public string _descText;

        public TutorialProcTargetType procTargetType;

        public string sTargetName_IOS;
        public string sTargetName_Android;

        private string sTargetName;

        private System.Action OnProcCompleted;

        public TutorialProcEffectType procEffectType = TutorialProcEffectType.iNULL;

        private twUICanvasBase _attachedCanvas;

        private twUITutorialGroupItem_ProcControls_Base _attchedObject;
        private twUITutorialGroupItem_ProcEffect_Base _TutoEffect;

        private GameObject _TutoObject;

        public static MonoBehaviour _corutineContainer;

        public static List<twUITutorialGroupItem_ProcEffect_Base> lsEffect = new List<twUITutorialGroupItem_ProcEffect_Base>();


        /// <summary>
        /// Returns the first effect whose effectType matches, or null when none does; the control
        /// base then treats the step as having no effect.
        /// </summary>
        public static twUITutorialGroupItem_ProcEffect_Base GetEffectInstance(TutorialProcEffectType type)
        {
            if(lsEffect != null)
            {
                int icount = lsEffect.Count;
                for (int i = 0; i < icount; i++)
                {
                    var effect = lsEffect[i];

                    if (effect.effectType == type)
                        return effect;
                }
            }

            return null;
        }

        /// <summary>
        /// 教程实现流程类
        /// </summary>
        /// <param name="OnCompleted"></param>
        public void TutorialProcStep(System.Action OnCompleted)
        {
            // Stores the group's callback, builds a handler for the target type, then prepares the
            // panel and mask. It then attaches the named target, shows the description and starts
            // the handler. With no handler, the step completes at once.
            OnProcCompleted = OnCompleted;


            _attachedCanvas = twUICanvasBase.GetCanvasByTag(AttachCanvasTag);

            sTargetName = sTargetName_Android;

            _attchedObject = twUITutorialGroupItem_ProcControls_Base.GenerateControls(procTargetType, procEffectType);
            if (_attchedObject != null)
            {

                PrepareForTutoRun();

                // Enum value zero and iStaticHudButton both use a Button handler, but the
                // iStaticHudButton target is looked up on MainMenuStaticHud instead of the step's
                // canvas.
                if ((int)procTargetType == 0)
                {
                    _TutoObject = _attchedObject.Attachcontrols(AttachCanvasTag, sTargetName, null);
                }
                else if(procTargetType == TutorialProcTargetType.iStaticHudButton)
                {
                    _TutoObject = _attchedObject.Attachcontrols(twUICanvasTag.MainMenuStaticHud, sTargetName, null);
                }
                else if ( procTargetType == TutorialProcTargetType.iControls || procTargetType == TutorialProcTargetType.iDynamicControls || procTargetType == TutorialProcTargetType.iDynamicControls_Burst)
                {
                    _TutoObject = _attchedObject.Attachcontrols(AttachCanvasTag, sTargetName);
                }

                if ( bHaveDesc )
                {
                    _Info.gameObject.SetActive(true);

                    _Info.ChangeText(_descText, true);
                }

                _attchedObject.StartProc(OnTutorialProcCompleted);

                // Handlers flagged bExternalCallExit are closed by a coroutine on the shared host,
                // which calls their completion callback after GetDuration seconds.
                if (_attchedObject.bExternalCallExit)
                    _corutineContainer.StartCoroutine(DelayCloseProc(_attchedObject.GetCompletedCallbck(), _attchedObject.GetDuration()));
            }
            else
            {
                OnTutorialProcCompleted();
            }
        }

        /// <summary>
        /// A zero or negative duration fires the callback in the same frame the coroutine starts.
        /// </summary>
        IEnumerator DelayCloseProc(System.Action callback, float duration)
        {
            if(duration <= 0)
            {
                callback();

                yield return null;
            }
            else
            {
                yield return new WaitForSeconds(duration);

                callback();
            }

            yield return null;
        }

        /// <summary>
        /// Plays the text box's validate effect and hides it, hides the shared panel, then advances
        /// the group. The next step's PrepareForTutoRun shows the panel again.
        /// </summary>
        void OnTutorialProcCompleted()
        {
            if ( bHaveDesc )
            {
                _Info.PlayValidateTuto();

                _Info.gameObject.SetActive(false);
            }


            twUITutorialGroupItem.rootPanel.gameObject.SetActive(false);

            OnProcCompleted();
        }

        /// <summary>
        /// Hides the text box first, so a step without a description shows no text left from the
        /// previous step.
        /// </summary>
        private void PrepareForTutoRun()
        {
            twUITutorialGroupItem.rootPanel.gameObject.SetActive(true);

            _Info.gameObject.SetActive(false);

            if(MaskEnabled)
            {
                if(bSetMaskColor)
                {
                    _imgMask.color = _maskColor;
                }
                else
                {
                    _imgMask.color = _imgMaskOriginColor;
                }

                _imgMask.enabled = true;
            }
            else
            {
                _imgMask.enabled = false;
            }
        }


    }

    [System.Serializable]
    public class twUITutorialGroupItem_ProcControls_Base
    {
        /// <summary>
        /// Set by Attachcontrols when there is no effect or no matching effect instance.
        /// TutorialProcStep then schedules a timed exit.
        /// </summary>
        public bool bExternalCallExit;    //目前特殊处理 目标对象不是广义static界面对象或动态界面对象时使用

        public TutorialProcTargetType controlType = TutorialProcTargetType.iNULL;
        public TutorialProcEffectType effectType = TutorialProcEffectType.iNULL;

        protected string controlName;

        protected GameObject controlObject;

        protected int iMaxCorutineTimes = 200;
        protected bool bHaveGraphicRaycast;
        protected int iCorutineIndex;

        protected CanvasOriData _canvasOridata;

        //最终需要恢复
        protected bool m_bMaskUsed;

        protected twUITutorialGroupItem_ProcEffect_Base _currentEfftc;

        protected static float defaulWaitingDuration = 2.1f;

        public class CanvasOriData
        {
            public bool bHaveCanvas;
            public bool bOriginOverrideSorting;
            public string sOriginSortingLayerName;

            public int iOriginSortLayer;
        }

        /// <summary>
        /// Looks up the effect instance once at construction, so the static effect list must be
        /// filled before any step runs.
        /// </summary>
        public twUITutorialGroupItem_ProcControls_Base(TutorialProcEffectType effect)
        {
            effectType = effect;

            _currentEfftc = twUITutorialGroupItem_Proc.GetEffectInstance(effectType);

            _canvasOridata = new CanvasOriData();
        }

        /// <summary>
        /// Maps the target type to a handler; types not listed return null, and the step then
        /// completes immediately.
        /// </summary>
        public static twUITutorialGroupItem_ProcControls_Base GenerateControls(TutorialProcTargetType type, TutorialProcEffectType effect)
        {
            if((int)type == 0)
            {
                return new twUITutorialGroupItem_ProcControls_Button(effect);
            }
            else if( type == TutorialProcTargetType.iStaticHudButton)
            {
                return new twUITutorialGroupItem_ProcControls_Button(effect);
            }
            else if(type == TutorialProcTargetType.iControls)
            {
                return new twUITutorialGroupItem_ProcControls_Panel(effect);
            }
            else if (type == TutorialProcTargetType.iDynamicControls)
            {
                return new twUITutorialGroupItem_ProcControls_Dynamic(effect);
            }
            else if ( type == TutorialProcTargetType.iDynamicControls_Burst)
            {
                return new twUITutorialGroupItem_ProcControlsBurst_Dynamic(effect);
            }

            return null;
        }

        private static int _sortlayer;

        public static int SortLayer
        {
            set
            {
                _sortlayer = value;
            }

            get
            {
                return _sortlayer;
            }
        }

        public static MonoBehaviour _conrutineContainer;

        /// <summary>
        /// The base only picks the exit mode. No effect means a timed external exit; otherwise the
        /// mask is used for every effect except iNULLMASK. It returns null, and handlers override
        /// it to return their target.
        /// </summary>
        public virtual GameObject Attachcontrols(twUICanvasTag tag, string name, System.Type typename = null)
        {
            if(effectType == TutorialProcEffectType.iNULL || _currentEfftc == null)
            {
                bExternalCallExit = true;
            }
            else
            {
                m_bMaskUsed = effectType != TutorialProcEffectType.iNULLMASK;
            }

            return null;
        }


        public virtual void StartProc(System.Action _callback)
        {

        }

        protected virtual void OnProcCompleted()
        {

        }

        public virtual void SetControlsActive(bool bactive)
        {

        }

        /// <summary>
        /// Returns the virtual OnProcCompleted, so the delayed close runs the handler's override.
        /// </summary>
        public System.Action GetCompletedCallbck()
        {
            return OnProcCompleted;
        }

        /// <summary>
        /// The base returns 0, which DelayCloseProc treats as closing at once.
        /// </summary>
        public virtual float GetDuration()
        {
            return 0f ;
        }
    }
}
