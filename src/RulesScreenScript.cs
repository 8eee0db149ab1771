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
		if(eventName == "Right")
		{
			float _temp = scrollingSpeed;
			horizontalScrollBar.value += _temp;
		}
		else
		{
			float _temp = -scrollingSpeed;
			horizontalScrollBar.value += _temp;
		}
	}
}
