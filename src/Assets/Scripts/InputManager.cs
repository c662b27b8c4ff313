/*
 * Maps logical input names to Unity input names by appending a per-player suffix. Player 2 is
 * fixed to "Gamepad1". Each frame, player 1 switches to whichever of the keyboard or "Gamepad2"
 * was used last.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
    private string player1Suffix;
    private string player2Suffix;
    private string gamepadSuffix = "Gamepad2";
    private string keyboardSuffix = "Keyboard";
	// Use this for initialization
	void Start ()
    {
        player1Suffix = keyboardSuffix;
        player2Suffix = "Gamepad1";
    }
	
	// Update is called once per frame
	void Update () {
		
        string[] binaryInputs = {
            "Wave",
            "Pickup"
        };

        string[] analogInputs =
        {
            "Horizontal",
            "Vertical",
            "LookX"
        };

		// The keyboard is checked first, so it wins when both devices press the same input in one
		// frame. Later inputs, and the analog loop after this one, can override the choice made
		// here.
		foreach (string input in binaryInputs)
        {
			if (Input.GetButton(input + keyboardSuffix))
            {
				player1Suffix = keyboardSuffix;
            }
			else if (Input.GetButton(input + gamepadSuffix))
            {
				player1Suffix = gamepadSuffix;
            }
        }

		// Stick or axis values of 0.2 or less are ignored, so resting drift does not switch player
		// 1's device.
		float deadZone = 0.2f;

		foreach (string input in analogInputs)
        {
			if (Mathf.Abs(Input.GetAxis(input + keyboardSuffix)) > deadZone)
            {
				player1Suffix = keyboardSuffix;
            }
			else if(Mathf.Abs(Input.GetAxis(input + gamepadSuffix)) > deadZone)
            {
				player1Suffix = gamepadSuffix;
            }
        }
	}

    public float GetAxis(string name, int player)
    {
        string inputName = GetInputNameForPlayer(name, player);
        return Input.GetAxis(inputName);
    }

    public bool GetButton(string name, int player)
    {
        string inputName = GetInputNameForPlayer(name, player);
        return Input.GetButton(inputName);
    }

    public bool GetButtonDown(string name, int player)
    {
        string inputName = GetInputNameForPlayer(name, player);
        return Input.GetButtonDown(inputName);
    }

    public bool GetButtonUp(string name, int player)
    {
        string inputName = GetInputNameForPlayer(name, player);
        return Input.GetButtonUp(inputName);
    }

    /// <summary>
    /// Any number other than 1 gets player 2's suffix; for example, GetButtonDown("Wave", 2) reads
    /// "WaveGamepad1".
    /// </summary>
    private string GetInputNameForPlayer(string inputName, int player)
    {
        if (player == 1)
        {
            return inputName + player1Suffix;
        }
        return inputName + player2Suffix;
    }
}
