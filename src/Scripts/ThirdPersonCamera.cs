using UnityEngine;

public class ThirdPersonCamera : MonoBehaviour
{
    public float speed = 100;                       // The speed at which the camera will rotate around the character.
    public float distanceToCharacter = 10;          // The distance the camera will be from the character.
    public PlayerController player;                 // The player (or character) the camera will be un.

    private float lerpSpeed = 1;
    private Transform characterTransform;           // The tranform component of the player.
    private InputManager inputManager;
    public bool lerp = false;

    // Use this for initialization
    void Start ()
	{
        characterTransform = player.gameObject.transform;

	    GameObject inputManagerObject = GameObject.Find("InputManager");
	    if (inputManagerObject)
	    {
	        inputManager = inputManagerObject.GetComponent<InputManager>();
	    }
    }
	
	// Update is called once per frame
	void Update ()
	{
	    float leftX = inputManager.GetAxis("LookX", player.playerNumber);
	    if (player.playerNumber == 1)
	    {
	        // Only player 1 gets mouse look, weighted 5 times the stick axis.
	        leftX += Input.GetAxis("MouseLookX1")*5;
	    }
        
        // The target lies along the camera's own forward, so the orbit below changes the view
        // angle but keeps the distance.
        Vector3 desiredPos = characterTransform.position - transform.forward * distanceToCharacter;
        // Glide factor starts at 1 and grows by 5 per second. After about 1.8 s it reaches 10, the
        // camera snaps to its target and lerp is cleared.
        if (lerp && lerpSpeed < 10)
        {
            transform.position = Vector3.Lerp(transform.position, desiredPos, Time.deltaTime*lerpSpeed);
            lerpSpeed += Time.deltaTime*5;
        }
        else
        {
            lerp = false;
            transform.position = desiredPos;
        }
        // Turn rate is leftX times speed, in degrees per second.
        transform.RotateAround(characterTransform.position, Vector3.up, leftX * Time.deltaTime * speed);
        Debug.DrawLine(characterTransform.position, transform.position);
    }
}
