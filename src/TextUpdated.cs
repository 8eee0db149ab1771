/*
 * Localizes the Text on its own object. The string is looked up in GameControler's textData under
 * this object's name, and the font follows the isEnglishLanguage flag. Start adds the Text to
 * AllTextObjects and applies the text once, and setText applies it again when called. For
 * non-English, the text is filtered and converted through UnicodeToKrutidev.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextUpdated : MonoBehaviour {
	public static TextUpdated instance;
	public Font hindiFont;
	public Font EnglishFont;
	public Text gametext;

	void Awake() {

		gametext = GetComponent<Text>();
		hindiFont = GameControler.SharedInstance.HindiFont;
		EnglishFont = GameControler.SharedInstance.EnglishFont;
	}
	void Start(){
		// Any exception, such as a missing name key in textData, is only logged, and the text
		// keeps its previous content.
		try{
			GameControler.SharedInstance.AllTextObjects.Add(GetComponent<Text>());
				GetComponent<Text>().text = GameControler.SharedInstance.textData["resultObject"][gameObject.name][0].ToString();
			if(!(GameControler.SharedInstance.isEnglishLanguage)){
				GetComponent<Text>().font = hindiFont;
				UnicodeText();
			}else{
            	GetComponent<Text>().font = EnglishFont;
        		}
		}catch(System.Exception ex){
			Debug.LogError("Error  = "+ex.ToString());
		}
    }
	public void setText(){
		GetComponent<Text>().text =
			GameControler.SharedInstance.textData["resultObject"][gameObject.name][0].ToString();
		if (!(GameControler.SharedInstance.isEnglishLanguage))
		{
			GetComponent<Text>().font = hindiFont;
			UnicodeText();
		}
		else
		{
			GetComponent<Text>().font = EnglishFont;
		}
    }
	void UnicodeText()
	{
		string sourceString = string.Empty;
		for (int i = 0; i < gametext.text.Length; i++)
		{
			char character = gametext.text[i];
			int number = character;
			// Two specific character codes are dropped; every other character is copied in order
			// before conversion.
			if (number == 2364) continue;
			if (number == 58) continue;
			sourceString += character;
		
		}
		gametext.text= UnicodeToKrutidev.UnicodeToKrutiDev(sourceString);
		
		
	} 
}
