/*
 * Keeps sprites and their names in two parallel lists that Unity can serialize, and rebuilds a
 * name-to-sprite dictionary from them on demand. AddElement appends to both lists together, and
 * InitDictionary must run before dictSprites is read, since Unity does not serialize dictionaries.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SpriteSerialize 
{
    public Dictionary<string, Sprite> dictSprites = new Dictionary<string, Sprite>();
    public List<Sprite> lsSprite = new List<Sprite>();
    public List<string> lsSpriteName = new List<string>();

    public SpriteSerialize()
    {

    }

    public void AddElement(string sName,Sprite sp)
    {
        if (sp == null || string.IsNullOrEmpty(sName))
        {
            return;
        }
        lsSpriteName.Add(sName);
        lsSprite.Add(sp);
    }

    public void InitDictionary()
    {
        // On a count mismatch, the dictionary is left as it was, not cleared.
        if(lsSprite.Count != lsSpriteName.Count)
        {
            Debug.LogError("InitDictionary failed ,count not matched!");
            return;
        }

        dictSprites.Clear();
        for (int i = 0, icount = lsSprite.Count; i < icount; i++)
        {
            Sprite sp = null;
            // A duplicate name keeps the first sprite and logs each later one; for example, names
            // a, b, a give two entries.
            if (dictSprites.TryGetValue(lsSpriteName[i], out sp))
            {
                Debug.Log("SpriteContainer--重复key值 " + lsSpriteName[i]);
            }
            else
            {
                dictSprites.Add(lsSpriteName[i], lsSprite[i]);
            }
        }
    }

}
