/*
 * Holds the form input fields and copies their text into public strings when the UI asks. Some
 * values also go into PlayerPrefs. updateValues saves the login or registration fields to
 * PlayerPrefs keys, and it skips empty passwords and email ids after logging them. Intance gives
 * other scripts access to the one instance.
 */
using UnityEngine;
using UnityEngine.UI;


public class UserAllDetails_Script : MonoBehaviour {

	public static UserAllDetails_Script Intance;
	public InputField MobileInput,PanInput,AadharInput,AccountInput,AddressInput,referalCodeInpute;
	public InputField userDetailLoginIDInput,userDetailPasswordInput,userDetailEmialIdInput;
	public InputField userDetailNewreistraionLoginIDInput,userDetailNewreistraionPasswordInput,InappScreenEnterAmountInpute;
	public InputField ForgotPasswordPannalEmailInpute;

	public string MobileNo,PanNo,AadharNo,AccountNo,Address,referalCode;
	public string userDetailLoginID,	userDetailPassword,	userDetailEmialId;
	public string userDetailNewreistraionLoginID, userDetailNewreistraionPassword, InappScreenEnterAmountValue;
	public string ForgotPasswordPannalEmail;

	public Text referalCodetext,PromotionalAdsMsg,InviteAdsMsg;
	public Image PromotionalAdsImage, InviteAdsImage;

	// Use this for initialization
	void Start () {
		// Intance is set in Start, so it stays null for any caller that runs before this object's
		// first frame.
		Intance = this;
	}
	
	public void GetUserDetails(){
		MobileNo = MobileInput.text;
		PanNo = PanInput.text;
		AadharNo = AadharInput.text;
		Address = AddressInput.text;
		AccountNo = AccountInput.text;
		// An empty mobile field leaves any stored MobileNo unchanged.
		if(MobileInput.text!=string.Empty){
			PlayerPrefs.SetString("MobileNo",MobileInput.text);
		}
		Debug.LogError("MobileNo : "+PlayerPrefs.GetString("MobileNo"));
	}

	public void LoginScreenGetUserDetails(){
		userDetailLoginID = userDetailLoginIDInput.text;
		userDetailPassword = userDetailPasswordInput.text;
		// The registration strings are filled from the login inputs here, not from the
		// registration fields.
		userDetailNewreistraionLoginID = userDetailLoginIDInput.text;
		userDetailNewreistraionPassword = userDetailPasswordInput.text;
		userDetailEmialId= userDetailEmialIdInput.text;
	}
	public void ForgetPasswordGetEmailDetails(){
		ForgotPasswordPannalEmail = ForgotPasswordPannalEmailInpute.text;
	}
	public void EnterInRefrealcode(){
		referalCode = referalCodeInpute.text;
	}
	public void InappScreenEnterValue()
	{
		InappScreenEnterAmountValue = InappScreenEnterAmountInpute.text;
	}
	/// <summary>
	/// Only "login" and "register" are handled; any other name changes nothing.
	/// </summary>
	public void updateValues(string formName){
		switch (formName) {
		case "login":
			string password = userDetailPasswordInput.text;
			if(password == string.Empty){
				Debug.LogError ("Please enter password");
			}else{
				PlayerPrefs.SetString ("password", password);
			}

			string loginId = userDetailLoginIDInput.text;
			if(loginId == string.Empty){
				Debug.LogError ("Please enter emailId1");
			}else{
				PlayerPrefs.SetString ("emailId", loginId);
			}

			break;

		case "register":
			string username = userDetailNewreistraionLoginIDInput.text;
			if(username == string.Empty){
				string nameTemp = "Guest";
				// An empty name becomes "Guest" plus an integer from 10000 to 89999, for example
				// Guest23456. Unlike password and email, the name is always saved to fbname.
				nameTemp += UnityEngine.Random.Range(10000, 90000);
				username = nameTemp;
			}
			PlayerPrefs.SetString ("fbname", username);


			string passwordReg = userDetailNewreistraionPasswordInput.text;
			if(passwordReg == string.Empty){
				Debug.LogError ("Please enter password");
			}else{
				PlayerPrefs.SetString ("password", passwordReg);
			}

			string emailId = userDetailEmialIdInput.text;
			if(emailId == string.Empty){
				Debug.LogError ("Please enter emailId2");
			}else{
				PlayerPrefs.SetString ("emailId", emailId);
			}
			break;
		default:
			break;
		}

	}
}
