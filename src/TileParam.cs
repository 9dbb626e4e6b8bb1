/*
 * Places one ground tile in a vertical stack under a shared parent and tracks whether it is hidden
 * and free to reuse. ShowTile(n) puts the tile at height TileHeight·(n−1) and sets HidePosY two
 * thirds of a tile above that; TileShow compares HidePosY with the viewport bottom to recycle the
 * tile. Init must run first, and it alone copies m_fTileHeight into TileHeight.
 */
using UnityEngine;

public class TileParam : MonoBehaviour {

    enum eShowTag
    {
        iShow = 0,
        iHide = 1,
        iNULL = -1,
    }

    public float m_fTileHeight;//高度

    Transform transparane;

    eShowTag eshowtag =eShowTag.iNULL;
    GameObject goTile;
    float fheight;
    int curShowIndex;

    float fHidePosY;
    Vector3 vtPos = Vector3.zero;
    Vector3 vtTemp = Vector3.zero;

  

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

    public void Init(GameObject gt,GameObject goparent)
    {

        if (gt == null || goparent == null) return;
        goTile = gt;

        eshowtag = eShowTag.iHide;

        //设置父节点。
        goTile.transform.parent = goparent.transform;
        goTile.transform.localPosition = Vector3.zero;
        fheight = m_fTileHeight;

        goTile.SetActive(false);

    }

    public void SetHide()
    {
        eshowtag = eShowTag.iHide;
        goTile.transform.localPosition = Vector3.zero;
        fHidePosY = 0f;
        goTile.SetActive(false);
    }
    public bool CanReadToShow()
    {
        return eshowtag == eShowTag.iHide;
    }

    public void ShowTile(int iIndex)
    {
        if (iIndex < 0) return;
        ShowIndex = iIndex;
        vtTemp = Vector3.zero;
        vtTemp.y = fheight * (iIndex - 1);
        goTile.transform.localPosition = vtTemp;
        // Example: tile height 6 and index 3 give y 12 and HidePosY 12 + 4 = 16.
        fHidePosY = vtTemp.y + fheight / 1.5f;
        eshowtag = eShowTag.iShow;

        goTile.SetActive(true);
    }
}
