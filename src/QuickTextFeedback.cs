/*
 * Floating "+score" popups for killed enemies and reached milestones, taken from the ScoreUIFeedback
 * pools. setValue gives the amount to the run's score and shows it. attachTo moves the popup onto
 * the UI canvas over a world position and plays its animation. Update returns the popup to its pool
 * once both lifetime phases have passed. twQuickTextFeedback is the currency twin.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuickTextFeedback : MonoBehaviour
{
    private float currentTime;
    public float lifetimePhase1 = 3f;
    public float lifetimePhase2 = 3f;
    public Text text;

    int score;

    RectTransform rectTransform;
    Transform tr;

    void Awake()
    {
        tr = transform;
        tr.localScale = Vector3.one;

        rectTransform = GetComponent<RectTransform>();
    }

    /// <summary>
    /// Adds the amount to the score (ScoreManager applies the jauge multiplier) and shows it, e.g.
    /// "+150".
    /// </summary>
    public void setValue(int _score)
    {
        score = _score;
        ScoreManager.GetScoreManager().AddScore(score);
        text.text = "+" + score.ToString();
    }

    /// <summary>
    /// Resets the timer, so a reused pooled popup needs this call or Update would recall it at
    /// once.
    /// </summary>
    public void attachTo(Vector3 worldPosition)
    {
        tr.SetParent(Singleton<twUIManager>.Instance.UICanvas.transform);
        tr.localScale = Vector3.one;

        currentTime = 0;

        RectTransform gameCanvasRecTransform = Singleton<twUIManager>.Instance.UICanvas.gameObject.GetComponent<RectTransform>();

        // Viewport (0.75, 0.5) on a 1080 by 1920 canvas gives (270, 0) from the canvas centre.
        Vector2 viewportposition = (Vector2)Camera.main.WorldToViewportPoint(worldPosition);
        rectTransform.anchoredPosition3D = new Vector3(viewportposition.x * gameCanvasRecTransform.sizeDelta.x - gameCanvasRecTransform.sizeDelta.x * 0.5f,
                                                       viewportposition.y * gameCanvasRecTransform.sizeDelta.y - gameCanvasRecTransform.sizeDelta.y * 0.5f,
                                                       1);

        GetComponentInChildren<Animator>().Play("Feedback_Score_PopUp");
    }

    void Update()
    {
        currentTime += Time.deltaTime;
        if (currentTime >= lifetimePhase1 + lifetimePhase2)
        {
            GetComponent<PoolObject>().RecallSelf();
            tr.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Recalls every object of both score popup pools at once.
    /// </summary>
    public static void RecallQuickTextFeedback()
    {
        foreach (PoolObject obj in PoolManager.GetPoolManager().ScoreUIFeedback.Objects)
        {
            obj.RecallSelf();
        }
        foreach (PoolObject obj in PoolManager.GetPoolManager().ScoreUIFeedbackSlashing.Objects)
        {
            obj.RecallSelf();
        }
    }
}
