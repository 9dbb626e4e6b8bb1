/*
 * Timed item that launches BallCount bouncing balls from the camera position when it starts on the
 * hero, and destroys them when its duration ends. The ball count comes from a per-level table,
 * while duration handling is in DurationItem. Equipping again while one exists resets the existing
 * timer instead of adding a copy.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

#pragma warning disable 0108 // to remove warning on "new"

public class ReboundBall : DurationItem {



	[Header ("ReboundBall")]
	public float BallSpeed;

	[Range(1,10)]
	public int[] BallCountPerLevel = new int[5];

	public int BallCount = 1;

	public ReboundCollider ReboundBallPrefab;

	private List<ReboundCollider> balls = new List<ReboundCollider>();

	/*
	 * Instance descriptor of the ReboundBall bonus
	 * Spawn a number of balls that will bounce off the edge of the screen or any enemies in it 
	 * Killing all enemies on their way. 
	 */
	protected  override void Start ()
	{
		// The flag is captured before base.Start runs, so the ball-count table is applied
		// according to the flag as it was on entry, whatever the base does to it.
		bool levelAlreadyChecked = levelChecked;
		base.Start ();

		if (!levelAlreadyChecked && upgradeLevel < 6) {
			if (upgradeLevel == 0) {
				BallCount = BallCountPerLevel [0];
			} else {
				BallCount = BallCountPerLevel [upgradeLevel - 1];
				Debug.Log ("ReboundBall.Start - Ballcount " + BallCount);
			}
			GetComponent<StringInfo> ().parameters.Add (BallCount.ToString());
			LevelIsChecked ();
		}
		// Called on every Start, but UseItem spawns balls only when this object has a twHero.
		UseItem ();
	}


	protected  override void EndTimer ()
	{
		// Balls are destroyed before base.EndTimer so that none outlive the item.
		foreach(ReboundCollider r in balls)
			Destroy (r.gameObject);
		balls.Clear ();
		base.EndTimer ();
	}


	public void UseItem()
	{
		if (GetComponent<twHero> () != null)
		{
			Debug.Log ("ReboundBall.useItem - ballCount " + BallCount);
			for(int i=0;i< BallCount;i++)
			{
				ReboundCollider pb = (ReboundCollider)Instantiate(ReboundBallPrefab);
				pb.transform.position = Camera.main.transform.position;
				pb.BallSpeed = BallSpeed;
				pb.Item = this;
				balls.Add (pb);
			}
		}
	}

	public override Items Equip (twHero h)
	{

		if (h.GetComponent<ReboundBall> () == null) {
			ReboundBall rb = (ReboundBall)base.Equip (h);
			rb.ReboundBallPrefab = this.ReboundBallPrefab;
			rb.BallSpeed = this.BallSpeed;
			rb.BaseDuration = this.BaseDuration;
			rb.BallCount = this.BallCount;
			Debug.Log ("ReboundBall.Equip - rb ballCount " + rb.BallCount+ " this.ballcount " + BallCount);
			rb.LevelIsChecked ();
			return rb;
		} else {
			// Repeat pickups only call ResetTimer with this BaseDuration, then return null.
			h.GetComponent<ReboundBall> ().ResetTimer (BaseDuration);
		}


		return null;

	}
	public override StringInfo GetNextLevelStringInfo ()
	{
		if (upgradeLevel < MaxLevel) {
			StringInfo si = gameObject.AddComponent<StringInfo> ();
			si.parameters.Add (durationPerLevel[upgradeLevel].ToString());
			si.parameters.Add (BallCountPerLevel[upgradeLevel].ToString());
			return si;
		}
		return null;
	}
}
