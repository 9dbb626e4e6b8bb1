/*
 * Bootstrap scene: Awake sets a 50 fps target, portrait-only autorotation and quality level index
 * 0, Start disables multi-touch, and the first FixedUpdate loads the title scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadMainScene : MonoBehaviour
{
    bool isLoading;

    private void Awake()
    {
        Application.targetFrameRate = 50;

        Screen.autorotateToLandscapeLeft = false;
        Screen.autorotateToLandscapeRight = false;
        Screen.autorotateToPortraitUpsideDown = true;
        Screen.autorotateToPortrait = true;
        Screen.orientation = ScreenOrientation.AutoRotation;
        QualitySettings.SetQualityLevel(0);
    }

    private void Start()
    {
        Input.multiTouchEnabled = false;
    }
    public void FixedUpdate()
    {
        if(!isLoading)
        {
            // FixedUpdate can run again before the new scene replaces this one, so the flag keeps
            // the load request to a single call.
            isLoading = true;
            Application.LoadLevel("Init_Title");
        }
    }

    private void OnHideUnity(bool isGameShown)
    {
        Debug.Log("Is game showing? " + isGameShown);
    }
}
