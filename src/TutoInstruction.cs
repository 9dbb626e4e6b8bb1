/*
 * The tutorial text box: the instruction's text and picture, and a validation mark shown once the
 * step is done. ChangeText shows a new instruction (hiding the mark) and sets isDisplayed; the
 * second argument tells it is the last instruction, which the box shows the same way.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutoInstruction : MonoBehaviour {

	public Text InstructionText;
	public Image InstructionPicture;
	public GameObject ValidateMark;

	public bool isDisplayed = false;

	public void ChangeText(string text, bool isLast)
	{
		InstructionText.text = text;
		ValidateMark.SetActive(false);
		isDisplayed = true;
	}

	public void ChangePicture(Sprite picture)
	{
		InstructionPicture.sprite = picture;
		InstructionPicture.enabled = picture != null;
	}

	public void PlayValidateTuto()
	{
		ValidateMark.SetActive(true);
	}
}
