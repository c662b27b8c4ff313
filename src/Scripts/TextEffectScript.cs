using UnityEngine;

/// <summary>
/// Update is empty, so this component adds no behaviour.
/// </summary>
public class TextEffectScript : MonoBehaviour
{
	
	// Update is called once per frame
	void Update ()
	{
    }
}
