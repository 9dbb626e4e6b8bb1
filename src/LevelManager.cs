/*
 * Static access point for the level. Awake records the newest instance, destroying an earlier
 * one's object, and finds the LevelContrainer and LevelGenerator among its children. The getters
 * forward to the container and its camera for the viewport, scroll speed and prefabs.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {

    static LevelManager m_instance = null;
    LevelContrainer m_levelcontrainer;//游戏关卡的最大容器,保存了关卡相关的所有信息
    LevelGenerator m_levelgenerator;

    public static LevelManager GetInstance()
    {
        return m_instance;
    }

    public LevelCamera.viewPortStru GetViewPort()
    {
        return m_levelcontrainer.levelcamera.ViewPortParam;
    }
    public GameObject GetLevelPrefab(string skey)
    {
        // An empty key returns null without a lookup; a null key throws here on Length.
        if (skey.Length <= 0) return null;

        return m_levelcontrainer.GetPrefab( skey);
    }
    public float GetScrollingSpeed()
    {
        return m_levelcontrainer.levelcamera.ScrollingSpeed;
    }
    void Awake()
    {
        if(m_instance != null)
        {
            Destroy(m_instance.gameObject);
        }

        m_instance = this;

        m_levelcontrainer = this.gameObject.GetComponentInChildren<LevelContrainer>();
        m_levelgenerator = this.gameObject.GetComponentInChildren<LevelGenerator>();

    }
	void Start () {
	
	}
	// Update is called once per frame
	void Update () {
	
	}
}
