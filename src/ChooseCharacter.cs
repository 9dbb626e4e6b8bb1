/*
 * Lets the player swipe horizontally to swap between two hero objects, goDefault and goAddon,
 * sliding one out and the other in with DOTween. SetGameObject must run first: it records the
 * shared rest position, shows the default hero without animation and sets bStart, which Update
 * checks before reading touches. Update sums horizontal drag over a gesture and, on release past
 * the threshold, calls ChangeCharacter, which selects the other hero and starts the slide. While
 * the slide runs the state is iTouchDisable, so Update ignores input until the tween callback
 * fixes visibility and re-enables touch.
 */
using UnityEngine;
using System.Collections;
using System;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class ChooseCharacter : Singleton<ChooseCharacter> {

    enum eTouchState
    {
        iTouchMoving = 0,
        iTouchEnd = 1,
        iTouchDisable = 2,
        iTouchEnable = 3,
        iTouchStart = 4,
        iNULL = -1,
    }

    /// <summary>
    /// Minimum net horizontal drag, in the screen-pixel units of Touch.deltaPosition, for a release
    /// to count as a swipe.
    /// </summary>
    const float MAX_DISANCE = 60f;
    /// <summary>
    /// Gesture state shared by Update, SetCurCharacter and the tween callback; iTouchDisable blocks
    /// all touch handling.
    /// </summary>
    private eTouchState m_eTouchState = eTouchState.iNULL;
    public GameObject goDefault;
    public GameObject goAddon;
    GameObject goCurCharacter ;
    public GameObject goPointLeft;
    public GameObject goPointRight;
    public UnityEngine.UI.GraphicRaycaster uiray;
    Vector3 vtOriPostion = Vector3.zero;
    Vector3 vtFadeInOriScale = Vector3.zero;
    Vector3 vtFadeOutOriScale = Vector3.zero;
    Ease es;
    float fDuration;
    Sequence FadeOutSequence;
    Sequence FadeInSequence;
    public Action<bool> ChangeHeroView;
    /// <summary>
    /// Net deltaPosition.x of the current gesture; reset to 0 on every Began and whenever a touch
    /// lands on UI.
    /// </summary>
    float movesdistance;
    /// <summary>
    /// True when the last swipe went right (positive drag): the outgoing hero then slides to
    /// goPointRight and the incoming one enters from goPointLeft, otherwise the reverse.
    /// </summary>
    bool bMoveReserve;
    bool bStart = false;


    private void Awake()
    {
        ChangeHeroView = OnChangeHeroView;
    }

    private void OnChangeHeroView(bool bReverse)
    {
        
    }

    /// <summary>
    /// Also fixes the tween settings (InCirc ease, 1 second). If either hero is null, no current
    /// hero is chosen, yet bStart still becomes true, so later swipes change nothing.
    /// </summary>
    public void SetGameObject(GameObject goOri,GameObject goAdd)
    {
        goDefault = goOri;
        goAddon = goAdd;

        es = Ease.InCirc;
        fDuration = 1.0f;
        
        if(goDefault != null && goAddon != null)
        {
            vtOriPostion = goDefault.transform.localPosition;
            vtOriPostion.z = -2f;
            //set current character.
            SetCurCharacter(goDefault,bTween:false);

        }
        bStart = true;
    }

    /// <summary>
    /// With bTween false, visibility switches at once and touch is re-enabled; with true, the slide
    /// starts and touch stays disabled until OnFadeOutComplete. goCurCharacter is set right away,
    /// before the slide ends, so the callback knows which hero to keep visible. The default branch
    /// acts only when both slide points are assigned.
    /// </summary>
    void SetCurCharacter(GameObject go,bool bTween = false)
    {
        if (go == null)
            return;

        if(go == goDefault)
        {       
            if(goPointLeft != null && goPointRight != null)
            {
                if (bTween)
                {
                    TweenObejct(goFadeOut: goAddon, goFadeIn: goDefault);
                    m_eTouchState = eTouchState.iTouchDisable;
                }  
                else
                {
                    goAddon.SetActive(false);
                    goDefault.SetActive(true);
                    m_eTouchState = eTouchState.iTouchEnable;
                }
                    
                goCurCharacter = goDefault;
            }
               


        }
        else if(go == goAddon)
        {
            if (bTween)
            {              
                TweenObejct(goFadeOut: goDefault, goFadeIn: goAddon);
                m_eTouchState = eTouchState.iTouchDisable;
                m_eTouchState = eTouchState.iTouchDisable;
            }
                
            else
            {
                goAddon.SetActive(true);
                goDefault.SetActive(false);
                m_eTouchState = eTouchState.iTouchEnable;
            }
                
            goCurCharacter = goAddon;

        }

    }

    /// <summary>
    /// Runs two single-tween sequences side by side. The outgoing hero resets to the rest position
    /// and moves to one slide point, while the incoming hero starts at the opposite point and moves
    /// to the rest position. Both use the same duration and ease, and only the incoming sequence
    /// carries the completion callback.
    /// </summary>
    private void TweenObejct(GameObject goFadeOut ,GameObject goFadeIn)
    {
        _gEvent.ChangeHeroStart();

        FadeOutSequence = DOTween.Sequence();
        FadeInSequence = DOTween.Sequence();

        goFadeOut.transform.localPosition = vtOriPostion;
        goFadeOut.SetActive(true);
        Tween fadeout;
        if (bMoveReserve)
            fadeout = goFadeOut.transform.DOLocalMove(goPointRight.transform.localPosition, fDuration).SetEase(es);
        else
            fadeout = goFadeOut.transform.DOLocalMove(goPointLeft.transform.localPosition, fDuration).SetEase(es);

        if (bMoveReserve)
            goFadeIn.transform.localPosition = goPointLeft.transform.localPosition;
        else
            goFadeIn.transform.localPosition = goPointRight.transform.localPosition;

        goFadeIn.SetActive(true);
        Tween fadein = goFadeIn.transform.DOLocalMove(vtOriPostion, fDuration).SetEase(es);

        FadeOutSequence.Append(fadeout);
        FadeInSequence.Append(fadein);

        FadeOutSequence.Play().SetAutoKill(true);
        FadeInSequence.Play().SetAutoKill(true).OnComplete(OnFadeOutComplete);

        
    }

    /// <summary>
    /// Attached to the fade-in sequence. Raises ChangeHeroEnd, leaves only goCurCharacter active
    /// and returns touch to iTouchEnable.
    /// </summary>
    private void OnFadeOutComplete()
    {
        _gEvent.ChangeHeroEnd();

        if (goCurCharacter == goDefault)
        {
            goDefault.SetActive(true);
            goAddon.SetActive(false);
            m_eTouchState = eTouchState.iTouchEnable;
        }
        else if (goCurCharacter == goAddon)
        {
            goDefault.SetActive(false);
            goAddon.SetActive(true);
            m_eTouchState = eTouchState.iTouchEnable;
        }
    }

    private void ChangeCharacter()
    {
        if (goCurCharacter == goDefault)
        {
            SetCurCharacter(goAddon, true);
        }
        else if (goCurCharacter == goAddon)
        {
            SetCurCharacter(goDefault, true);
        }
    }

    bool IsPointerOverUIObjectS(Touch t)
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = t.position;
        List<RaycastResult> results = new List<RaycastResult>();
        uiray.Raycast(eventDataCurrentPosition, results);
        return results.Count > 0;
    }
    /// <summary>
    /// Raycasts through every raycaster in the current EventSystem, unlike the method above, which
    /// asks only the assigned GraphicRaycaster; any hit counts as touching UI.
    /// </summary>
    bool bIsTouchUILayer(Touch t)
    {
        PointerEventData ped = new PointerEventData(EventSystem.current);
        ped.pressPosition = t.position;
        ped.position = t.position;
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(ped, results);
        return results.Count > 0;
    }


    /// <summary>
    /// All touches share one state and one distance, so several fingers feed the same gesture. A
    /// touch on UI in any phase resets to iNULL and skips the remaining touches this frame. Because
    /// iTouchMoving is reached only from iTouchStart, such a gesture cannot trigger a switch.
    /// </summary>
    void Update()
    {
        if (!bStart) return;
        if(m_eTouchState != eTouchState.iTouchDisable) //未处于视图切换过程中。
        {
            IEnumerable<Touch> touchings = InputHelper.GetTouches();
            foreach (Touch t in touchings)
            {
                if (t.phase == TouchPhase.Began)
                {
                    if (bIsTouchUILayer(t))
                    {

                        m_eTouchState = eTouchState.iNULL;
                        movesdistance = 0f;
                        break;
                    }


                    m_eTouchState = eTouchState.iTouchStart;
                    movesdistance = 0f;


                }
                else if (t.phase == TouchPhase.Moved || t.phase == TouchPhase.Stationary)
                {
                    if (bIsTouchUILayer(t))
                    {

                        m_eTouchState = eTouchState.iNULL;
                        movesdistance = 0f;
                        break;
                    }



                    if (m_eTouchState == eTouchState.iTouchStart) //moving flag.
                    {
                        m_eTouchState = eTouchState.iTouchMoving;

                    }

                    movesdistance = movesdistance + t.deltaPosition.x;
                }
                else if(t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
                {
                    if (bIsTouchUILayer(t))
                    {

                        m_eTouchState = eTouchState.iNULL;
                        movesdistance = 0f;
                        break;
                    }


                    // Example: drags of +25, +20 and +30 sum to 75, which is over 60, so
                    // bMoveReserve becomes true and the hero changes; a net -50 does nothing. The
                    // state is cleared before ChangeCharacter, which then sets iTouchDisable.
                    if(m_eTouchState == eTouchState.iTouchMoving)
                    {
                        m_eTouchState = eTouchState.iNULL;

                        if (Mathf.Abs(movesdistance) > MAX_DISANCE)
                        {
                            if (movesdistance > 0)
                                bMoveReserve = true;
                                
                            else
                                bMoveReserve = false;

                            ChangeCharacter();
                        }
                    }
                    
                }
            }
           

        }
    }


}
