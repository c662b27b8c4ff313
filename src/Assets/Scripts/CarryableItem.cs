using UnityEngine;

public class CarryableItem : MonoBehaviour
{
    // The player carrying this item, null while it lies on the ground.
    public PlayerController carriedBy;
}
