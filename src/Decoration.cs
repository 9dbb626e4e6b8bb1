/*
 * Plays an animation and a sound on a scenery piece when the hero passes through it. The animator
 * controller comes from the current level element. If no Animator exists yet, the first hero
 * contact only adds one, so the animation plays from the next contact.
 */
using UnityEngine;

public class Decoration : MonoBehaviour {

    public enum DecorationType
    {
        Grass,
        Leaf,
        Tree
    }
    /// <summary>
    /// Picks the sound: Grass and Leaf each have one, while Tree plays its animation silently.
    /// </summary>
    public DecorationType TypeDecoration;

    LevelElement levelElement;

	// Use this for initialization
	public void Start () 
	{
        // Start assumes the game manager and scrolling level already exist and does not check them
        // for null.
        levelElement = twGameManager.GetGameManager().ScrollingLevel.LevelElement;
        if(levelElement.DecorationRuntimeAnimatorController != null)
        {
            // No Animator is added when the level has no decoration controller.
            gameObject.AddComponent<Animator>().runtimeAnimatorController = levelElement.DecorationRuntimeAnimatorController;
        }
	}
	
	public void OnTriggerEnter2D (Collider2D col) 
	{
	    if(col.GetComponent<twHero>() != null)
        {
            Animator anim = GetComponent<Animator>();
            if(anim == null)
            {
                // This null check covers a trigger that fires before Start has set levelElement.
                if(levelElement != null && levelElement.DecorationRuntimeAnimatorController != null)
                {
                    gameObject.AddComponent<Animator>().runtimeAnimatorController = levelElement.DecorationRuntimeAnimatorController;
                }
            }
            else
            {
                // The animation flag is set before the sound, and only when an Animator already
                // exists.
                anim.SetBool("playAnimation", true);
                if(TypeDecoration == DecorationType.Grass)
                {
                    SoundManager.GetSoundManager().PlayGrassNoise();     
                }
                else if(TypeDecoration == DecorationType.Leaf)
                {
                    SoundManager.GetSoundManager().PlayLeafNoise();
                }

            }

        }
	}
}
