/*
 * Shows the selectedButton object while the left mouse button is pressed together with the
 * btngetcoin or btngift input in the same frame, and hides it on the matching release.
 */
using UnityEngine;

using UnityEngine.UI;

public class Buttoneffect : MonoBehaviour {
	public GameObject selectedButton;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0))
		{
			if(Input.GetButtonDown("btngetcoin"))
			{
				selectedButton.SetActive(true);
			}else if(Input.GetButtonDown("btngift")){
				selectedButton.SetActive(true);
			}
		}
		if(Input.GetMouseButtonUp(0))
		{
			if(Input.GetButtonUp("btngetcoin"))
			{
				selectedButton.SetActive(false);
			}else if(Input.GetButtonUp("btngift")){
				selectedButton.SetActive(false);
			}
		}

	}
}
