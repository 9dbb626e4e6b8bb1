/*
 * Adds timed stops to a Navigator. While paused, the object holds still, and dig-in or dig-out
 * animations and sounds play at each change. Either the timer pauses it every PauseEvery seconds,
 * or, with PauseAtWayPoint set, outside code calls PauseNavigator and the timer only ends the
 * pause.
 */
using UnityEngine;
using System.Collections;

public class PausingNavigator : Navigator {

    public float PauseEvery = 2;
    public float PauseTime = 0.5f;

    private float timer = 0;

    private bool paused = false;
    public bool isPaused { get { return paused; } set { paused = value; } }

    public bool PauseAtWayPoint;
    private bool skipNextPause;

    public override void FixedUpdate()
    {
		if(twGameManager.GetGameManager().CurrentGameStatus == twGameManager.GameStatus.Playing)
		{
	
			timer += Time.fixedDeltaTime;
			// In waypoint mode the timer is not cleared here, so the pause ends once the time
			// since the last ResetTimer reaches PauseTime.
			if (paused && timer >= PauseTime)
			{
				paused = false;
				if (!PauseAtWayPoint)
					timer = 0.0f;

				StartCoroutine(RoutineEnnemyDigOut());
			}
			else if (!paused && timer >= PauseEvery && !PauseAtWayPoint)
			{
				paused = true;
				timer = 0;

				StartCoroutine(RoutineEnnemyDigIn());
			}
		}
        if (NavigationPath != null && !paused && twGameManager.GetGameManager().CurrentGameStatus == twGameManager.GameStatus.Playing)
        {
            if (!initialProgressRead)
            {
                currentProgress = InitialProgress;
            }

            gameObject.transform.position = NavigationPath.GetNavigatorPosition(this);
        }
    }

    public void ResetTimer()
    {
        timer = 0;
    }

    /// <summary>
    /// Example: a call with true pauses and arms the skip, the next call only disarms it, and the
    /// call after that pauses again.
    /// </summary>
    public void PauseNavigator(bool shouldSkipNext)
    {
        if (!skipNextPause)
        {
            isPaused = true;
            StartCoroutine(RoutineEnnemyDigIn());
			if(shouldSkipNext)
				skipNextPause = true;
        }
        else
        {
            skipNextPause = false;
        }
    }

    public IEnumerator RoutineEnnemyDigOut()
    {
        // Waits one frame, then plays the state on each child Animator that has it on layer 0,
        // then waits one more frame before the sound.
        yield return null;
        Animator[] anims = GetComponentsInChildren<Animator>();
        for (int i = 0; i < anims.Length; i++)
        {
            if (anims[i].HasState(0, Animator.StringToHash("PausingEnemy_GetOut")))
            {
                anims[i].Play("PausingEnemy_GetOut");
            }
        }
        yield return null;

        //Play Sound
        SoundManager.GetSoundManager().PlayEnnemyDigOut();
    }
    public IEnumerator RoutineEnnemyDigIn()
    {
        yield return null;
        Animator[] anims = GetComponentsInChildren<Animator>();
        for (int i = 0; i < anims.Length; i++)
        {
            if (anims[i].HasState(0, Animator.StringToHash("PausingEnemy_GetIn")))
            {
                anims[i].Play("PausingEnemy_GetIn");
            }
        }
        yield return null;

        //Play Sound
        SoundManager.GetSoundManager().PlayEnnemyDigIn();
    }
}
