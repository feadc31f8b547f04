/*
 * Moves this object to the player position plus offset every frame, skipping frames where its own
 * position holds a NaN.
 */
using UnityEngine;

public class FollowPlayer : MonoBehaviour
{
    public Transform player;
    /// <summary>
    /// Example: an offset of (0, 1, -5) with the player at (2, 0, 10) places this object at (2, 1,
    /// 5).
    /// </summary>
    public Vector3 offset;
    

    // Update is called once per frame
    void Update()
    {
        if (float.IsNaN(transform.position.x) == false && float.IsNaN(transform.position.y) == false && float.IsNaN(transform.position.z) == false)
        {
            transform.position = player.position + offset;
        }
        else
        {
            Debug.Log("A camera error occurred while following the player.");
        }
        
    }
}
