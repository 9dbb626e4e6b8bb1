/*
 * Swings the object endlessly about the world Z axis with DOTween when it starts.
 */
using UnityEngine;
using DG.Tweening;

public class DropShadowAnim : MonoBehaviour
{
    public float radius = 0.15f;
    public float maxAngle = 30f;
    public float period = 2f;

    /// <summary>
    /// The target's transform cache for this game object.
    /// </summary>
    private Transform trans;
    private float localAxisRotation;
    private float angle;

    // Use this for initialization
    void Start()
    {
        trans = transform;
        
        Tween t1 = trans.DORotate(new Vector3(0, 0, 30f), 2f, RotateMode.WorldAxisAdd);
        Sequence mySequence = DOTween.Sequence();
        Tween t2 = trans.DORotate(new Vector3(0, 0, -60f), 2f, RotateMode.WorldAxisAdd);
        // The sequence holds a turn of -60 degrees added over two seconds, and SetLoops(-1, Yoyo)
        // plays it forward and then backward without end.
        mySequence.Append(t2);
        mySequence.Play().SetLoops(-1, LoopType.Yoyo);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
