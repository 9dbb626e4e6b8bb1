// Stand-in for the Unity engine: UnityEngine.UI.Graphic and MaskableGraphic, the base of every UI element that draws.
using System.Collections;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	[RequireComponent(typeof(CanvasRenderer))]
	public abstract class Graphic : UIBehaviour
	{
		public virtual Color color { get; set; } = Color.white;
		public bool raycastTarget { get; set; } = true;

		public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }

		// The nearest canvas above (or on) this object.
		public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }

		public CanvasRenderer canvasRenderer
		{
			get
			{
				CanvasRenderer cr = GetComponent<CanvasRenderer>();
				return cr != null ? cr : gameObject.AddComponent<CanvasRenderer>();
			}
		}

		int m_FadeId;

		// Fades the rendered alpha (the CanvasRenderer's, not color) to alpha over duration seconds.
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			m_FadeId++;
			if (duration <= 0f || !gameObject.activeInHierarchy)
			{
				canvasRenderer.SetAlpha(alpha);
				return;
			}
			StartCoroutine(FadeAlpha(m_FadeId, canvasRenderer.GetAlpha(), alpha, duration));
		}

		IEnumerator FadeAlpha(int id, float from, float to, float duration)
		{
			float elapsed = 0f;
			while (elapsed < duration)
			{
				yield return null;
				if (id != m_FadeId)
					yield break;
				elapsed += Time.deltaTime;
				canvasRenderer.SetAlpha(Mathf.Lerp(from, to, elapsed / duration));
			}
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}
}
