using UnityEngine;

public class SamePlayer : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// This only logs the name of whatever the object hits in 2D physics.
	/// </summary>
	void OnCollisionEnter2D (Collision2D col)
	{
		Debug.Log (col.gameObject.name);
	}
}
