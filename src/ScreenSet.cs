using UnityEngine;

public class ScreenSet : MonoBehaviour
{
	//Scales the RectTransform to fit the screen. it should be applied on the Rect transform of 
	//canvas. Make sure the canvas should be of screen space overlay
	public GameObject Board;
	//The board change their size according to their screen resolution.
	void Start()
	{
        Debug.Log("Camera ratio = " + ((float)Screen.height / Screen.width));
        // Height over width, compared with exact float equality, so only exactly matching ratios
        // rescale the board; any other ratio keeps the scene scale. A 1920x1080 landscape screen
        // gives 0.5625, which maps to a 0.85 height scale.
        float cameraRratio = (float)Screen.height / Screen.width;
        if(cameraRratio == 0.6f)
        {
            Board.gameObject.transform.localScale = new Vector3(1, 0.91f, 1); //for 1560 landscape
        }
        else if(cameraRratio == 0.5620609f)
        {
            Board.gameObject.transform.localScale = new Vector3(1, 0.85f, 1); //for 1200 landscape
        }
        else if(cameraRratio == 0.5862069f)
        {
            Board.gameObject.transform.localScale = new Vector3(1, 0.88f, 1); //for 1280 landscape
        }
        else if (cameraRratio == 0.625f)
        {
            Board.gameObject.transform.localScale = new Vector3(1, 0.95f, 1); // for 1600 landscape
        }
        else if (cameraRratio == 0.75f)
        {
            Board.gameObject.transform.localScale = new Vector3(1, 1.13f, 1); // for 960 landscape
        }
        else if (cameraRratio == 0.5625f)
        {
            Board.gameObject.transform.localScale = new Vector3(1, 0.85f, 1); // for 1200 landscape
        }
    }
}
