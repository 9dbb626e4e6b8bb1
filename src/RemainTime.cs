/*
 * Counts down to the next free reward video. Enabling the object starts a coroutine that, once a
 * second, recomputes the seconds left. It then switches between a seconds label with its image
 * shown and a free label with the particle reference enabled.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class RemainTime : MonoBehaviour {

    public Text       remaintxt;
    public Image    remainImage;

    public twUIParticleSinglePosRef ParticleSinglePosRef;
	// Use this for initialization
	void Start () {
        
    }

    void myStart()
    {
    }

    void OnEnable()
    {
        StartCoroutine(waitForOneSecond());
    }

    void OnDisable()
    {
        
    }

    /// <summary>
    /// Does nothing when no AdsManager instance exists. Each enable starts a new coroutine.
    /// </summary>
    public IEnumerator waitForOneSecond()
    {
        if (AdsManager.Instance)
        {
            
                int miao = 1;
                // Runs while the value is not negative, so it stops one step after reaching zero
                // and leaves the free state shown.
                while (miao>=0)
                {
                    // Example: sp_gap 30 and 12 seconds since _videoTime leave 18.
                    miao = AdsManager.Instance.sp_gap - (int)(Time.realtimeSinceStartup - AdsManager.Instance._videoTime);
                
                    if (miao > 0)
                    {
                        this.remaintxt.gameObject.SetActive(true);
                        this.remaintxt.text = miao + "秒";
                        remainImage.gameObject.SetActive(true);
                        ParticleSinglePosRef.enabled = false;

                    }
                    else
                    {
                        this.remaintxt.text = "免费";
                        remainImage.gameObject.SetActive(false);
                        ParticleSinglePosRef.enabled = true;
                    }
                    yield return new WaitForSeconds(1);
                }
            
            
        }  
    }
}
