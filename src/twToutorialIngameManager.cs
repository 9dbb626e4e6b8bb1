/*
 * Pauses play to show in-game tutorial prompts and resumes it on a tap. SetToutorial stores the
 * tutorial canvas, pauses the game and turns touch mode off on the first call, then loads the
 * record into a free display component. ShowToutorial darkens the screen and shows every loaded
 * component. Update ends the session on any touch after a cooldown, and EndToutorial records
 * progress, resumes play and clears the components.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class twToutorialIngameManager : MonoBehaviour {

    public List<twUIToutorialsShowComp_GRun> actions;
    public Image imgbackground;
    twUICanvasToutorial parentgr;

    ToutorialTriggerKey curkey;
    ToutorialObjectDirection curdirection;
    Collider2D curCol;

    bool bToutorialShowing = false;

    void Awake()
    {
        ResetContent();
    }

    

    /// <summary>
    /// A slot is free only when it is unused and its parent is hidden; when every slot is taken
    /// this returns null and SetToutorial drops the record.
    /// </summary>
    twUIToutorialsShowComp_GRun GetUnusedComp()
    {
        int icount = actions.Count;
        for (int i = 0; i < icount; i++)
        {
            if (!actions[i].bUsed && !actions[i].transform.parent.gameObject.activeSelf)
                return actions[i];
        }

        return null;
    }

    void ResetContent()
    {

        // parentgr is still null when Awake calls this, hence the check.
        if (parentgr != null)
            parentgr.graphicraycast.enabled = false;

        TouchButtonCooldown = 2.0f;
        actions.ForEach(cr => {cr.ResetParam(); cr.transform.parent.gameObject.SetActive(false);});
    }


    

    /// <summary>
    /// Must run before ShowToutorial, which uses the canvas stored here; a second call while paused
    /// only loads another slot.
    /// </summary>
    public void SetToutorial(ToutorialRecordSetInGame sc, twUICanvasToutorial canvas)
    {
        parentgr = canvas;
        if (twGameManager.GetGameManager().CurrentGameStatus != twGameManager.GameStatus.Paused)
        {
            _gEvent.ChangeTouchModeEnabled(false);
            twGameManager.GetGameManager().CurrentGameStatus = twGameManager.GameStatus.Paused;
            twUICanvasToutorial.InGameToutorialStartShow = true;
        }

        twUIToutorialsShowComp_GRun _item = GetUnusedComp();
        if (_item != null)
        {
            _item.SetToutorialObject(sc);
        }
    }

    float TouchButtonCooldown = 2.0f;
    public void ShowToutorial()
    {
        
        parentgr.graphicraycast.enabled = true;

        //change the screen to dark
        imgbackground.enabled = true;


        // Touches are ignored for the first second after the prompts appear; ResetContent later
        // sets the cooldown back to 2.0.
        TouchButtonCooldown = 1.0f;

        actions.ForEach(cr=> 
        {
            if (cr.bUsed)
            {
                cr.transform.parent.gameObject.SetActive(true);
                cr.StartShow();
            }
        });

        bToutorialShowing = true;

    }

    void Update()
    {

        if (bToutorialShowing)
        {
            TouchButtonCooldown = TouchButtonCooldown - Time.deltaTime;
            Touch[] mtoches = InputHelper.GetTouches();

            foreach (Touch touch in mtoches)
            {

                // Any touch phase except Canceled ends the tutorial; setting the cooldown back to
                // 2.0 keeps later touches in the same frame from ending it twice.
                if (TouchButtonCooldown < 0)
                {
                    if (touch.phase == TouchPhase.Began ||
                            touch.phase == TouchPhase.Ended ||
                            touch.phase == TouchPhase.Stationary ||
                            touch.phase == TouchPhase.Moved)
                    {
                        TouchButtonCooldown = 2.0f;
                        EndToutorial();
                    }
                }
            }
        }
    }

    void EndToutorial()
    {

        actions.ForEach(cr =>
        {
            if (cr.bUsed)
            {
                // Only records not yet marked completed are passed to the canvas for progress.
                if (cr.toutorailset != null && !cr.toutorailset._data.bCompleted)
                    parentgr.UpdateProgress(cr.toutorailset._data.key);
            }
        });

        bToutorialShowing = false;
        _gEvent.ChangeTouchModeEnabled(true);
        twGameManager.GetGameManager().CurrentGameStatus = twGameManager.GameStatus.Playing;
        ResetContent();

        imgbackground.enabled = false;
        twUICanvasToutorial.InGameToutorialStartShow = false;
    }

    
}
