/*
 * Scrolls the rules view horizontally by a fixed step when its arrow buttons are pressed.
 */
using UnityEngine;
using UnityEngine.UI; 

public class rulesScreenScript : MonoBehaviour {
	
	public Scrollbar horizontalScrollBar;
	//variables
	private float scrollingSpeed = 0.1f;
	
	
	void OnEnable()
	{
	}
	//----------------------------------------------------------------------------
	public void handleArrowButtons(string eventName)
	{
		EventManage.SharedInstance.buttonClick ();
		// Any name other than "Right" scrolls left, a tenth of the scrollbar range per press.
		if(eventName == "Right")
		{
			horizontalScrollBar.value += scrollingSpeed;
		}
		else
		{
			horizontalScrollBar.value -= scrollingSpeed;
		}
	}
}
