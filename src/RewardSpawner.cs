/*
 * Flies the rewards that chests throw out. A chest adds the reward with its target position, its
 * full scale and its distance to the target, at one index of the four lists. Each frame the reward
 * moves towards its target at SpawnSpeed and grows from half to full scale as it nears it; at the
 * target its colliders are enabled again, so the hero can pick it up, and it leaves the lists. A
 * reward destroyed on the way (its pattern recalled, the level left) just leaves the lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class RewardSpawner : MonoBehaviour
{
	public static RewardSpawner instance = null;

	[Tooltip("Units per second")]
	public float SpawnSpeed = 15f;

	public List<GameObject> spawningRewards = new List<GameObject>();
	public List<Vector3> spawningTargets = new List<Vector3>();
	public List<Vector3> spawningScaleTargets = new List<Vector3>();
	public List<float> spawningInitialDistances = new List<float>();

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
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

	void Update()
	{
		for (int i = spawningRewards.Count - 1; i >= 0; i--)
		{
			GameObject reward = spawningRewards[i];
			if (reward == null)
			{
				RemoveAt(i);
				continue;
			}

			Transform tr = reward.transform;
			tr.position = Vector3.MoveTowards(tr.position, spawningTargets[i], SpawnSpeed * Time.deltaTime);

			float distanceLeft = Vector3.Distance(tr.position, spawningTargets[i]);
			// 0 at the chest and 1 at the target: a reward halfway there is at three quarters of its scale.
			float progress = spawningInitialDistances[i] > 0 ? 1f - distanceLeft / spawningInitialDistances[i] : 1f;
			tr.localScale = Vector3.Lerp(spawningScaleTargets[i] * 0.5f, spawningScaleTargets[i], progress);

			if (distanceLeft <= 0f)
			{
				foreach (Collider2D coll in reward.GetComponentsInChildren<Collider2D>())
				{
					coll.enabled = true;
				}
				RemoveAt(i);
			}
		}
	}

	void RemoveAt(int i)
	{
		spawningRewards.RemoveAt(i);
		spawningTargets.RemoveAt(i);
		spawningScaleTargets.RemoveAt(i);
		spawningInitialDistances.RemoveAt(i);
	}
}
