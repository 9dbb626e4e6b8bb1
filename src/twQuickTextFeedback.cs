/*
 * Floating "+amount" popups for collected currency, taken from a pool. setValue sets the currency
 * icon and text. attachTo moves the popup onto the UI canvas over a world position and plays its
 * animation. Update returns the popup to its pool once both lifetime phases have passed.
 */
using UnityEngine;
using UnityEngine.UI;

public class twQuickTextFeedback : MonoBehaviour
{

    private float currentTime;
    public float lifetimePhase1 = 3f;
    public float lifetimePhase2 = 3f;
    public Text text;
    public Image imgCurrency;

    public float maxSizeMultiplier = 2f;
    public float timeToMaxSize = 1f;
    public float oscillationFactor = 1f;
    int score;

    RectTransform RectTransform;
    Vector3 baseAnimPos;

    Vector3 phase2Target;
    bool phase2Started;

    Transform tr;


    /// <summary>
    /// Resets the timer, so a reused pooled popup needs this call or Update would recall it at
    /// once.
    /// </summary>
    public void attachTo(Vector3 worldPosition)
    {
        tr.SetParent(Singleton<twUIManager>.Instance.UICanvas.transform);
        tr.localScale = Vector3.one;

        currentTime = 0;
        phase2Started = false;

        RectTransform gameCanvasRecTransform = Singleton<twUIManager>.Instance.UICanvas.gameObject.GetComponent<RectTransform>();

        Vector2 viewportposition = (Vector2)Camera.main.WorldToViewportPoint(worldPosition);
        // Viewport coordinates run 0 to 1, so scaling by the canvas size and subtracting half
        // gives an offset from the canvas centre: viewport (0.75, 0.5) on a 1080 by 1920 canvas
        // gives (270, 0).
        Vector3 newPosition       = new Vector3(viewportposition.x * gameCanvasRecTransform.sizeDelta.x - gameCanvasRecTransform.sizeDelta.x * 0.5f,
                                                viewportposition.y * gameCanvasRecTransform.sizeDelta.y - gameCanvasRecTransform.sizeDelta.y * 0.5f,
                                                1);

        RectTransform.anchoredPosition3D = newPosition;

        GetComponentInChildren<Animator>().Play("Feedback_Score_PopUp");
    }

    void Awake()
    {
        tr = transform;
        tr.localScale = Vector3.one;

        RectTransform = GetComponent<RectTransform>();
    }

    public void setValue(VirtualCurrency.CurrencyType type,int _score)
    {
        imgCurrency.sprite = SpriteContainer.GetSprite(VirtualCurrency.GetVirtualCurrencyIcon(type));
        score = _score;
        text.text = "+" + score.ToString();
    }

    void OnDisable()
    {
        // Puts the default sprite back whenever the popup is disabled.
        imgCurrency.sprite = SpriteContainer.GetSprite("bd_chibang_itemAreabg");
    }

    void Update()
    {
        currentTime += Time.deltaTime;
        // With both phases at their default 3 seconds, the popup is recalled 6 seconds after
        // attachTo.
        if (currentTime >= lifetimePhase1 + lifetimePhase2)
        {
            GetComponent<PoolObject>().RecallSelf();
            tr.localScale = Vector3.one;
        }
        else if (currentTime >= lifetimePhase1)
        {
            
        }
    }

    /// <summary>
    /// Recalls every object in the twVirualCurrencyFeedback pool at once.
    /// </summary>
    public static void RecallQuickTextFeedback()
    {
        foreach (PoolObject obj in PoolManager.GetPoolManager().twVirualCurrencyFeedback.Objects)
        {
            obj.RecallSelf();
        }
    }
}
