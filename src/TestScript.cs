/*
 * F1 plays and F2 stops the assigned Animation; both actions are also public for callers.
 */
using UnityEngine;

public class TestScript : MonoBehaviour {
	public Animation anim;

	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.F1)) {
			playAnimation ();
		}

		if (Input.GetKeyDown (KeyCode.F2)) {
			stopAnimation ();
		}
	}


	public void playAnimation(){
		anim.Play ();
	}
	public void stopAnimation(){
		anim.Stop ();
	}
}
