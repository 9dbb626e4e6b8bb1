/*
 * Holds the enemies registered by PausingEnnemy and, when CalculateSoundEffect is called during
 * play, sets the pausing sound source volume from the main camera's height relative to the nearest
 * of them. One static instance is kept.
 */
using System.Collections.Generic;
using UnityEngine;

public class PausingSoundManager : MonoBehaviour
{
    public static PausingSoundManager Manager = null;

    public List<Ennemy> CurrentPausingEnnemies = new List<Ennemy>();

    public float MinVolume = 0.5f;

    [Tooltip("The sound will play at full volume begining to this height")]
    public float LowFullY = -5;
    [Tooltip("The sound will begin to play at the weakest volume if the hero is under this height")]
    public float LowWeakY = -10;

    public float HighFullY = 3;
    public float HighWeakY = 5;

    /// <summary>
    /// Later duplicates remove only this component; a root instance survives scene loads.
    /// </summary>
    public void Awake()
    {
        if (Manager == null)
        {
            Manager = this;
            if (transform.parent == null)
            {
                DontDestroyOnLoad(gameObject);
            }
        }
        else
        {
            Destroy(this);
        }
    }

    public void CalculateSoundEffect()
    {
        if (twGameManager.GetGameManager().CurrentGameStatus == twGameManager.GameStatus.Playing)
        {
            float volume = 0;

            foreach (Ennemy al in CurrentPausingEnnemies)
            {
                float tmpVol = 0;

                float ypos = Camera.main.transform.position.y;
                float yEnn = al.transform.position.y;

                // Full volume inside the band, with a linear fade outside it down to 0 at LowWeakY
                // or HighWeakY; with an enemy at y 0, a camera at y −6 gives 4 / 5 = 0.8.
                if (ypos < HighFullY + yEnn && ypos > LowFullY + yEnn)
                {
                    tmpVol = 1;
                }
                else if (ypos < LowFullY + yEnn && ypos >= LowWeakY + yEnn)
                {
                    tmpVol = (ypos - (LowWeakY + yEnn)) / Mathf.Abs(LowWeakY - LowFullY);
                }
                else if (ypos > HighFullY + yEnn && ypos <= HighWeakY + yEnn)
                {
                    tmpVol = ((HighWeakY + yEnn) - ypos) / Mathf.Abs(HighWeakY - HighFullY);
                }

                volume = Mathf.Max(volume, tmpVol);
            }

            // Unlike the alternation manager, an empty or out-of-range list explicitly silences
            // the source, and the loop is never started here.
            if (volume > 0)
            {
                SoundManager.GetSoundManager().SetPausingSourceVolume(volume);
            }
            else
            {
                SoundManager.GetSoundManager().SetPausingSourceVolume(0);
            }
        }
    }
}
