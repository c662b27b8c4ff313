using UnityEngine;

public class LeafKiller : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Destroys anything that collides with it, not only leaves.
    /// </summary>
    private void OnCollisionEnter(Collision other)
    {
        Destroy(other.gameObject);
    }
}
