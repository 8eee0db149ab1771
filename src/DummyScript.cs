using UnityEngine;
using UnityEngine.SceneManagement;

public class DummyScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Clears every saved key, including coins and win counts, before Splash loads.
		PlayerPrefs.DeleteAll ();
		SceneManager.LoadScene ("Splash");
	}
	
}
