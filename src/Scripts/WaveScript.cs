/*
 * Tracks whether the player is waving from presses and releases of the "Wave" button, and drives
 * the Animator's "Waving" bool and a waving sound. GetWaveInfo reports whether a wave is happening
 * within 2 units of the gate. Start caches the animator, the player number of the child
 * PlayerController and the InputManager. Update returns early while the player carries an item, so
 * the waving state keeps its last value.
 */
using UnityEngine;

enum Direction
{
    CW,
    CCW
};

public enum WavingState
{
    NotWaving,
    CloseEnough,
    FarAway
};

public class WaveScript : MonoBehaviour
{
    public bool waving;
    public Transform wallGateTransform;
    public Transform playerTransform;
    public AudioSource waving_sound;

    Animator anim;
    /// <summary>
    /// The parameter name is hashed once in Start so that SetBool skips a string lookup on each
    /// call.
    /// </summary>
    int wavingHash;

    private int player;
    private InputManager inputManager;

    void Start()
    {
        anim = GetComponent<Animator>();
        player = GetComponentInChildren<PlayerController>().playerNumber;
        wavingHash = Animator.StringToHash("Waving");
        // The sound is looked up by scene object name, which replaces any value assigned in the
        // Inspector.
        waving_sound = GameObject.Find("playeraudio_waving").GetComponent<AudioSource>();

        GameObject inputManagerObject = GameObject.Find("InputManager");
        if (inputManagerObject)
        {
            inputManager = inputManagerObject.GetComponent<InputManager>();
        }
    }

    // controls player waving to open gates
    void Update()
    {
        if (GetComponentInChildren<PlayerController>().IsCarryingItem())
        {
            return;
        }

        // The previous value is kept so the sound reacts only when waving starts or stops.
        bool wasWaving = waving;
        if (player == 1)
        {
            // Check Waving Inputs
            if (inputManager.GetButtonDown("Wave", player))
            {
                anim.SetBool(wavingHash, true);
                waving = true;
                
            }
            else if (inputManager.GetButtonUp("Wave", player))
            {
                anim.SetBool(wavingHash, false);
                waving = false;
            }

        }
        // AI or player 2
        else
        {
            if (inputManager.GetButtonDown("Wave", player))
            {
                anim.SetBool(wavingHash, true);
                waving = true;
            }
            else if (inputManager.GetButtonUp("Wave", player))
            {
                anim.SetBool(wavingHash, false);
                waving = false;
            }
        }

        // waving sound
        if (!wasWaving && waving)
        {
            // The sound starts 0.2 seconds after the wave begins.
            waving_sound.PlayDelayed(0.2f);
        }
        else if (wasWaving && !waving)
        {
            waving_sound.Stop();
        }
    }

    /// <summary>
    /// Returns NotWaving when no wave is happening. Otherwise it compares the player-to-gate
    /// distance with 2, so a distance of 1.5 gives CloseEnough and 3 gives FarAway.
    /// </summary>
    public WavingState GetWaveInfo()
    {
        float distanceForWaveToWork = 2;
        WavingState res = WavingState.NotWaving;

        if (waving)
        {
            float distance = Vector3.Distance(playerTransform.position, wallGateTransform.position);
            // A distance of exactly 2 still counts as close enough.
            if (distance <= distanceForWaveToWork)
            {
                res = WavingState.CloseEnough;
            }
            else
            {
                res = WavingState.FarAway;
            }
        }

        return res;
    }
}
