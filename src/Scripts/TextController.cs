/*
 * Shows short UI texts at a fixed spot for each player and grows them every physics step until
 * they pass a size limit, then destroys them. AddToScene creates a text and registers it in the
 * list, and FixedUpdate scales and removes the registered texts.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class TextController : MonoBehaviour 
{

    public Font textFont;
    List<GameObject> textsToAnimate = new List<GameObject>();

    private float scaleFactor = 1.04f;
    private float scaleLimit = 10;
    private int fontSize = 14;
    private Vector3 p1TextPosition = new Vector3(400, 250, 0);
    private Vector3 p2TextPosition = new Vector3(-300, 250, 0);
    

    void FixedUpdate()
    {
        // Removal waits for a second loop because removing items from a list inside its own
        // foreach throws.
        List<GameObject> textsToDelete = new List<GameObject>();

        foreach (GameObject textObj in textsToAnimate)
        {
            // The scale grows 4% per fixed step, so a text starting at 0.3 passes 10 after 90
            // steps (0.3·1.04^n > 10 gives n > 89.4).
            textObj.transform.localScale *= scaleFactor;

            if (textObj.transform.localScale.x > scaleLimit)
            {
                textsToDelete.Add(textObj);
            }
        }

        foreach (GameObject go in textsToDelete)
        {
            textsToAnimate.Remove(go);
            Destroy(go);
        }
    }

    public void AddToScene(int player, string textString)
    {
        GameObject textObject = new GameObject("newTextObject");

        textObject.transform.SetParent(transform);

        // Any player number other than 1 or 2 leaves the text at the world origin, because
        // SetParent keeps the new object's world position.
        if (player == 1)
        {
            textObject.transform.position = p1TextPosition;

        }
        else if (player == 2)
        {
            textObject.transform.position = p2TextPosition;
        }

        textObject.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        // Adding a Text component also gives the object a RectTransform, which is why the
        // GetComponent calls below find one.
        Text txt = textObject.AddComponent<Text>();
        txt.text = textString;
        txt.font = textFont;
        txt.fontSize = fontSize;
        textObject.GetComponent<RectTransform>().pivot = new Vector2(0.3f, 0.3f);
        textObject.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 40);

        textsToAnimate.Add(textObject);
    }
}
