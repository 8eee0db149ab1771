/*
 * Displays a passed message, and destroys its own panel object on close.
 */
using UnityEngine;

using UnityEngine.UI;

public class TroubleShootingScript : MonoBehaviour {
	public Text text;

	public void showText(string str){
		text.text = str;
	}
	public void closeThisPanel(){
		Destroy (this.gameObject);
	}


}
