// Stand-in for the Unity engine: renderers, meshes, materials, sprites and textures; nothing is drawn, each keeps what is set on it.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }
		public Material sharedMaterial { get; set; }

		// Unity gives the renderer its own copy of the shared material on first use.
		public Material material
		{
			get
			{
				if (sharedMaterial != null && !sharedMaterial.m_Instance)
					sharedMaterial = new Material(sharedMaterial) { m_Instance = true };
				return sharedMaterial;
			}
			set { sharedMaterial = value; }
		}

		/// <summary>
		/// MeshRenderer, LineRenderer and TrailRenderer keep this zero-size box at the object's
		/// position whatever they hold, while Unity's bounds cover the drawn geometry.
		/// </summary>
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;

		// The world box of the sprite's quad under the transform.
		public override Bounds bounds
		{
			get
			{
				if (sprite == null) return new Bounds(transform.position, Vector3.zero);
				Bounds local = sprite.bounds;
				Vector3 lo = local.min, hi = local.max;
				Bounds world = new Bounds(transform.TransformPoint(lo), Vector3.zero);
				world.Encapsulate(transform.TransformPoint(new Vector3(lo.x, hi.y, 0f)));
				world.Encapsulate(transform.TransformPoint(new Vector3(hi.x, lo.y, 0f)));
				world.Encapsulate(transform.TransformPoint(hi));
				return world;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class LineRenderer : Renderer
	{
		Vector3[] m_Positions = new Vector3[0];

		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;

		public void SetVertexCount(int count) { Array.Resize(ref m_Positions, Math.Max(0, count)); }

		public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }

		public void SetWidth(float start, float end)
		{
			startWidth = start;
			endWidth = end;
		}
	}

	public class TrailRenderer : Renderer
	{
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }

		public Mesh mesh
		{
			get
			{
				// Gives the shared mesh itself, so edits reach every filter sharing it; Unity's
				// mesh getter first swaps in the filter's own copy.
				if (sharedMesh == null) sharedMesh = new Mesh();
				return sharedMesh;
			}
			set { sharedMesh = value; }
		}
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public int[] triangles { get; set; } = new int[0];
		/// <summary>
		/// Set only by RecalculateBounds; Unity's bounds can be assigned and are recalculated when
		/// triangles are assigned.
		/// </summary>
		public Bounds bounds { get; private set; }

		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { bounds = new Bounds(); return; }
			Bounds b = new Bounds(vertices[0], Vector3.zero);
			foreach (Vector3 v in vertices) b.Encapsulate(v);
			bounds = b;
		}
	}

	public class Material : Object
	{
		internal bool m_Instance;

		public Material() { }
		public Material(Material source)
		{
			name = source.name;
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	// A sprite is a rectangle of a texture with a pivot; its local quad measures rect / pixelsPerUnit.
	public sealed class Sprite : Object
	{
		Sprite() { }

		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			return new Sprite
			{
				texture = texture,
				rect = rect,
				pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
				pixelsPerUnit = pixelsPerUnit,
				name = texture != null ? texture.name : ""
			};
		}

		public Bounds bounds
		{
			get
			{
				Vector2 size = rect.size / pixelsPerUnit;
				Vector2 center = (rect.size * 0.5f - pivot) / pixelsPerUnit;
				return new Bounds(center, size);
			}
		}

		public Vector2[] vertices
		{
			get
			{
				Bounds b = bounds;
				Vector3 lo = b.min, hi = b.max;
				return new[] { new Vector2(lo.x, hi.y), new Vector2(hi.x, hi.y), new Vector2(lo.x, lo.y), new Vector2(hi.x, lo.y) };
			}
		}

		public Vector2[] uv
		{
			get
			{
				float w = texture != null && texture.width > 0 ? texture.width : rect.width;
				float h = texture != null && texture.height > 0 ? texture.height : rect.height;
				float u0 = rect.xMin / w, u1 = rect.xMax / w, v0 = rect.yMin / h, v1 = rect.yMax / h;
				return new[] { new Vector2(u0, v1), new Vector2(u1, v1), new Vector2(u0, v0), new Vector2(u1, v0) };
			}
		}

		public ushort[] triangles => new ushort[] { 0, 1, 3, 3, 2, 0 };
	}

	public sealed class TextMesh : Component
	{
		public string text { get; set; } = "";
		public float characterSize { get; set; } = 1f;
	}
}
