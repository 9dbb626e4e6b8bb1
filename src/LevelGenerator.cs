/*
 * Adds a TileShow and a BoderShow to its own object in Awake. In Start it asks them to build the
 * forest ground and borders by tag name, and their prefab lookup goes through LevelManager.
 */
using UnityEngine;

public class LevelGenerator : MonoBehaviour {
    TileShow m_tileshow;
    BoderShow m_bordershow;
    private void Awake()
    {
        m_tileshow = this.gameObject.AddComponent<TileShow>();
        m_bordershow = this.gameObject.AddComponent<BoderShow>();
    }
    void Start () {
        
        m_tileshow.GenerateTiles(LevelContrainer.ePrefabTag.iTileForest.ToString());
        m_bordershow.GenerateBorders(LevelContrainer.ePrefabTag.iBorderForest.ToString());
    }

   

}
