/*
 * Holds the prefabs, materials and object lists for one level theme, and on Awake fills in a tile
 * size or border height left unset by measuring the prefab. Measuring spawns a temporary copy of
 * the prefab, takes the combined world-space bounds of all its child sprite renderers, then
 * destroys the copy.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelElement : MonoBehaviour {

    public enum LevelList { All = 0, Forest = 1, Ice = 2, Candy = 3, Shop = 4, }
    public LevelList LevelName;

    public GameObject TilesPrefab;
    public Vector2 tilesSize = Vector2.zero;
    public Material TilesMaterial;

    public GameObject BorderPrefab;
    public float BorderHeight;

    public Pattern StartPatternPrefab;

    public Pattern Milestone100Prefab;
    public Pattern Milestone500Prefab;
    public Pattern MilestoneFacebookPrefab;
    
    public List<GameObject> Decoration;
    public List<GameObject> Trees;
    public List<GameObject> Ennemies;
    public List<GameObject> Chest;

    public RuntimeAnimatorController DecorationRuntimeAnimatorController;

    void Awake()
    {
        // A zero tilesSize means unset, so a size set in the inspector is kept and no instance is
        // spawned.
        if (tilesSize.Equals(Vector2.zero) && TilesPrefab!=null)
        {
            float maxX = float.MinValue;
            float maxY = float.MinValue;
            float minX = float.MaxValue;
            float minY = float.MaxValue;
            // The copy exists only so its renderers report bounds; it is destroyed as soon as the
            // extremes are known.
            GameObject tempTileInst = Instantiate(TilesPrefab) as GameObject;
            SpriteRenderer[] tiles = tempTileInst.GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer tile in tiles)
            {
                // Find Max
                maxX = Mathf.Max(maxX, tile.bounds.max.x);
                maxY = Mathf.Max(maxY, tile.bounds.max.y);
                // Find Min
                minX = Mathf.Min(minX, tile.bounds.min.x);
                minY = Mathf.Min(minY, tile.bounds.min.y);
            }
            // The size spans all child sprites, so sprites covering x from -1 to 3 give a width of
            // 4. With no sprites the min and max would still hold their sentinel values, so zero
            // is used instead.
            tilesSize = tiles.Length > 0 ? new Vector2(Mathf.Abs(maxX - minX), Mathf.Abs(maxY - minY)) : Vector2.zero;
            Debug.Log("LevelElement.Start - Tiles Size not defined, size found automatically : " + tilesSize);
            Destroy(tempTileInst);
        }

        
        // Same measurement for the border, vertical extent only; a BorderHeight of exactly zero
        // counts as unset.
        if (BorderHeight==0 && BorderPrefab!=null)
        {
            float maxY = float.MinValue;
            float minY = float.MaxValue;
            GameObject tempBorderInst = Instantiate(BorderPrefab) as GameObject;
            SpriteRenderer[] borders = tempBorderInst.GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer border in borders)
            {
                // Find Max
                maxY = Mathf.Max(maxY, border.bounds.max.y);
                // Find Min
                minY = Mathf.Min(minY, border.bounds.min.y);
            }
            // Sprites spanning y from 0.5 to 2 give a BorderHeight of 1.5.
            BorderHeight = borders.Length > 0 ? Mathf.Abs(maxY - minY) : 0;
            Debug.Log("LevelElement.Start - BorderSize, size found automatically : " + BorderHeight);
            Destroy(tempBorderInst);
        }
    }
}
