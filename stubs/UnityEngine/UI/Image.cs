// Stand-in for the Unity engine: UnityEngine.UI.Image and RawImage; they keep what is set on them.
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		public Sprite sprite { get; set; }

		float m_FillAmount = 1f;
		public float fillAmount
		{
			get { return m_FillAmount; }
			set { m_FillAmount = Mathf.Clamp01(value); }
		}

		// Sizes the rect to the sprite's pixel size, as Unity does at the default 100 pixels per unit.
		public void SetNativeSize()
		{
			if (sprite == null)
				return;
			RectTransform rt = rectTransform;
			rt.anchorMax = rt.anchorMin;
			rt.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
		}
	}

	public class RawImage : MaskableGraphic
	{
	}
}
