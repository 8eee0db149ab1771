using UnityEngine;


/// <summary>
/// Holds the four colour group objects and the active player for other game logic to read.
/// </summary>
public class PlayerContainer : MonoBehaviour
{
    public GameObject redGroup;
    public GameObject yellowGroup;

    public GameObject greenGroup;
    public GameObject blueGroup;

    /// <summary>
    /// Starts null until some other script assigns the player whose turn it is.
    /// </summary>
    public GameObject currentPlayer = null;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

}
