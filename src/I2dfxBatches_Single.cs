/*
 * Holds at most one Image or SpriteRenderer. AddObject fills the list's first slot or overwrites
 * it, so the list never grows past one entry.
 */
using UnityEngine;
using System.Collections.Generic;
using UI = UnityEngine.UI;

// For single Object group [For fewer object group in one]
[System.Serializable]
public class I2dfxBatches_Single : I2dfxBatchOperateBase {
	// ImageObject list.
	public List<Component>	lsgo;
	
	public I2dfxBatches_Single()
	{
		lsgo	= new List<Component>();
	}
		 
	/// <summary>
	/// Adds the object.
	/// </summary>
	/// <param name='go'>
	/// Go.
	/// </param>
	public void AddObject(Component go)
	{
		// The check compares exact runtime types, so a subclass of Image or SpriteRenderer is also
		// rejected. go must not be null, since GetType is called on it.
		if (go.GetType() != typeof(UI.Image) && go.GetType() != typeof(SpriteRenderer) )
		{	// type check............
			return;
		}
		
		if ( lsgo.Count <= 0 )
		{
			lsgo.Add(go);
		}
		else 
		{
			lsgo[0] = go;
		}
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
