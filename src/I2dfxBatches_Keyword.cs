/*
 * Collects, from goRoot and all its descendants, the Image or SpriteRenderer components on objects
 * whose name contains keyword, or every such component when keyword is "*". GetAllObjects sets the
 * match-all mode and rebuilds the list. AddObject appends extra entries by hand, and GetObjects
 * returns the list itself rather than a copy.
 */
using UnityEngine;
using System.Collections.Generic;
using UI= UnityEngine.UI;

#region KEY_WORD
/*
 起訖位置關鍵字使用方式(角色模型)
設置在GameObject的Name中
右手 => RightHand
左手 => LeftHand
頭頂 => Head
 
例如:
RightHandFire01
RightHandFire02
RightHandFire03
LeftHandFire01
LeftHandFire02
LeftHandFire03 
	
 */
#endregion

/// <summary>
/// Getcomponent by root and Keyword
/// </summary>
[System.Serializable]
public class I2dfxBatches_Keyword : I2dfxBatchOperateBase {
	private const string 	MatchAllKeyword = "*";
	
	// root gameobject
	public GameObject		goRoot	;
	
	// keyword
	public string			keyword = string.Empty;
	
	// ImageObject list.
	public List<Component>	lsgo;
	
	// Match all flag.
	private bool			bMatchAll;
	
	public I2dfxBatches_Keyword()
	{
		lsgo	= new List<Component>();
	}
	
	/// <summary>
	/// Gets all image objects.
	/// </summary>
	public void GetAllObjects()
	{
		if (keyword.Equals(MatchAllKeyword) ) {
			bMatchAll = true;
		}
		else {
			bMatchAll = false;
		}
		
		// With no root or an empty keyword the list is left as it was, not cleared.
		if ( (goRoot != null) && (!string.IsNullOrEmpty(keyword)) )
		{
			lsgo.Clear();
			GetObjectByKeyword( goRoot.transform );
		}
	}
	
	/// <summary>
	/// Gets the object by keyword.
	/// </summary>
	/// <param name='trans'>
	/// Transform
	/// </param>
	private void GetObjectByKeyword (Transform trans)
	{
		UI.Image image = trans.gameObject.GetComponent<UI.Image>();
		SpriteRenderer sprite = trans.gameObject.GetComponent<SpriteRenderer>();
		
		// An object holding both an Image and a SpriteRenderer contributes only its Image.
		if(image != null) {
			if ( bMatchAll ) {
				lsgo.Add(image);
			}
			else if( trans.gameObject.name.Contains(keyword) ) 
			{	// equalse keyword...
				// Matching is a case-sensitive substring test: "RightHand" matches
				// "RightHandFire01" but not "LeftHandFire01", while "Hand" matches both.
				lsgo.Add(image);
			}
		}
		else if( sprite != null )
		{
			if ( bMatchAll ) 
			{
				lsgo.Add(sprite);
			}
			else if ( trans.gameObject.name.Contains(keyword) )
			{
				lsgo.Add(sprite);
			}
		}
		
		// Depth-first: each node is added before its children, and children are visited in index
		// order, so list order follows the hierarchy.
		for(int i = 0; i < trans.childCount; i++)
		{
			GetObjectByKeyword( trans.GetChild(i) );
		}
	}
	
	/// <summary>
	/// Adds the object.
	/// </summary>
	/// <param name='go'>
	/// Go.
	/// </param>
	public void AddObject(Component go)
	{
		// Same exact-type check as in I2dfxBatches_Single. There is no duplicate check, so the
		// same component can be added twice.
		if (go.GetType() != typeof(UI.Image) && go.GetType() != typeof(SpriteRenderer) )
		{	// type check............
			return;
		}
		
		lsgo.Add(go);
	}
	
	
	/// <summary>
	/// Gets the objects.
	/// </summary>
	/// <returns>
	/// The objects.
	/// </returns>
	public List<Component> GetObjects()
	{
		return lsgo;
	}
	
	/// <summary>
	/// Clears the objects.
	/// </summary>
	public void ClearObjects()
	{
		lsgo.Clear();
	}

}
