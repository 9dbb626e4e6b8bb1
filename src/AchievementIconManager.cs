/*
 * The icon of each achievement, by achievement id, for the popups that name an achievement.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementIconManager : MonoBehaviour
{
    public static AchievementIconManager Instance = null;

    [Tooltip("! Ids and icons must be in the same order !")]
    public List<string> AchievementIds = new List<string>();
    [Tooltip("! Ids and icons must be in the same order !")]
    public List<Sprite> AchievementsIcons = new List<Sprite>();

    private Dictionary<string, Sprite> data = new Dictionary<string, Sprite>();

    void Start ()
    {
        // Instance is set only in Start, so before the first Start runs it stays null and callers
        // find no manager.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);

            // Each id is paired with the icon at the same index, and every id must appear once,
            // because Dictionary.Add throws on a repeated key.
            for (int idCount = 0; idCount < AchievementIds.Count; idCount++)
                data.Add(AchievementIds[idCount], AchievementsIcons[idCount]);
        }
        else
        {
            // Only this component is removed; its game object stays.
            Destroy(this);
        }
    }

    public Sprite GetAchievementSprite(string achievementId)
    {
        // An unknown id gives null.
        if (data.ContainsKey(achievementId))
            return data[achievementId];
        return null;
    }
}
