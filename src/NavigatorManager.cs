/*
 * Keeps one instance alive across scene loads and destroys any later copies. It holds the enemy
 * move speed and pushes a new speed to every Navigator when the difficulty changes.
 */
using UnityEngine;

public class NavigatorManager : MonoBehaviour {

    private static NavigatorManager selfHook = null;

    public static NavigatorManager GetNavigatorManager()
    {
        return selfHook;
    }

    // Use this for initialization
    void Start () {
        if (selfHook == null)
        {
            selfHook = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public float MoveSpeedIncrease;
    public float BaseMoveSpeed = 2.0f;
    public float CurrentMoveSpeed = 0.0f;

    public void UpdateDifficulty()
    {
		float temp = Mathf.Pow(twGameManager.GetGameManager().CoeffDifficulty, twGameManager.GetGameManager().CurrentDifficulty/2.0f);
        // Example: coefficient 2, difficulty 2, increase 0.5 and base 2 give temp 2, exp e^-0.5 ≈
        // 0.61 and speed ≈ 4.21. At difficulty 0 the division gives negative infinity, so exp is
        // 0.
        float exp = Mathf.Exp(-1 / (temp * twGameManager.GetGameManager().CurrentDifficulty * MoveSpeedIncrease));
        CurrentMoveSpeed = BaseMoveSpeed + (MoveSpeedIncrease + exp)*2.0f;

        Navigator[] allNavigators = FindObjectsOfType<Navigator>();
        foreach (Navigator navigator in allNavigators)
        {
            navigator.MoveSpeed = CurrentMoveSpeed;
        }
    }
    public void ResetDifficulty()
    {
        // Only the stored value changes; existing Navigators keep their current speed.
        CurrentMoveSpeed = BaseMoveSpeed;
    }
}
