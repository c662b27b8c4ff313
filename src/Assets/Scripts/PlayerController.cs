/*
 * Moves one player's character by that player's input, in directions taken from the camera under
 * the character's parent. The Pickup button picks up or drops a CarryableItem. An item's carriedBy
 * field marks it as taken, so the other player cannot pick it up, and the carrier moves it in
 * front of itself every Update. Start must run before Update, which uses the camera and the input
 * manager found there.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public int playerNumber = 1;
    public float speed = 5;
    public float reach = 2;

    private float carryDistance = 1;
    private CarryableItem carriedItem;
    private Transform cameraTransform;
    private InputManager inputManager;

    // Use this for initialization
    void Start()
    {
        cameraTransform = transform.parent.GetComponentInChildren<Camera>().transform;

        GameObject inputManagerObject = GameObject.Find("InputManager");
        if (inputManagerObject)
        {
            inputManager = inputManagerObject.GetComponent<InputManager>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // walk on the ground, relative to where the camera looks, facing where we walk
        Vector3 forward = cameraTransform.forward;
        forward.y = 0;
        forward = forward.normalized;
        // Turning the flattened forward 90 degrees about the up axis gives the camera's right on
        // the ground; for example, forward (1, 0, 0) gives right (0, 0, -1).
        Vector3 right = Quaternion.Euler(0, 90, 0) * forward;
        Vector3 move = right * inputManager.GetAxis("Horizontal", playerNumber) + forward * inputManager.GetAxis("Vertical", playerNumber);
        // Without input the facing stays as it was; LookRotation needs a nonzero direction.
        if (move.magnitude > 0)
        {
            transform.position += move * speed * Time.deltaTime;
            transform.rotation = Quaternion.LookRotation(move);
        }

        if (inputManager.GetButtonDown("Pickup", playerNumber))
        {
            if (carriedItem)
            {
                carriedItem.carriedBy = null;
                carriedItem = null;
            }
            else
            {
                // pick up the nearest item within reach that nobody carries
                float nearestDistance = reach;
                foreach (CarryableItem item in FindObjectsOfType<CarryableItem>())
                {
                    float distance = Vector3.Distance(item.transform.position, transform.position);
                    // Comparing with the shrinking nearestDistance keeps the nearest item. An item
                    // exactly at reach still counts, and on a tie the later one found wins.
                    if (!item.carriedBy && distance <= nearestDistance)
                    {
                        carriedItem = item;
                        nearestDistance = distance;
                    }
                }
                if (carriedItem)
                {
                    carriedItem.carriedBy = this;
                }
            }
        }

        // the carried item stays in front of us, facing our way
        if (carriedItem)
        {
            carriedItem.transform.position = transform.position + transform.forward * carryDistance;
            carriedItem.transform.rotation = transform.rotation;
        }
    }

    public bool IsCarryingItem()
    {
        return carriedItem != null;
    }
}
