using UnityEngine;

using UnityEngine.UI;

public class country : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void ClickCountry(GameObject item){
		// The click is ignored when no DropdownManager exists, and the item needs a CountryName
		// Text child.
		if(DropdownManager.SharedInstance !=null)
		{
			string countryname = item.transform.Find("CountryName").gameObject.GetComponent<Text>().text;
	

			DropdownManager.SharedInstance.ClickOnCountry(countryname);
		}
	}
}
