/*
 * Runs the older single-pointer tutorial layer. Two serialized lists pair each trigger key with
 * its display settings, and the completion flags are refreshed from twGameProgress rather than
 * taken from the inspector. In-game hints arrive through _gEvent.OnToutorialInGameTrigged while
 * the canvas is enabled. The handler stores the collider and direction on the matching record and
 * passes the record to showcomp_m. Main-menu hints place showcomp_mRun over a button found by name
 * on the shown canvas. Static wrappers forward to the last initialized instance, so OnInitComplete
 * must run before they are used.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using SmartLocalization;
using UnityEngine.UI;

namespace GameDefine
{
    /// <summary>
    /// Links one main-menu tutorial key and its saved state to the canvas and button its pointer is
    /// shown on.
    /// </summary>
    [System.Serializable]
    public class ToutorialRecordSetMainMenu
    {
        public string Refname;
        public ToutorialData _data;
        public ToutorialShowControl_MainMenu _show;
    }

    /// <summary>
    /// Same pairing for an in-game hint that is raised when the player touches a collider.
    /// </summary>
    [System.Serializable]
    public class ToutorialRecordSetInGame
    {
        public string Refname;
        public ToutorialData _data;
        public ToutorialShowControl_InGame _show;
    }

    /// <summary>
    /// bCompleted is a cached copy of the saved flag for key. It is overwritten from twGameProgress
    /// in CheckMainMenuToutorialState and IngameColliderToutorialAllCompleted.
    /// </summary>
    [System.Serializable]
    public class ToutorialData
    {
        public ToutorialTriggerKey key;
        public bool bTrigged;
        public bool bCompleted;
    }

    [System.Serializable]
    public class ToutorialShowControl_MainMenu
    {
        public twUICanvasTag canvastag;

        public string btnName;
        public string spriteName;

        public string sToutorialContent;
        public ToutorialObjectDirection direction;

        /// <summary>
        /// Filled at show time by UpdateObject. It keeps its previous value, possibly null, when
        /// the canvas has no Button named btnName.
        /// </summary>
        public RectTransform objectrect;

        /// <summary>
        /// Looks up a Button named btnName through the canvas's FindComponent and keeps its
        /// RectTransform. A null canvas or a missing button leaves objectrect unchanged.
        /// </summary>
        public void UpdateObject(twUICanvasBase canvas)
        {
            if (canvas != null)
            {
                Button tbtn = (Button)canvas.FindComponent(typeof(Button), btnName);
                if (tbtn != null)
                    objectrect = tbtn.gameObject.GetComponent<RectTransform>();
            }
        }
    }

    [System.Serializable]
    public class ToutorialShowControl_InGame
    {
        /// <summary>
        /// When true, OnToutorialInGameTrigged skips this record even if it is not completed.
        /// </summary>
        public bool bReadToShow;

        public bool bShowIcon;
        public ToutIngameIcontype IconType;

        public bool bShowText;
        public string TotDesc;
        public ToutorialObjectDirection direction;

        /// <summary>
        /// Overwritten each time the hint is triggered, so it holds the most recent collider that
        /// raised it.
        /// </summary>
        public Collider2D colObject;           
    }

    public class twUICanvasToutorial : twUICanvasBase
    {
        /// <summary>
        /// Set in OnInitComplete. The static members below dereference it without a null check, so
        /// calling them before the canvas initializes throws.
        /// </summary>
        private static twUICanvasToutorial m_instance = null;

        //游戏内教程
        public twToutorialIngameManager showcomp_m;

        //主菜单和其它UI教程，单一指向
        public twUIToutorialsShowComp_MRun showcomp_mRun;

        //主菜单教程列表
        public List<ToutorialRecordSetMainMenu> lsToutMainmenu;
        //游戏内教程列表
        public List<ToutorialRecordSetInGame> lsTouInGame;

        private GraphicRaycaster gr;

        private static bool _ingameshowstart = false;

        public static bool InGameToutorialStartShow
        {
            set
            {
                _ingameshowstart = value;
            }

            get
            {
                return _ingameshowstart;
            }
        }

        /// <summary>
        /// Static entry point that makes showcomp_m visible and asks it to play its hint.
        /// </summary>
        public static void _sToutorialInGameStartShow()
        {
            m_instance.ToutorialInGameStartShow();
        }

        /// <summary>
        /// Saves the key as completed only on the first call for that key, then re-reads every
        /// cached flag. The pointer is hidden only when it targets this key or targets nothing
        /// (iNULL). Example: if curkey is iScarfBtn and another key finishes, the pointer stays on
        /// screen.
        /// </summary>
        public void  UpdateProgress(ToutorialTriggerKey key)
        {
            if(!twGameProgress.GetToutorialKeyComplete(key))
            {
                twGameProgress.SetToutorialKeyComplete(key, true);

                //force update mainmenu completed status
                CheckMainMenuToutorialState();
            }

            if (showcomp_mRun.gameObject.activeSelf)
            {
                if (showcomp_mRun.curkey == key || showcomp_mRun.curkey == ToutorialTriggerKey.iNULL)
                {

                    showcomp_mRun.gameObject.SetActive(false);

                    showcomp_mRun.curkey = ToutorialTriggerKey.iNULL;
                }
            }
        }

        /// <summary>
        /// Hides both display components and clears curkey, so the next UpdateProgress treats the
        /// pointer as idle.
        /// </summary>
        public void HideAllComponent()
        {
            showcomp_m.gameObject.SetActive(false);
            showcomp_mRun.gameObject.SetActive(false);
            showcomp_mRun.curkey = ToutorialTriggerKey.iNULL;
        }


        /// <summary>
        /// 游戏内所有教程是否完成
        /// </summary>
        /// <returns></returns>
        public bool IngameColliderToutorialAllCompleted()
        {
            // Starts true, so an empty list counts as all completed. Each visited record's cached
            // flag is refreshed, and the loop stops at the first unfinished one, leaving later
            // records' flags as they were.
            bool ball = true;

            foreach(var c in lsTouInGame)
            {
                c._data.bCompleted = twGameProgress.GetToutorialKeyComplete(c._data.key);

                if (!c._data.bCompleted)
                {
                    ball = false;
                    break;
                }
            }

            return ball;
        }

        /// <summary>
        /// 游戏内碰撞教程单一key教程是否完成
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool IngameColliderToutoriaCompleted(ToutorialTriggerKey key)
        {
            // Reads the cached flag without refreshing it from saved progress, and returns false
            // for a key not in the list.
            foreach (var c in lsTouInGame)
            {
                if (c._data.key == key)
                {
                    return c._data.bCompleted;
                }
            }

            return false;
        }

        protected override void OnInitComplete()
        {
            base.OnInitComplete();

            // Registered before the active check, so the static wrappers still work when tutorials
            // are switched off.
            m_instance = this;

            // With tutorials inactive, the cached flags, the raycaster and component visibility
            // stay as set in the inspector.
            if (!twGameProgress.GetToutorialActive())
                return;


            CheckMainMenuToutorialState();

            gr = gameObject.GetComponent<GraphicRaycaster>();

            HideAllComponent();
        }

        private void CheckMainMenuToutorialState()
        {
            // Copies saved completion into both lists, so later lookups read the cache instead of
            // twGameProgress.
            lsToutMainmenu.ForEach(tm =>
            {
                tm._data.bCompleted = twGameProgress.GetToutorialKeyComplete(tm._data.key);
            });

            //游戏内教程状态
            lsTouInGame.ForEach(tm => {

                tm._data.bCompleted = twGameProgress.GetToutorialKeyComplete(tm._data.key);

                if (tm._data.bCompleted)
                {
                    Debug.Log("游戏内教程完成 -->>>>>>" + tm._show.TotDesc);
                }

            });
        }


        public static bool _MainMenuToutorialCompleted(ToutorialTriggerKey key)
        {
            return m_instance.MainMenuToutorialCompleted(key);
        }
        /// <summary>
        /// Linear search over the cached flags. The first match wins, and an unknown key reports
        /// false.
        /// </summary>
        public bool MainMenuToutorialCompleted(ToutorialTriggerKey key)
        {
            int icount = lsToutMainmenu.Count;
            for (int i = 0; i < icount; i++)
            {
                var t = lsToutMainmenu[i];

                if( t._data.key == key)
                {
                    return t._data.bCompleted;
                }
            }

            return false;
        }

        public override void FadeInComplete()
        {
            base.FadeInComplete();
        }

        public override void FadeOutComplete()
        {
            base.FadeOutComplete();
        }

        protected override void Update()
        {
            base.Update();
            
         
        }

        protected override void OnBack()
        {
            base.OnBack();
        }

        /// <summary>
        /// Subscribed only while enabled, so triggers raised while this object is inactive are
        /// dropped, not queued.
        /// </summary>
        void OnEnable()
        {
            _gEvent.OnToutorialInGameTrigged += OnToutorialInGameTrigged;
            _gEvent.OnToutorialCanvasShowChanged += OnToutorialCanvasShowChanged;
        }


        void OnDisable()
        {
            _gEvent.OnToutorialInGameTrigged -= OnToutorialInGameTrigged;
            _gEvent.OnToutorialCanvasShowChanged -= OnToutorialCanvasShowChanged;
        }

        //游戏内-----------------
        void OnToutorialInGameTrigged(ToutorialTriggerKey key, Collider2D col, ToutorialObjectDirection direction)
        {
            if (!twGameProgress.GetToutorialActive())
                return;

            ToutorialRecordSetInGame tingamerc = null;

                    // The first record with a matching key is used; later records with the same
                    // key are ignored.
                    int icount = lsTouInGame.Count;
                    for (int i = 0; i < icount; i++)
                    {
                        var trc = lsTouInGame[i];

                        if(trc._data.key == key)
                        {
                            tingamerc = trc;
                            break;
                        }
                    }

                    if(tingamerc != null)
                    {
                        // Completed records and held-back (bReadToShow) records are skipped. The
                        // direction and collider from the event are stored on the record before
                        // showcomp_m receives it.
                        if (!tingamerc._data.bCompleted && !tingamerc._show.bReadToShow)
                        {
                            tingamerc._show.direction = direction;

                            tingamerc._show.colObject = col;

                            if(!showcomp_m.gameObject.activeSelf)
                                showcomp_m.gameObject.SetActive(true);

                            showcomp_m.SetToutorial(tingamerc, this);
                        }
                    }
        }

        void ToutorialInGameStartShow()
        {
            showcomp_m.gameObject.SetActive(true);
            showcomp_m.ShowToutorial();
        }

       /// <summary>
       /// Takes the first unfinished main-menu record whose canvastag matches the changed canvas.
       /// Other unfinished records for the same canvas wait until that one completes.
       /// </summary>
       void OnToutorialCanvasShowChanged(twUICanvasBase canvas, bool bactive)
       {
            if (!twGameProgress.GetToutorialActive())
                return;

            int icount = lsToutMainmenu.Count;
            for (int i = 0; i < icount; i++)
            {
                var rt = lsToutMainmenu[i];

                if (rt._show.canvastag == canvas.CanvasTag && !rt._data.bCompleted)
                {
                    showMainMenuToutorials(rt, bactive, canvas);
                    break;
                }
            }


        }

        void showMainMenuToutorials(ToutorialRecordSetMainMenu tm, bool bactive, twUICanvasBase canvas)
        {
            // On hide, acts only if the pointer currently belongs to this record's canvas, so
            // closing an unrelated canvas does not remove it.
            if (!bactive)
            {
                if (showcomp_mRun.curcanvas != tm._show.canvastag)
                    return;


                showcomp_mRun.gameObject.SetActive(false);

                showcomp_mRun.curkey = ToutorialTriggerKey.iNULL;
            }
            else
            {
                // Re-reads objectrect from the canvas being shown, so positioning uses that
                // canvas's button.
                tm._show.UpdateObject(canvas);

                if (tm._data.key == ToutorialTriggerKey.iScarfBtn )
                {
                    showcomp_mRun.gameObject.SetActive(true);

                    showcomp_mRun.curcanvas = tm._show.canvastag;
                    showcomp_mRun.curkey = tm._data.key;
                    showcomp_mRun.PosToutorialObject(tm._show.direction,  tm._show.objectrect);

                }
                else
                {
                    showcomp_mRun.gameObject.SetActive(true);

                    showcomp_mRun.curcanvas = tm._show.canvastag;
                    showcomp_mRun.curkey = tm._data.key;
                    showcomp_mRun.PosToutorialObject(tm._show.direction, tm._show.objectrect);
                }
            }
        }
    }
}
