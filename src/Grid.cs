/*
 * Builds at Awake a flat mesh of xSize by ySize unit quads in the XY plane, vertices first and
 * triangles second.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
public class Grid : MonoBehaviour {
    public int xSize, ySize;
    private Mesh mesh;

    private Vector3[] vertices;

    private void Awake()
    {
        Generate();
    }

    private void Generate()
    {
        GetComponent<MeshFilter>().mesh = mesh = new Mesh();
        mesh.name = "Procedural Grid";

        // For example, a 2 by 1 grid has 6 vertices, stored row by row with x changing fastest.
        vertices = new Vector3[(xSize + 1) * (ySize + 1)];
        for (int i = 0, y = 0; y <= ySize; y++)
        {
            for (int x = 0; x <= xSize; x++, i++)
            {
                vertices[i] = new Vector3(x, y);
            }
        }
        mesh.vertices = vertices;

        int[] triangles = new int[xSize * ySize * 6];
        // The extra vi++ per row steps over the row's last vertex, because a row of xSize+1
        // vertices holds only xSize quads.
        for (int ti = 0, vi = 0, y = 0; y < ySize; y++, vi ++)
        {
            for (int x = 0; x < xSize; x++, ti += 6, vi ++)
            {
                // Each quad makes two triangles. In a 2 by 1 grid, the first quad gives 0,3,1 and
                // 1,3,4.
                triangles[ti] = vi;
                triangles[ti + 3] = triangles[ti + 2] = vi + 1;
                triangles[ti + 4] = triangles[ti + 1] = vi + xSize + 1;
                triangles[ti + 5] = vi + xSize + 2;
            }
        }
        mesh.triangles = triangles;
    }
}
