/*
 * On the status icon's animated parent. AchievementButton queues the icon of the row's next level in
 * NextSprite and plays the upgrade animation, whose event calls ShowNextSprite when the icon is
 * hidden, so the icon changes mid-animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementButtonAnim : MonoBehaviour
{
	public Image StatusIcon;
	public Sprite NextSprite;

	// Animation event of Achievements_IconStatus_Upgrade.
	public void ShowNextSprite()
	{
		if (NextSprite != null)
		{
			StatusIcon.sprite = NextSprite;
		}
	}
}
