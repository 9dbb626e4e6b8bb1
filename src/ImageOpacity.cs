/*
 * Replaces the Image colour set in the editor with one fixed RGBA value when the component starts.
 */
using UnityEngine;
using UnityEngine.UI;
using Safe;

[RequireComponent(typeof(Image))]
public class ImageOpacity : MonoBehaviour
{
    public ImageOpacity()
    {
    }

    // Use this for initialization
    void Start()
    {
        var image = GetComponent<Image>();
        image.color = new Color(0.32941177f, 0.32941177f, 0.32941177f, 0.5019608f);
    }
}
