/*
 * Runs a timed "riff" for a carried item. When the carrying player presses Wave, it sets off the
 * carrier's animator and plays audio after a lead-in. During the active window it pushes nearby
 * rigidbodies, with a force that turns from forward to upward as distance grows. Update and
 * OnTriggerStay share one countdown, Riffing: above RiffLength is the lead-in, between 0 and
 * RiffLength is the active window, and below 0 down to -SoundFadeout drives a volume fade.
 * Dropping the item stops sound and particles and drops the countdown to its floor.
 */
using UnityEngine;

public class AxeScript : MonoBehaviour {

	/// <summary>
	/// Countdown in seconds. With the defaults a riff sets it to 1 + 2 = 3, so the first 2 s are
	/// lead-in and the last 1 s is the active window.
	/// </summary>
	float Riffing;
	public float Force = 200;
	public float UpForce = 70;
	public float LiftDist = 5;
	public float RiffLength = 1f;
	public float RiffBeginLength = 2f;
	public float SpreadForce = 30;
	public float SoundFadeout = 0.2f;

	int riffHash;
	CarryableItem carry;
	ParticleSystem particles;
	InputManager inputManager;

	// Use this for initialization
	void Start () {
		riffHash = Animator.StringToHash("Riff");
		carry = transform.GetComponentInParent<CarryableItem>();
		// Particles are looked up under the parent, so they may sit on a sibling of this object.
		particles = transform.parent.GetComponentInChildren<ParticleSystem>();

        if (particles)
        {
            var emission = particles.emission;
            emission.enabled = false;
        }

        GameObject inputManagerObject = GameObject.Find("InputManager");
        if (inputManagerObject)
        {
            inputManager = inputManagerObject.GetComponent<InputManager>();
        }
    }
	
	// Update is called once per frame
	void Update() {
		// While nobody carries the item, every effect is stopped. The countdown sits at
		// -SoundFadeout, so a riff can start as soon as it is picked up again.
		if (carry && !carry.carriedBy)
        {
            if (particles)
            {
                var emission = particles.emission;
                emission.enabled = false;
            }

            GetComponent<AudioSource>().Stop();
            Riffing = -SoundFadeout;
            return;
        }

        bool waveButtonDown = inputManager.GetButtonDown("Wave", carry.carriedBy.playerNumber);

		var oldRiffing = Riffing;
		// Clamped at -SoundFadeout so the countdown does not keep falling between riffs.
		Riffing = Mathf.Max(Riffing - Time.deltaTime, -SoundFadeout);
		if (oldRiffing > 0 && Riffing == 0)
        {
			GetComponent<AudioSource>().Stop();
            if (particles)
            {
                var emission = particles.emission;
                emission.enabled = false;
            }
        }
		else if (Riffing < 0)
        {
			// Fades the volume over the negative range. With SoundFadeout 0.2 and Riffing -0.1,
			// the volume is (0.2 - 0.1) * 5 = 0.5, and it reaches 0 at -0.2.
			GetComponent<AudioSource>().volume = (SoundFadeout + Riffing) * (1.0f / SoundFadeout);
        }

        // A press during a running riff is ignored; only a finished countdown (<= 0) starts a new
        // one.
        if (waveButtonDown && Riffing <= 0)
        {
			Riffing = RiffLength + RiffBeginLength;

			var animator = GetComponentInParent<CarryableItem>().carriedBy.GetComponentInParent<Animator>();
			animator.SetTrigger(riffHash);

			GetComponent<AudioSource>().volume = 1;
			// Delaying by RiffBeginLength starts the sound just as the countdown drops to
			// RiffLength, the start of the active window.
			GetComponent<AudioSource>().PlayDelayed(RiffBeginLength);
        }

		if (particles)
        {
			var emission = particles.emission;
			// Particles show only in the active window, not in the lead-in or the fade.
			emission.enabled = Riffing > 0 && Riffing <= RiffLength;
		}
	}

	void OnTriggerStay(Collider other)
    {
        if (carry && !carry.carriedBy)
        {
            return;
        }

        if (other.attachedRigidbody && Riffing > 0 && Riffing < RiffLength)
        {
			var position = (other.gameObject.transform.position - transform.position);
			var distance = position.magnitude;
			var cfwd = transform.forward;

			var rfwd = new Vector3(0, 0, 0);
			// With float bounds this draws from [-1, 0.1], so about 0.1 / 1.1, roughly 9% of
			// contacts, get a random spread added.
			if (Random.Range(-1, 0.1f) >= 0)
            {
				rfwd = SpreadForce * new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));
            }

			// Lerp clamps t = distance / LiftDist to [0, 1], and the Max avoids dividing by zero.
			// Example: LiftDist 5 and distance 2.5 give half of Force forward plus half of UpForce
			// up; at 5 or farther the push is fully upward.
			var force = Vector3.Lerp(cfwd * Force, Vector3.up * UpForce + rfwd, distance * (1.0f / Mathf.Max(0.001f, LiftDist)));
			// The force is applied one unit from the target's position toward the axe, raised 0.1,
			// so the push also adds spin.
			other.attachedRigidbody.AddForceAtPosition(force, other.gameObject.transform.position - position.normalized + Vector3.up * 0.1f);
		}
	}
}
