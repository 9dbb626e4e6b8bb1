/*
 * Serializable I2dfxAnimSetBase settings that hold three 0 to 1 values, with _falpha starting at
 * 1; CanAnimated always returns true.
 */
using UnityEngine;
using DG.Tweening;

[System.Serializable]
public class I2dfxAnimSetStoneFx : I2dfxAnimSetBase
{
	[Range (0, 1)]
	public float	_intostone	;
	
	[Range (0, 1) ]
	public float	_deep		;
	
	[Range (0, 1) ]
	public float	_falpha	= 1;
	
	public void SetDuration(float fduration)
	{

	}
	
	public void SetEase(Ease easetype)
	{
		
	}
	
	public bool CanAnimated()
	{
		return true;
	}
	
	public void ShowAnimParam(bool bAnimated)
	{
		
	}
			 
	
}
