/*
 * Grows this sphere trigger each physics step and destroys the object once it reaches maxSize.
 * Each rigidbody that enters gets an up-and-outward push that weakens as the radius grows.
 */
using UnityEngine;

public class BoomWave : MonoBehaviour {

	SphereCollider coll;
	public float maxSize = 10;
	public float fallOffMultiplier = 1;
	public float force = 10;
	public float speed = 2;

	// Use this for initialization
	void Start () {
		coll = GetComponent<SphereCollider>();
	}

	void FixedUpdate()
    {
		if (coll.radius < maxSize)
			coll.radius += Time.fixedDeltaTime * maxSize * speed;
		else
			Destroy(gameObject);
    }

	void OnTriggerEnter(Collider other)
    {
		if (coll && other.attachedRigidbody)
        {
			var dist = (other.gameObject.transform.position - transform.position);
			var distnorm = dist.normalized;
			var strength = Vector3.up + distnorm;
			// Example: force 10 at radius 5 with fallOffMultiplier 1 scales the push by 2.
			var upf = strength * (force / (coll.radius * fallOffMultiplier));
			other.attachedRigidbody.AddForceAtPosition(upf, other.gameObject.transform.position - distnorm + Vector3.up * 0.5f);
        }
	}
}
