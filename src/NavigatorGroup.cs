/*
 * Spreads the starting progress of a list of navigators along their paths when play begins, in one
 * of three modes set by CurrentGroupMode. Start writes each navigator's InitialProgress, and
 * WrapProgress folds values above 1 back into range, turning a ping-pong navigator round as it
 * does.
 */
using UnityEngine;
using System.Collections.Generic;

public class NavigatorGroup : MonoBehaviour
{
	public enum GroupMode {
		RandomGroup = 0,
		Equidistant = 1,
		KeepSpacing = 2
	}

	public List<Navigator> navigators;
	public GroupMode CurrentGroupMode = GroupMode.Equidistant;

	// Use this for initialization
	public void Start ()
	{
		if( Application.isPlaying ){
			if( CurrentGroupMode == GroupMode.RandomGroup ){

				foreach( Navigator nav in navigators ) {
					if( nav != null ){
						nav.InitialProgress = Random.Range(0.0f, 1.0f);
					}else{
						Debug.LogWarning("Null navigator in pattern.");
					}
				}
			}else if( CurrentGroupMode == GroupMode.Equidistant ){
				// Equidistant mode picks one random start, then gives each non-null navigator
				// 1/Count more. With 4 navigators and a start of 0.6, they get 0.6, 0.85, 0.1 and
				// 0.35 after wrapping.
				float i = Random.Range(0.0f, 1.0f);

				foreach( Navigator nav in navigators ) {
					if( nav != null ){
						nav.InitialProgress = WrapProgress(nav, i);
						i += (1/(float)navigators.Count);
					}else{
						Debug.LogWarning("Null navigator in pattern.");
					}

				}
			}else if( CurrentGroupMode == GroupMode.KeepSpacing ){
				// KeepSpacing adds one shared random offset to each navigator's preset
				// InitialProgress, so the gaps set beforehand are kept.
				float i = Random.Range(0.0f, 1.0f);

				foreach( Navigator nav in navigators ) {
					if( nav != null ){
						nav.InitialProgress = WrapProgress(nav, nav.InitialProgress + i);
					}
					
				}
			}
		}
	}

	// A progress past the end starts over from 0; on a ping-pong path it comes back from the end instead, the navigator
	// turned round.
	float WrapProgress( Navigator nav, float progress ){
		if( progress > 1.0f ){
			progress %= 1f;
			if( nav.NavigationPath.CurrentNavigationMode == NavigationPath.NavigationMode.PingPong ){
				// Example on a ping-pong path: 1.3 becomes 0.3 and then 0.7, with the direction
				// reversed.
				progress = 1f - progress;
				if( nav.CurrentNavigatorDirection == Navigator.NavigatorDirection.Forward ){
					nav.CurrentNavigatorDirection = Navigator.NavigatorDirection.Backward;
				}else{
					nav.CurrentNavigatorDirection = Navigator.NavigatorDirection.Forward;
				}
			}
		}
		return progress;
	}
}
