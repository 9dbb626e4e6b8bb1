/*
 * Holds inspector data for one scarf: its tag, main-menu sprite, in-game material and style, plus
 * length and start/end widths for single and multiple scarves.
 */
using UnityEngine;

public class twScarfShowControl : MonoBehaviour {
    //图标
    public ScarfEffectTag _scarfTag;   //方便读数据时方便找特效素材(贴图名称和TAG相同)
    public Sprite _scarfMainMenuTexture;
    public Material _scarfGameMaterial;
    public InGameScarfStyle scarfstyle;

    private ScarfRecord _oridata;

    [Header("Ingame Scarf Param")]
    public int singleScarfLength = 15;
    public float fsingleScarfStartWidth = 0.4f;
    public float fsingleScarfEndWidth = 0.8f;
    public int multiScarfLength = 15;
    public float fmultiScarfStartWidth = 0.2f;
    public float fmultiScarfEndWidth = 0.4f;

}
