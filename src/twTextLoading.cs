/*
 * Animates a loading label by appending dots to the Text's original content, one more every 0.4
 * seconds, cycling from none up to eight.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class twTextLoading : MonoBehaviour {
    private const float timestep = 0.4f;
    private const int maxloading = 8;

    private Text _souccetext;
    private string oritext;

    void Awake()
    {
        _souccetext = GetComponent<Text>();
        if (_souccetext != null)
        {
            // The text as authored is kept once, so each cycle rebuilds from it rather than from
            // the dotted text.
            oritext = _souccetext.text;
        }
    }

	// Use this for initialization
	void OnEnable ()
    {
        StartCoroutine(LoadingProc());
	}

    IEnumerator LoadingProc()
    {
        int icurloading = 0;
        string show = string.Empty;
        string add = string.Empty;
        while (true)
        {
            if (icurloading > 0)
            {
                add += ".";
            }
            show = oritext + add;
            _souccetext.text = show;
            yield return new WaitForSeconds(timestep);
            // Trace: counts 0 to 8 show 0 to 8 dots; after eight dots the count reaches 9 and
            // resets, so one full cycle is nine steps, 3.6 seconds.
            icurloading++;
            if (icurloading > maxloading)
            {
                icurloading = 0;
                add = string.Empty;
                show = oritext;
            }
        }
    }
	
	void OnDisable () 
    {
	
	}
}
