/*
 * Manages one recyclable border tile. Init parents the tile under a shared root, hides it at the
 * root origin and copies its height. ShowTile places the tile at a y value derived from an index
 * and records the HidePosY threshold, and SetHide returns it to the hidden state. The tile
 * GameObject's active flag follows the show/hide tag.
 */
using UnityEngine;

public class BorderParam : MonoBehaviour
{
    private enum eShowTag
    {
        iShow = 0,
        iHide = 1,
        iNULL = -1
    }

    private eShowTag eshowtag = eShowTag.iNULL;
    private float fheight;
    public float m_fTileHeight;

    private Vector3 vtPos = Vector3.zero;
    private int curShowIndex;
    private float fHidePosY;
    private Vector3 vtTemp = Vector3.zero;
    private Transform transparane;
    private GameObject goTile;


    public float TileHeight
    {
        get { return fheight; }
    }

    public int ShowIndex
    {
        get { return curShowIndex; }
        set { curShowIndex = value; }
    }

    public float HidePosY
    {
        get { return fHidePosY; }
    }

    public void Init(GameObject gt, GameObject goparent)
    {
        // On null input, goTile stays unset and the tag stays iNULL, so CanReadToShow returns
        // false.
        if (gt == null || goparent == null)
        {
            return;
        }

        goTile = gt;
        eshowtag = eShowTag.iHide;

        goTile.transform.parent = goparent.transform;
        goTile.transform.localPosition = Vector3.zero;
        // fheight stays 0 until this copies the serialized m_fTileHeight.
        fheight = m_fTileHeight;
        goTile.SetActive(false);
    }

    public void SetHide()
    {
        eshowtag = eShowTag.iHide;
        goTile.transform.localPosition = Vector3.zero;
        fHidePosY = 0;
        goTile.SetActive(false);
    }

    public bool CanReadToShow()
    {
        return eshowtag == eShowTag.iHide;
    }

    public void ShowTile(int iIndex)
    {
        if (iIndex < 0)
        {
            return;
        }

        ShowIndex = iIndex;
        vtTemp = Vector3.zero;
        // Index 1 sits at the origin; for example, height 4 and index 3 give y 8 and HidePosY 10.
        vtTemp.y = fheight*(iIndex - 1);
        goTile.transform.localPosition = vtTemp;

        fHidePosY = vtTemp.y + fheight/2;

        eshowtag = eShowTag.iShow;
        goTile.SetActive(true);
    }
}
