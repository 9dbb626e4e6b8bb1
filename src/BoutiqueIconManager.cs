/*
 * Builds a lookup from achievement name to icon sprite and keeps one persistent instance of it.
 * Start pairs the two inspector lists by index into the dictionary, and GeInterfaceSprite reads
 * from that dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoutiqueIconManager : MonoBehaviour
{
    public static BoutiqueIconManager Instance = null;

    [Tooltip("! Names and icon must be in the same order !")]
    public List<string> AchievementNames = new List<string>();
    [Tooltip("! Names and icon must be in the same order !")]
    public List<Sprite> AchievementsIcons = new List<Sprite>();

    private Dictionary<string, Sprite> data = new Dictionary<string, Sprite>();

    // Use this for initialization
    void Start ()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);

            // Pairing goes by index, so an icon list shorter than the name list throws here, and a
            // repeated name makes Add throw.
            for(int nameCount = 0; nameCount < AchievementNames.Count; nameCount++)
                data.Add(AchievementNames[nameCount], AchievementsIcons[nameCount]);
          }
        else
        {
            // Only this component is removed; its GameObject stays in the scene.
            Destroy(this);
        }
    }

    public Sprite GeInterfaceSprite(string iconName)
    {
        if (data.ContainsKey(iconName))
            return data[iconName];
        // Unknown names give null rather than throwing.
        return null;
    }
}
