/*
 * A serializable record of one role, with id, name, lv and totalLv stored by JsonUtility.
 */
using UnityEngine;

[System.Serializable]
public class RoleMode
{
    [SerializeField]
    public string id;
    [SerializeField]
    public string name;
    [SerializeField]
    public int lv;
    [SerializeField]
    public int totalLv;
}
