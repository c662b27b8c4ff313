using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Likes are a penalty. Reaching likesLimit ends the game, and score is the limit minus likes.
/// </summary>
public class MainController : MonoBehaviour {
    
    public LeafCounterScript leafCounter;
    public Slider playerOneSlider;
    public Slider playerTwoSlider;
    public TextController textController;
    public WaveScript playerOneWaver;
    public WaveScript playerTwoWaver;

    private int likesLimit = 960;
    /// <summary>
    /// Losing likes.
    /// </summary>
    private int likeLosingRate = 5;
    private int startLikes;

    public bool gameOver;

    public int playerOneLikes;
    public int playerTwoLikes;

    private bool playerOneWaved;
    private bool playerTwoWaved;

    private string textCloseEnough = "Perfect waving!";
    private string textFarAway = "Wave closer to the gate!";
    private string textNotWaving = "You didn't wave to the mayor! >:(";
    private string textLeaves1 = "Lost ";
    private string textLeaves2 = " likes";

    // Use this for initialization
    void Start ()
    {
        playerOneLikes = startLikes;
        playerTwoLikes = startLikes;
    }
	
	// Update is called once per frame
	void Update ()
    {
		//check if player has won/lost && cancel all other functions
        UpdateSliders();

        // Once the game is over, limits are no longer checked.
        if (gameOver)
        {

        }
        else if (playerOneLikes >= likesLimit)
        {
            gameOver = true;
        }
        else if (playerTwoLikes >= likesLimit)
        {
            gameOver = true;
        }
    }

    private void UpdateSliders()
    {
        // Sliders only move upward toward the likes, at likeLosingRate per frame, and never
        // overshoot.
        if (playerOneSlider.value < playerOneLikes)
        {
            playerOneSlider.value += likeLosingRate;
            if (playerOneSlider.value > playerOneLikes)
            {
                playerOneSlider.value = playerOneLikes;
            }
        }
        if (playerTwoSlider.value < playerTwoLikes)
        {
            playerTwoSlider.value += likeLosingRate;
            if (playerTwoSlider.value > playerTwoLikes)
            {
                playerTwoSlider.value = playerTwoLikes;
            }
        }
    }

    /// <summary>
    /// Checks the waving.
    /// </summary>
    /// <param name="playerNumber">Player number.</param>
    public void CheckWaving(int playerNumber)
    { 
        //get the appropriate waver depending on the number & inputted waveinfo
        if (playerNumber == 2)
        {
            WavingState result = playerTwoWaver.GetWaveInfo();
            if (result == WavingState.CloseEnough)
            {
                playerTwoWaved = true;
                textController.AddToScene(1, textCloseEnough);
            }
            else if (result == WavingState.FarAway)
            {
                textController.AddToScene(1, textFarAway);
            }
            else if (result == WavingState.NotWaving)
            {
                textController.AddToScene(1, textNotWaving);
            }
        }
        else if (playerNumber == 1)
        {
            WavingState result = playerOneWaver.GetWaveInfo();
            if (result == WavingState.CloseEnough)
            {
                playerOneWaved = true;
                textController.AddToScene(2, textCloseEnough);
            }
            else if (result == WavingState.FarAway)
            {
                textController.AddToScene(2, textFarAway);
            }
            else if (result == WavingState.NotWaving)
            {
                textController.AddToScene(2, textNotWaving);
            }
        }
    }

    /// <summary>
    /// Checks the events that every player has, based on how many leaves he has.
    /// </summary>
    /// <param name="playerNumber">Player number.</param>
    public bool CheckLikes(int playerNumber)
    {
        //set how many likes this player gets based on his leaves
        int leaves = leafCounter.GetLeaves(playerNumber);

        //save the leaves in case the likes are halfed with waving.
        int realLeaves = leaves;

        // A wave is used up by one check, whether or not it halved the leaves.
        if (playerNumber == 1)
        {
            if (playerOneWaved)
            {
                //player waved --> halve the leaves
                leaves = leaves / 2;
            }
            //reset wave check to false
            playerOneWaved = false;
            playerOneLikes += leaves;
            // Likes are capped at likesLimit, so GetScore never goes below 0.
            if (playerOneLikes > likesLimit)
            {
                playerOneLikes = likesLimit;
            }
            textController.AddToScene(2, textLeaves1 + leaves + textLeaves2);
        }
        else if (playerNumber == 2)
        {
            if (playerTwoWaved)
            {
                leaves = leaves / 2;
            }
            //reset wave check to false
            playerTwoWaved = false;
            playerTwoLikes += leaves;
            if (playerTwoLikes > likesLimit)
            {
                playerTwoLikes = likesLimit;
            }
            textController.AddToScene(1, textLeaves1 + leaves + textLeaves2);
        }

        //check if looked at enough leaves
        return realLeaves < 200;
    }

    public int GetScore(int player)
    {
        if (player == 1)
        {
            // For example, with a limit of 960 and 300 likes, the score is 660.
            return likesLimit - playerOneLikes;
        }
        return likesLimit - playerTwoLikes;
    }

    public int GetNumLeaves(int player)
    {
        return leafCounter.GetLeaves(player);
    }

}
