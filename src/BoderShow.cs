/*
 * Builds a vertical strip of copies of one level prefab under a new root object and recycles them
 * as the view advances. GenerateBorders creates enough BorderParam tiles to cover about twice the
 * viewport height and shows them at consecutive indices starting at 0. Each frame, Update finds
 * tiles whose HidePosY has reached the viewport's bottom border, hides them, and shows them again
 * at the next index above the highest one handed out. iShowIndex carries that highest index from
 * GenerateBorders into Update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class BoderShow : MonoBehaviour {

    private List<BorderParam> lsTileObjects = new List<BorderParam>();
    private GameObject goBorderParent;
    private int iShowIndex = 0;

    public BoderShow()
    {

    }
    
    public void GenerateBorders(string prefabname)
    {
        if (prefabname == null)
        {
            return;
        }

        // The root is rebuilt before the prefab lookup, so a failed lookup leaves an empty root
        // and an empty list.
        CreateTileRoot();
        lsTileObjects.Clear();

        GameObject goDummy = LevelManager.GetInstance().GetLevelPrefab(prefabname);
        if (goDummy == null)
        {
            return;
        }

        GameObject goChild = Object.Instantiate(goDummy) as GameObject;
        BorderParam param = goChild.GetComponent<BorderParam>();
        if (param == null)
        {
            param = goChild.AddComponent<BorderParam>();
        }
        param.Init(goChild, goBorderParent);
        
        param.ShowTile(0);
        lsTileObjects.Add(param);

        float oneheight = param.TileHeight;
        float iViewPortHeight = LevelManager.GetInstance().GetViewPort().height;

        // Twice the whole tiles that fit in the viewport, plus one; for example, viewport height
        // 10 and tile height 3 give 3, then 7 tiles with indices 0 to 6.
        int iNumber = (int) (iViewPortHeight/oneheight);
        iNumber = iNumber * 2 + 1;
        for (int i = 0; i < iNumber - 1; i++)
        {
            goChild = Object.Instantiate(goDummy) as GameObject;
            param = goChild.GetComponent<BorderParam>();
            if (param == null)
            {
                param = goChild.AddComponent<BorderParam>();
            }
            param.Init(goChild, goBorderParent);
            param.ShowTile(i+1);

            lsTileObjects.Add(param);
        }

        // Equals the last index passed to ShowTile, so the first recycled tile continues at Count.
        iShowIndex = lsTileObjects.Count - 1;
    }

    private void CreateTileRoot()
    {
        if (goBorderParent != null)
        {
            // Destroying the old root also removes the tiles that BorderParam.Init parented under
            // it.
            Object.DestroyObject(goBorderParent);
        }
		
        goBorderParent = new GameObject();
        goBorderParent.transform.parent = null;
        Vector3 pos = Vector3.zero;
        pos.z = 100;
        goBorderParent.transform.position = pos;
        goBorderParent.name = "BorderParent";
    }

	// Update is called once per frame
	void Update () {
		for (int i = 0, icount = lsTileObjects.Count; i < icount; i++ )
        {
            // Several tiles can recycle in one frame, each taking the next index in list order;
            // for example, with height 3 the tile at index 0 has HidePosY -1.5 and reappears at
            // index 7.
            if(lsTileObjects[i].HidePosY <= LevelManager.GetInstance().GetViewPort().bottomborder)
            {
                iShowIndex++;
                lsTileObjects[i].SetHide();
                lsTileObjects[i].ShowTile(iShowIndex);
            }
        }
	}

   
}
