/*
 * Keeps one persistent root object: if Singleton's instance is already set, Awake destroys this
 * object at once; otherwise it calls SetAsPersistant.
 */
using UnityEngine;
using UnityEngine.UI;

public class twUICanvasPrefabRoot : Singleton<twUICanvasPrefabRoot> 
{
    void Awake()
    {
        if(Singleton<twUICanvasPrefabRoot>.instance != null)
        {
            DestroyImmediate(gameObject);
            return;
        }

        SetAsPersistant();
    }

    void Start()
    {
    }
    void Update()
    {
    }
}
