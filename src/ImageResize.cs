/*
 * Each frame, moves the progress image's right anchor to fillAmount across its parent; Start
 * caches that image's RectTransform and both images' sizes first.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ImageResize : MonoBehaviour
{
    public RawImage imageProgress;
    public Image imageBackGround;

    [Range(0, 1)]
    public float fillAmount;

    private RectTransform rtrans;

    private Vector2 newValue = Vector2.zero;
	private Vector2 vtFull = Vector2.zero;
	private Vector2 vtProgress = Vector2.zero;

    void Start ()
    {
        rtrans = imageProgress.GetComponent<RectTransform>();
		vtFull = imageBackGround.GetComponent<RectTransform> ().sizeDelta;
		vtProgress = imageProgress.GetComponent<RectTransform> ().sizeDelta;
	}

    void Update()
    {
		vtProgress.x = vtProgress.x * fillAmount;
        // Example: fillAmount 0.25 gives anchorMax (0.25, 1), a quarter of the way across the
        // parent.
        rtrans.anchorMax= new Vector2(fillAmount, 1);
    }

}
