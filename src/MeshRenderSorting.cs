/*
 * Sets the required MeshRenderer's sorting layer and order once in Awake; later field changes are
 * not reapplied.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class MeshRenderSorting : MonoBehaviour {

    public string sLayerName;
    public int layersorting;
    MeshRenderer mesh;
    // Use this for initialization
    void Awake () {
        mesh = GetComponent<MeshRenderer>();
        mesh.sortingLayerName = sLayerName;
        mesh.sortingOrder = layersorting;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
