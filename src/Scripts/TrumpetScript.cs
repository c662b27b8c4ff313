/*
 * While a player carries the item this belongs to and holds "Wave", the trumpet emits its
 * particles and plays a start, loop and stop sound sequence. It also pushes rigidbodies inside its
 * trigger forward and up. Start caches the components and the InputManager, Update samples input
 * once per frame, and OnTriggerStay pushes objects using the flag that Update last set.
 */
using UnityEngine;

public class TrumpetScript : MonoBehaviour
{
    private AudioSource start_sound;
    private AudioSource mid_sound;
    private AudioSource stop_sound;
    /// <summary>
    /// This is true only when at least three AudioSources are present; the first three are used in
    /// order as start, loop and stop.
    /// </summary>
    private bool has_sounds = false;

    private CarryableItem carry;
    private ParticleSystem particles;

    public float Force = 3f;
    public float UpForce = 0.5f;

    private bool isTryingToPlay;
    private InputManager inputManager;

    // Use this for initialization
    void Start ()
    {
        carry = transform.GetComponentInParent<CarryableItem>();

        // get the child particle system, turn it off
        particles = transform.parent.GetComponentInChildren<ParticleSystem>();
        // The particle system is searched for among the parent's children, so it can sit on a
        // sibling object, and it starts switched off.
        if (particles)
        {
            var emission = particles.emission;
            emission.enabled = false;
        }

        AudioSource[] sounds = GetComponents<AudioSource>();
        if (sounds.Length >= 3)
        {
            start_sound = sounds[0];
            mid_sound = sounds[1];
            stop_sound = sounds[2];
            has_sounds = true;
        }

        GameObject inputManagerObject = GameObject.Find("InputManager");
        if (inputManagerObject)
        {
            inputManager = inputManagerObject.GetComponent<InputManager>();
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        bool wasTryingToPlay = isTryingToPlay;
        // The flag is reset every frame, so dropping the item counts as releasing the button and
        // plays the stop sound.
        isTryingToPlay = false;
        if (carry && carry.carriedBy)
        {
            isTryingToPlay = inputManager.GetButton("Wave", carry.carriedBy.playerNumber);
        }

        // emit particles
        if (particles)
        {
            var emission = particles.emission;
            emission.enabled = isTryingToPlay;
        }

        // sounds
        if (has_sounds)
        {
            // Only the changes are handled. A press plays the intro and schedules the loop clip to
            // start when the intro clip ends, and a release stops both and plays the stop clip.
            if (!wasTryingToPlay && isTryingToPlay)
            {
                start_sound.Play();
                mid_sound.PlayDelayed(start_sound.clip.length);
                stop_sound.Stop();
            }
            else if (wasTryingToPlay && !isTryingToPlay)
            {
                start_sound.Stop();
                mid_sound.Stop();
                stop_sound.Play();
            }
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.attachedRigidbody && isTryingToPlay)
        {
            // Direction from the trumpet to the other object
            Vector3 dir = other.gameObject.transform.position - transform.position;
            // The push follows the trumpet's facing; dir is used only to choose the push point.
            Vector3 trumpetDirection = transform.forward;

            Vector3 force = Vector3.up * UpForce + trumpetDirection * Force;
            // The push point lies one unit from the object's centre toward the trumpet and 0.1 up,
            // so the force can also turn the object. It is applied on every physics step while the
            // object stays in the trigger.
            Vector3 pushPoint = other.gameObject.transform.position - dir.normalized + Vector3.up * 0.1f;
            
            // Apply force
            other.attachedRigidbody.AddForceAtPosition(force, pushPoint);
        }
    }


}
