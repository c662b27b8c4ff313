/*
 * Shows a growing, fading ring. It scales a child quad to the parent SphereCollider's radius times
 * 3 and lowers the quad's alpha linearly to 0 as that scaled radius reaches 10. Without a
 * collider, the radius loops from 0 to 1 every second.
 */
using UnityEngine;

public class BoomEffectScript : MonoBehaviour {

	GameObject quad;
	SphereCollider boomcollider;

	float radius_multiplier = 3.0f;
	float fade_radius_end = 10.0f;

	// Use this for initialization
	void Start () {
		quad = transform.FindChild("Quad").gameObject;
		boomcollider = transform.parent.GetComponent<SphereCollider>();
    }
	
	// Update is called once per frame
	void Update () {

		float rad = 0.0f;
		if (boomcollider == null)
        {
            rad = Time.time - Mathf.Floor(Time.time); // fract(time)
        }
        else
        {
            rad = boomcollider.radius;
        }

        rad *= radius_multiplier;

		// Example: collider radius 2 scales to 6, giving alpha 1 - 6/10 = 0.4.
		float fade_aplha = Mathf.Clamp01(1.0f - rad / fade_radius_end);

		quad.transform.localScale = new Vector3(rad, rad, rad);
		quad.GetComponent<MeshRenderer>().material.color = new Color(1, 1, 1, fade_aplha);   // dynamically accessing a material

	}
}
