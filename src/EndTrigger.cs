/*
 * Decides at the end trigger whether a level counts as completed, using the obstacle flag that
 * PlayerCollision sets.
 */
using UnityEngine;

public class EndTrigger : MonoBehaviour
{
    void OnTriggerEnter(Collider colliderInfo)
    {
        // Colliders tagged "Obstacle" that reach the trigger are only logged; any other collider
        // is treated as the player arriving.
        if (colliderInfo.tag != "Obstacle")
        {
            if (FindObjectOfType<PlayerCollision>().playerHitObstacle == true)
            {
                Debug.Log("Player hit an obstacle before level completion.");
                FindObjectOfType<PlayerCollision>().playerHitObstacle = false;
            } else
            {
                Debug.Log("Player completed level.");
                FindObjectOfType<GameManager>().CompleteLevel();
            }
        } else
        {
            Debug.Log("Obstacle hit end trigger.");
        }
    }
}
