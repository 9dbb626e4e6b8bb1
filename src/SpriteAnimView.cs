/*
 * Plays a sprite-sheet animation on a generated unit quad by rewriting its UVs. Start builds the
 * quad and shows the cell at frameIndex. Every eighth frame, Update shows the sheet cell that
 * aniArray lists for frameIndex and then advances frameIndex, wrapping it. The sheet is split into
 * widthCount by heightCount cells. Update relies on the mesh and meshRenderer that initFace sets.
 */
using UnityEngine;

public class SpriteAnimView : MonoBehaviour {

    public int widthCount;
    public int heightCount;
    public Material material;
    Vector2 size;
    Mesh mesh;
    public int frameIndex;
    MeshRenderer meshRenderer;
    public string LayerName;
    public int LayerSortNum;
    bool bReset;
    public int[] aniArray;
    int verticesCount = 4;
    // Use this for initialization
    void Start () {
        initFace();

    }

    void initFace()
    {
        MeshFilter mf = gameObject.GetComponent<MeshFilter>();
        // A MeshRenderer and the material are added only together with a missing MeshFilter; an
        // existing renderer keeps its own material.
        if (mf == null)
        {
            mf = gameObject.AddComponent<MeshFilter>();
            meshRenderer = gameObject.AddComponent<MeshRenderer>();
            meshRenderer.sharedMaterial = material;
        }
        if (meshRenderer == null)
        {
            meshRenderer = gameObject.GetComponent<MeshRenderer>();
        }
        mesh = mf.mesh;
        Vector3[] vertices = new Vector3[verticesCount];
        int triangleCount = verticesCount - 2;
        int[] trianglelist = new int[verticesCount * 3];
        float a = 1;
        float b = 1;
        vertices[0] = new Vector3(0, 0, 0);
        vertices[1] = new Vector3(0, b, 0);
        vertices[2] = new Vector3(a, 0, 0);
        vertices[3] = new Vector3(a, b, 0);
        mesh.vertices = vertices;
        // With four vertices this gives triangles 0,1,2 and 3,2,1, which together cover the quad.
        for (int i =0;i< triangleCount; i++)
        {
            for(int j = 0; j < 3;j++)
            {
                if (i % 2 == 0)
                {
                    trianglelist[3 * i + j] = i+j;
                }
                else
                {
                    trianglelist[3 * i + j] = i+2-j;
                }

            }
        }
        mesh.triangles = trianglelist;
        size = new Vector2(1f / widthCount, 1f / heightCount);
        setUVPosition(frameIndex,mesh);
        meshRenderer.sortingLayerName = LayerName;
        meshRenderer.sortingOrder = LayerSortNum;
    }

    void setUVPosition(int index,Mesh mesh)
    {
        int x = (index % widthCount);//横轴
        int y = (index / widthCount);//纵轴

        // Rows count from the top of the texture. Example: widthCount 4, heightCount 2 and index 5
        // give x 1, y 1, size (0.25, 0.5) and start (0.25, 0), the second cell of the bottom row.
        Vector2 start = new Vector2(x * size.x, 1 - size.y - y * size.y);
        Vector2 min = new Vector2(start.x, start.y + size.y);
        Vector2 max = new Vector2(start.x + size.x, start.y);
        Vector2 max2 = new Vector2(start.x + size.x, start.y + size.y);
        // The UV order matches the vertices: bottom-left, top-left, bottom-right, top-right.
        mesh.uv = new Vector2[] { start, min,  max ,max2};
    }

    // Update is called once per frame
    void Update () {
        if (Time.frameCount%8 == 0)
        {//设定播放速度
            
            if (meshRenderer.sortingLayerName != LayerName)
            {
                meshRenderer.sortingLayerName = LayerName;
                meshRenderer.sortingOrder = LayerSortNum;
            }

            int sqrtFrame = aniArray.Length;
            // aniArray holds sheet cell indices in play order; the modulo below wraps frameIndex
            // back to 0 after the last entry.
            int showIndex = aniArray[frameIndex];
            setUVPosition(showIndex, mesh);//刷新UV坐标
            frameIndex++;
            frameIndex %= sqrtFrame;
        }

    }
}
