/*
 * Places a tutorial hint bubble beside a target. The bubble's sprite is picked by the direction
 * enum's name, and the bubble is offset so that a chosen corner marker, shifted by half the
 * target's height, sits on the target. SetToutorialObject attaches a record; StartShow reads that
 * record's show data, enables the matching icon and positions the bubble and icon against a 2D
 * collider. ResetParam hides all icons and detaches the record. A second overload positions the
 * bubble against a UI RectTransform instead.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class twUIToutorialsShowComp_GRun : MonoBehaviour
{
    public bool bUsed = false;
    public ToutorialObjectDirection direction = ToutorialObjectDirection.iNULL;
    /// <summary>
    /// Indexed by the record's IconType cast to int, so the list order must follow that enum.
    /// </summary>
    public List<Image> lstoutorialIcons;
    public Text desc;
    public twUICanvasTag curcanvas;
    public ToutorialTriggerKey curkey;
    /// <summary>
    /// Corner markers: the offset from a marker to this rect decides which corner of the bubble is
    /// placed at the target.
    /// </summary>
    public RectTransform LeftBottom;
    public RectTransform RightBottom;
    public RectTransform LeftTop;
    public RectTransform RightTop;
    public Image selfImg;
    public RectTransform selfrect;
    private float heightoffset = 0f;
    private float imgTipsheightoffset = 0f;
    private Vector3 vtObjetPos = Vector3.zero;
    private Vector3 vtWorldPos = Vector3.zero;
    private Vector3 vtCurrentOffset = Vector3.zero;
    private Vector3 vtImgTipsOffset = Vector3.zero;
    public ToutorialRecordSetInGame toutorailset;

    void Awake()
    {
        selfImg = this.GetComponent<Image>();
        selfrect = this.GetComponent<RectTransform>();
    }
    public void ResetParam()
    {
        bUsed = false;
        for (int i = 0, imax = lstoutorialIcons.Count; i < imax; i++)
        {
            lstoutorialIcons[i].gameObject.SetActive(false);
        }
        toutorailset = null;
    }
    //开始对选中目标赋值
    public void SetToutorialObject(ToutorialRecordSetInGame sc)
    {
        bUsed = true;
        toutorailset = sc;
    }
    public void PosToutorialObject(ToutorialObjectDirection direction, RectTransform PosObject)
    {
        selfImg.sprite = SpriteContainer.GetSprite(direction.ToString());
        switch (direction)
        {
            case ToutorialObjectDirection.bd_xinshouyindao003_normal_LB:
                // This is the offset from the corner marker to this rect. Adding it to the target
                // position moves the bubble until the marker's point lands on the target, as long
                // as the marker moves with this rect.
                vtCurrentOffset = selfrect.position - LeftBottom.position;
                // Bottom corners raise the bubble by sizeDelta.y / 200 and top corners lower it by
                // the same amount; a 120-high target gives 0.6 either way.
                heightoffset = PosObject.sizeDelta.y / 200f;
                break;
            case ToutorialObjectDirection.bd_xinshouyindao003_normal_LT:
                vtCurrentOffset = selfrect.position - LeftTop.position;
                heightoffset = PosObject.sizeDelta.y / 200f * -1;
                break;
            case ToutorialObjectDirection.bd_xinshouyindao003_normal_RB:
                vtCurrentOffset = selfrect.position - RightBottom.position;
                heightoffset = PosObject.sizeDelta.y / 200f;
                break;
            case ToutorialObjectDirection.bd_xinshouyindao003_normal_RT:
                vtCurrentOffset = selfrect.position - RightTop.position;
                heightoffset = PosObject.sizeDelta.y / 200f * -1;
                break;
            // Any other direction, iNULL included, puts the bubble's position exactly on the
            // target.
            default:
                vtCurrentOffset = Vector3.zero;
                heightoffset = 0;
                break;
        }
        vtObjetPos = PosObject.position + vtCurrentOffset;
        vtObjetPos.y += heightoffset;
        selfrect.position = vtObjetPos;
    }

    public void StartShow()
    {
        // The record is flagged as shown before positioning, and the icon is chosen by IconType
        // cast to int.
        toutorailset._show.bReadToShow = true;
        lstoutorialIcons[(int)(toutorailset._show.IconType)].gameObject.SetActive(true);
        PosToutorialObject(toutorailset._show.bShowText, toutorailset._show.TotDesc, toutorailset._show.direction, toutorailset._show.colObject, toutorailset._show.bShowIcon, lstoutorialIcons[(int)(toutorailset._show.IconType)]);
    }

    public void PosToutorialObject(bool bShowText, string textdesc, ToutorialObjectDirection direction, Collider2D PosObject, bool bShowIcon, Image toutImg)
    {
        desc.text = textdesc;
        selfImg.sprite = SpriteContainer.GetSprite(direction.ToString());
        switch (direction)
        {
            case ToutorialObjectDirection.bd_xinshouyindao003_normal_LB:
                vtCurrentOffset = selfrect.position - LeftBottom.position;
                // Here the vertical shift is the collider's world half-height, bounds.extents.y,
                // rather than a sizeDelta ratio.
                heightoffset = PosObject.bounds.extents.y;
                break;
            case ToutorialObjectDirection.bd_xinshouyindao003_normal_LT:
                vtCurrentOffset = selfrect.position - LeftTop.position;
                heightoffset = PosObject.bounds.extents.y * -1;
                break;
            case ToutorialObjectDirection.bd_xinshouyindao003_normal_RB:
                vtCurrentOffset = selfrect.position - RightBottom.position;
                heightoffset = PosObject.bounds.extents.y;
                break;
            case ToutorialObjectDirection.bd_xinshouyindao003_normal_RT:
                vtCurrentOffset = selfrect.position - RightTop.position;
                heightoffset = PosObject.bounds.extents.y * -1;
                break;
            default:
                vtCurrentOffset = Vector3.zero;
                heightoffset = 0;
                break;
        }
        // Only the corner offset and the height shift are kept here, with z zeroed so that adding
        // the shift leaves the depth unchanged.
        vtObjetPos = vtCurrentOffset;
        vtObjetPos.y += heightoffset;
        vtObjetPos.z = 0f;
        // The anchor is the collider's transform position plus its 2D offset, converted to a UI
        // position before the corner shift is added.
        vtWorldPos = PosObject.transform.position;
        vtWorldPos.x += PosObject.offset.x;
        vtWorldPos.y += PosObject.offset.y;

        selfrect.position = _gFunction.WorldposToUGUIPos(vtWorldPos);
        selfrect.position = selfrect.position + vtObjetPos;
        if (bShowText)
        {
            selfImg.gameObject.SetActive(true);
        }

        if (toutImg != null && bShowIcon)
        {
            vtImgTipsOffset = Vector3.zero;
            vtImgTipsOffset.x -= vtCurrentOffset.x;
            // The icon mirrors the bubble's horizontal shift and drops below the bubble by twice
            // the height shift plus three times the vertical corner offset. With heightoffset 0.5
            // and vtCurrentOffset.y -0.2, it ends up 1.6 lower.
            vtImgTipsOffset.y -= heightoffset * 2f + Mathf.Abs(vtCurrentOffset.y) * 3f;
            vtImgTipsOffset.z = 0f;
            toutImg.rectTransform.position = selfrect.position + vtImgTipsOffset;
            // Moving-arrow icons also get SetImageRect, which is called after the icon has been
            // moved.
            if (toutorailset._show.IconType == ToutIngameIcontype.iMove)
            {
                twUIImgDynamicArrowEffect dscript = toutImg.GetComponent<twUIImgDynamicArrowEffect>();
                dscript.SetImageRect();
            }

            toutImg.gameObject.SetActive(true);
        }
    }
}
