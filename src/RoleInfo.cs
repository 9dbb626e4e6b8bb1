/*
 * Holds RoleMode entries keyed by role id, loads them from a JSON file through SharePrefs and
 * writes them back with save. The JSON uses the keys/values list shape of Serialization<string,
 * RoleMode>, which JsonUtility can read. The static instance loads the file when the class is
 * first used.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RoleInfo
{
    public Dictionary<string, RoleMode> _roles;

    private string filename = "roadtobeking.txt";

    public static RoleInfo instance = new RoleInfo();

    public RoleInfo()
    {
        string data = SharePrefs.Load2(filename);
        _roles = new Dictionary<string, RoleMode>();
        ParseJson(data);
    }

    public RoleInfo(string jsonData)
    {
        _roles = new Dictionary<string, RoleMode>();
        ParseJson(jsonData);
    }


    /// <summary>
    /// Returns null for an unknown id instead of throwing.
    /// </summary>
    public RoleMode getRole(string roleId)
    {
        if (_roles.ContainsKey(roleId))
        {
            return _roles[roleId];
        }
        return null;
    }

    /// <summary>
    /// A missing file makes Load2 return null, which lands here, so the empty dictionary from the
    /// constructor is kept.
    /// </summary>
    private void ParseJson(string jsonData)
    {
        if (string.IsNullOrEmpty(jsonData))
        {
            Debug.LogError("role is null or empty");
            return;
        }

        Dictionary<string, RoleMode> dict = JsonUtility.FromJson<Serialization<string, RoleMode>>(jsonData).ToDictionary();

        _roles = dict;
    }

    /// <summary>
    /// An empty role set is not written, so save never replaces the file with an empty dictionary.
    /// </summary>
    public void save()
    {
        if (_roles.Count <= 0)
        {
            return;
        }
        string js = JsonUtility.ToJson(new Serialization<string, RoleMode>(_roles));

        SharePrefs.SaveJson(js, this.filename);
    }
}
