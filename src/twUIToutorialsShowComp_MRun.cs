/*
 * Points a rotating hint arrow at a UI target in one of eight directions. Awake saves the start
 * position and builds per-direction tables: a z rotation of 360 - 45·i degrees, and signs that
 * shift the arrow by half the target's width and height. PosToutorialObject uses the direction's
 * int value to pick a position marker and these table entries. OnDisable puts position and
 * rotation back to the saved start.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class twUIToutorialsShowComp_MRun : MonoBehaviour {
    public ToutorialObjectDirection direction = ToutorialObjectDirection.iNULL;
    public Text desc;
    public twUICanvasTag curcanvas;
    public ToutorialTriggerKey curkey;
    public List<RectTransform> lsobjectPos;
    public twUIImgArrowEffect arroweffect;
    private RectTransform selfrect;
    private float heightoffset = 0f;
    private float widthoffset = 0f;
    private Vector3 vtObjetPos = Vector3.zero;
    private Vector3 vtCurrentOffset = Vector3.zero;
    private Vector3[] vtrotate = new Vector3[8];
    private float[] heightoffsetscale = new float[8];
    private float[] widthoffsetscale = new float[8];
    private Vector3 oriPos=Vector3.zero;

    // Use this for initialization
    void Awake()
    {
        selfrect = this.GetComponent<RectTransform>();
        oriPos = selfrect.position;
        Vector3 tmpvt = Vector3.zero;
        tmpvt.z = 360;
        for (int i = 0; i < 8; i++)
        {
            tmpvt.z = 360 - i * 45;
            vtrotate[i] = tmpvt;
        }

        heightoffsetscale[0] = -1f;
        heightoffsetscale[1] = -1f;
        heightoffsetscale[2] = 0f;
        heightoffsetscale[3] = 1f;
        heightoffsetscale[4] = 1f;
        heightoffsetscale[5] = 1f;
        heightoffsetscale[6] = 0f;
        heightoffsetscale[7] = -1f;

        widthoffsetscale[0] = 0f;
        widthoffsetscale[1] = -1f;
        widthoffsetscale[2] = -1f;
        widthoffsetscale[3] = -1f;
        widthoffsetscale[4] = 0f;
        widthoffsetscale[5] = 1f;
        widthoffsetscale[6] = 1f;
        widthoffsetscale[7] = 1f;
        
    }

    public void PosToutorialObject(ToutorialObjectDirection direction, RectTransform PosObject)
    {
        // The direction value indexes lsobjectPos and all three tables, so it must lie in 0-7 and
        // lsobjectPos needs an entry for it.
        vtCurrentOffset = selfrect.position - lsobjectPos[(int)direction].position;
        // For direction 3 on a 200×100 target, the arrow moves up 0.5 and left 1: (100/200)·1 and
        // (200/200)·-1.
        heightoffset = PosObject.sizeDelta.y / 200f * heightoffsetscale[(int)direction];
        widthoffset = PosObject.sizeDelta.x / 200f * widthoffsetscale[(int)direction];
        vtObjetPos = PosObject.position + vtCurrentOffset;
        vtObjetPos.y += heightoffset;
        vtObjetPos.x += widthoffset;    
        selfrect.position = vtObjetPos;

        this.GetComponent<RectTransform>().transform.localRotation = Quaternion.Euler(vtrotate[(int)direction]);
    }

    void OnDisable()
    {
        ResetParam();
    }

    private void ResetParam()
    {
        // Restoring the unrotated start pose means the next marker offset is measured from the
        // same pose.
        selfrect.position = oriPos;
        this.GetComponent<RectTransform>().transform.localRotation = Quaternion.Euler(Vector3.zero);
    }
}
