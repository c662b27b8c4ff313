/*
 * Waits for the "Wave1" button, or an outside call to StartGame, and then hands the view from the
 * menu camera to every player's camera. It then hides this menu and activates the first child of
 * its parent.
 */
using UnityEngine;

public class StartMenu : MonoBehaviour {
    public bool started;	
    public Camera menuCamera;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	    if (!started)
	    {
	        if (Input.GetButtonDown("Wave1"))
	        {
	            StartGame();
	        }
	    }
    }

    public void StartGame()
    {
        started = true;
        PlayerController[] players = GameObject.FindObjectsOfType<PlayerController>();
        for (int i = 0; i < players.Length; i++)
        {
            players[i].transform.parent.GetComponentInChildren<Camera>().enabled = true;
            players[i].transform.parent.GetComponentInChildren<ThirdPersonCamera>().lerp = true;
            // Each player camera starts from the menu camera's pose, and ThirdPersonCamera's lerp
            // flag then eases it to its follow position.
            players[i].transform.parent.GetComponentInChildren<Camera>().transform.position = menuCamera.transform.position;
            players[i].transform.parent.GetComponentInChildren<Camera>().transform.rotation = menuCamera.transform.rotation;
        }
        menuCamera.enabled = false;
        // Once the menu is deactivated, its Update no longer runs.
        gameObject.SetActive(false);
        // Which object gets activated depends only on sibling order in the scene.
        transform.parent.GetChild(0).gameObject.SetActive(true);
    }

    public void Quit()
    {
        Application.Quit();
    }

}
