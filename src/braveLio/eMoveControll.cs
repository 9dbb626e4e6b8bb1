/*
 * Keeps its object wandering. On Start it makes sure a point mover with speed 5 is present. Each
 * move then targets a random point in the upper half of the level view, and the completion
 * callback starts the next move, so the movement never ends.
 */
using UnityEngine;
using DG.Tweening;

namespace braveLio{
public class eMoveControll : MonoBehaviour {

    eMoveBase m_movement;
	Rect moveArea;
	// Use this for initialization
	void Awake () {
		moveArea = new Rect();
		
	}
	
	// Use this for initialization
	void Start () {
		InitMovementComponent();
		StartMove();
	}

    void InitMovementComponent()
    {
        eMovePointStraight comp = gameObject.GetComponent<eMovePointStraight>();
        if (comp == null)
        {
            comp = gameObject.AddComponent<eMovePointStraight>();
        }
		m_movement = comp;
		m_movement.MoveSpeed = 5f;		
    }

    //no loop move
    void StartMove()
    {
		SetMoveArea();

		eMovePointStraight movecomp = (eMovePointStraight)m_movement;
		// GetParam hands back the mover's own parameter object, so these edits change it in place
		// before SetParam reads it.
		eMovePointStraight.MovePSParam movepram = (eMovePointStraight.MovePSParam)movecomp.GetParam();
		movepram.onMoveComplete = OnMoveComplete;
		movepram.ease = Ease.InOutQuad;
		RadomPosInArea(ref movepram.vtObjective);
		movecomp.SetParam(movepram);
		movecomp.StartMove();
    }

	void RadomPosInArea(ref Vector3 vtObjective){
		vtObjective.z = 0f;
		vtObjective.x = Random.Range(moveArea.x,moveArea.x + moveArea.width);
		// Y runs from the top down by half the view height; e.g. topborder 10 and viewport height
		// 20 give a y between 0 and 10.
		vtObjective.y = Random.Range(moveArea.y - moveArea.height,moveArea.y);
	}

	public void OnMoveComplete(){
		StartMove();
		
	}
    #region 数据处理相关

	void SetMoveArea(){
		LevelCamera.viewPortStru viewport = LevelManager.GetInstance().GetViewPort();
		moveArea.Set(viewport.leftborder,viewport.topborder,viewport.width,viewport.height/2f);
	}
   #endregion
	// Update is called once per frame
	void Update () {
	
	}
}
}
