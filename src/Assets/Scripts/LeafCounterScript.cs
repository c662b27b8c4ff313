/*
 * Each frame, counts every "leaf"-tagged object, splits the count by which side of this object's
 * local z = 0 plane each leaf lies on, and writes both counts into UI Text objects found by name.
 * GetLeaves returns the latest counts.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeafCounterScript : MonoBehaviour {

    private int leafCountPlayer1;

    private int leafCountPlayer2;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        GameObject[] leaves = GameObject.FindGameObjectsWithTag("leaf");
        CountLeaves(leaves);

        GameObject p1LeafCount = GameObject.Find("PlayerOneLeafCount");
        if (p1LeafCount)
        {
            p1LeafCount.GetComponent<Text>().text = leafCountPlayer1.ToString();
        }

        GameObject p2LeafCount = GameObject.Find("PlayerTwoLeafCount");
        if (p2LeafCount)
        {
            p2LeafCount.GetComponent<Text>().text = leafCountPlayer2.ToString();
        }
	}

    private void CountLeaves(GameObject[] leaves)
    {
        // Counts are rebuilt from zero every frame, so they are a snapshot, not a running total.
        leafCountPlayer1 = 0;
        leafCountPlayer2 = 0;
        foreach (GameObject leaf in leaves)
        {
            // A leaf at local z > 0 counts for player 2, and anything else, including z exactly 0,
            // counts for player 1.
            Vector3 oPos = transform.InverseTransformPoint(leaf.transform.position);
            if (oPos.z > 0)
            {
                leafCountPlayer2++;
            }
            else
            {
                leafCountPlayer1++;
            }
        }
    }

    /// <summary>
    /// Any player number other than 1 or 2 gets 0.
    /// </summary>
    public int GetLeaves(int playerNumber)
    {
        if (playerNumber == 1)
        {
            return leafCountPlayer1;
        }
        else if (playerNumber == 2)
        {
            return leafCountPlayer2;
        }
        return 0;
    }
}
