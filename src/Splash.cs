/*
 * Starts loading the MainMenu scene asynchronously and sets the game state to MAINMENU without
 * waiting for the load.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Splash : MonoBehaviour {
	
	public Sprite secondSprite;
	public GameObject loading;
    AsyncOperation async;
    bool isloaded;
    // Use this for initialization
    void Start () {
      SceneManager.LoadSceneAsync("MainMenu");
      GameControler.current.gameStates = GameStates.MAINMENU;
    }
}
