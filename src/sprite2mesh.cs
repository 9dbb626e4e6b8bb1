/*
 * Builds a Mesh from the geometry of the assigned SpriteRenderer's sprite and assigns it to this
 * object's MeshFilter. ResetMesh does all the work: it refills three reusable list buffers with
 * the sprite's vertices, UVs and triangle indices, destroys the mesh it built last time, and
 * stores the new mesh and its source sprite. The lifecycle methods are empty, so nothing happens
 * until ResetMesh is called from outside.
 */
using System.Collections.Generic;
using UnityEngine;

public class sprite2mesh : MonoBehaviour {
	public SpriteRenderer oriSprite;
	private SpriteRenderer prevsprite;
	/// <summary>
	/// Mesh created by the previous ResetMesh call, kept so it can be destroyed before being
	/// replaced and repeated resets do not pile up meshes.
	/// </summary>
	private Mesh prevmesh;


	private Vector3[] verts;
	private Vector2[] uvs;
	private int[] trigs;
	private Vector3[] norms;

	private bool bsubdivided;
	private bool bResetOrisprite;
	private List<Vector3> newVertices = new List<Vector3>();
	private List<Vector2> newUV = new List<Vector2>();
	private List<int> newTriangles = new List<int>();

	public int isubParam = 4;
	// Use this for initialization
	void Awake () {
		
	}
	void Start()
	{

	}


	// Update is called once per frame
	void Update () {
		
	}

	public void ResetMesh()
	{
		// With no oriSprite nothing changes and the MeshFilter keeps its current mesh;
		// oriSprite.sprite must be assigned for the reads below.
		if (oriSprite != null) {
			newVertices.Clear ();
			Mesh mesh = new Mesh ();
			int isize = oriSprite.sprite.vertices.Length;
			Vector3 vt = Vector3.zero;
			for (int i = 0; i < isize; i++) {
				vt = Vector3.zero;
				// Sprite vertices are 2D, so z stays 0 from Vector3.zero and the mesh is flat.
				vt.x = oriSprite.sprite.vertices [i].x;
				vt.y = oriSprite.sprite.vertices [i].y;
				newVertices.Add (vt);
			}

			newUV.Clear ();
			Vector2 uvt = Vector2.zero;
			isize = oriSprite.sprite.uv.Length;
			for (int i = 0; i < isize; i++) {
				uvt = Vector2.zero;
				uvt.x = oriSprite.sprite.uv[i].x;
				uvt.y = oriSprite.sprite.uv[i].y;
				newUV.Add (uvt);
			}

			newTriangles.Clear ();

			int iOristrig = 0;
			// Indices are copied unchanged, so they still address the vertex list in the order it
			// was copied.
			isize = oriSprite.sprite.triangles.Length;
			for (int i = 0; i < isize; i++) {
				iOristrig = 0;
				iOristrig = oriSprite.sprite.triangles [i];
				newTriangles.Add (iOristrig);
			}
			Mesh newmesh = mesh;
			if (prevmesh != null) {
				Destroy (prevmesh);
			}
			prevmesh = newmesh;
			GetComponent<MeshFilter> ().mesh = newmesh;
			// Vertices go in before triangles because Unity checks each triangle index against the
			// current vertex count.
			newmesh.vertices = newVertices.ToArray ();
			newmesh.uv = newUV.ToArray ();
			newmesh.triangles = newTriangles.ToArray ();
			// Recomputed so culling uses the new vertex extents.
			newmesh.RecalculateBounds ();
			prevsprite = oriSprite;


		}
	}
}
