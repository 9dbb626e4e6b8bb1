/*
 * On the status icon's animated parent. AchievementButton queues the icon of the row's next level in
 * NextSprite before it plays the upgrade animation.
 */
using UnityEngine;

public class AchievementButtonAnim : MonoBehaviour
{
	public Sprite NextSprite;
}
