/*
 * Watches MainController's gameOver flag, or the GameOver button, and then switches once to the
 * results view. It disables each player's parent object, enables the menu camera, swaps the
 * game-over panel in for the in-game one, writes scores and leaf counts, and shows a win or lose
 * banner for each side. Quit and RestartGame are public entry points; restarting reloads the
 * PlayField scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameOverScreen : MonoBehaviour {

    MainController controller;
    public GameObject redWin;
    public GameObject redLose;
    public GameObject blueWin;
    public GameObject blueLose;

    public Text player1Score;
    public Text player2Score;
    public Text player1Leaves;
    public Text player2Leaves;

    public Camera menuCamera;

    public GameObject gameOverUI;
    public GameObject ingameUI;

    /// <summary>
    /// One-shot guard, so the results view is built only once.
    /// </summary>
    bool hasTriggedGameOver = false;

    // Use this for initialization
    void Start ()
    {
        redWin.SetActive(false);
        redLose.SetActive(false);
        blueWin.SetActive(false);
        blueLose.SetActive(false);
        GameObject controllerObject = GameObject.Find("MainController");
        if (controllerObject)
        {
            controller = controllerObject.GetComponent<MainController>();
        }

        gameOverUI.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () {
        if (hasTriggedGameOver)
            return;

        // Without a MainController, neither the flag nor the button can open the screen.
        if (controller)
        {
            if (controller.gameOver || Input.GetButtonDown("GameOver"))
            {
                TriggerGameOverScreen();
            }
        }
	}

    void TriggerGameOverScreen()
    {
        hasTriggedGameOver = true;

        // Disable all players
        foreach(PlayerController player in  GameObject.FindObjectsOfType<PlayerController>())
        {
            // Disables the player's parent, taking the whole player hierarchy out of play.
            player.transform.parent.gameObject.SetActive(false);
        }

        menuCamera.enabled = true;

        // Show game over screen
        gameOverUI.SetActive(true);
        ingameUI.SetActive(false);

        if (controller)
        {
            // GetScore is likesLimit minus likes, so fewer likes means a higher score.
            player1Score.text = ":" + controller.GetScore(1);
            player2Score.text = ":" + controller.GetScore(2);
            player1Leaves.text = ":" + controller.GetNumLeaves(1);
            player2Leaves.text = ":" + controller.GetNumLeaves(2);
            // Player 1 maps to the red banners and player 2 to the blue ones. A tie shows both win
            // banners, and the higher score otherwise wins.
            if (controller.GetScore(1) == controller.GetScore(2))
            {
                redWin.SetActive(true);
                blueWin.SetActive(true);
            }
            else if (controller.GetScore(1) > controller.GetScore(2))
            {
                redWin.SetActive(true);
                blueLose.SetActive(true);
            }
            else
            {
                redLose.SetActive(true);
                blueWin.SetActive(true);
            }
        }
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void RestartGame()
    {
        SceneManager.LoadScene("PlayField");
    }
}
