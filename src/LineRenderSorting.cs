/*
 * Puts every listed LineRenderer on the configured sorting layer and order, once in Awake and
 * again in Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class LineRenderSorting : MonoBehaviour {

    public List<LineRenderer> lsrender;
    public string sLayerName;
    public int layersorting;
	// Use this for initialization
	void Awake () {
        lsrender.ForEach((lr)=> { 
        lr.sortingLayerName = sLayerName;
        lr.sortingOrder = layersorting;
        });
	}

    private void Start()
    {
        // Start repeats the Awake assignment, so values changed after Awake still apply before the
        // first frame.
        lsrender.ForEach((lr) => {
            lr.sortingLayerName = sLayerName;
            lr.sortingOrder = layersorting;
        });
    }

    // Update is called once per frame
    void Update () {
	
	}
}
