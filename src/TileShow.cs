/*
 * Builds an endless ground from one tile prefab. It creates a fresh root at z 100, instantiates
 * enough tiles to cover about twice the viewport height and stacks them by index. Each frame, a
 * tile whose HidePosY has fallen to the viewport bottom is re-shown one index above the current
 * top, so the same objects leapfrog upward as the camera scrolls.
 */
using UnityEngine;
using System.Collections.Generic;

public class TileShow : MonoBehaviour {

    GameObject goTileParent;
    int iShowIndex = 0;
     List<TileParam> lsTileObjects = new List<TileParam>();
    public void GenerateTiles(string prefabName)
    {
        if (prefabName == null) return;

        CreateTileRoot();
        lsTileObjects.Clear();

        GameObject goPrefab =LevelManager.GetInstance().GetLevelPrefab(prefabName);
        if (goPrefab == null) return;

        GameObject gnew = GameObject.Instantiate(goPrefab);

        TileParam first = gnew.GetComponent<TileParam>();
        if (first == null)
        {
            first = gnew.AddComponent<TileParam>();
        }


        first.Init(gnew, goTileParent);
        first.ShowTile(0);
        lsTileObjects.Add(first);

        float fheight = first.TileHeight;

        float fviewportheight = LevelManager.GetInstance().GetViewPort().height;

        // Example: viewport height 10 and tile height 3 give 3 whole tiles, so 7 tiles in all at
        // indices 0 to 6, and iShowIndex starts at 6.
        int iheightTimesF = (int)(fviewportheight / fheight);
        int iheightTimes = iheightTimesF * 2 + 1;
        for (int i = 0; i < iheightTimes -1; i++)
        {
            gnew = GameObject.Instantiate(goPrefab);
            TileParam param = gnew.GetComponent<TileParam>();
            if (param == null)
            {
                param = gnew.AddComponent<TileParam>();
            }
            param.Init(gnew, goTileParent);
            param.ShowTile(i+1);
            lsTileObjects.Add(param);
        }

        iShowIndex = lsTileObjects.Count - 1;
    }

    void CreateTileRoot()
    {
        if (goTileParent != null) GameObject.DestroyObject(goTileParent);
        goTileParent = new GameObject();
        goTileParent.transform.parent = null;
        Vector3 vtTemp = Vector3.zero;
        vtTemp.z = 100f;
        goTileParent.transform.position = vtTemp;
        goTileParent.name = "TileParent";
    }
    void Update()
    {
        for (int i = 0, iCount = lsTileObjects.Count; i < iCount; i++)
        {     
            
            if(lsTileObjects[i].HidePosY <= LevelManager.GetInstance().GetViewPort().bottomborder)
            {
                //支持无限切换。
                iShowIndex++;
                // SetHide resets the tile first; ShowTile then lifts it to the new top index.
                lsTileObjects[i].SetHide();
                lsTileObjects[i].ShowTile(iShowIndex);
            }

        }

    }
}
