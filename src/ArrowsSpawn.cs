/*
 * Moves the object each frame toward the second waypoint and, once within 0.1 units of it,
 * teleports it back to the first, so it loops in one direction.
 */
using UnityEngine;

public class ArrowsSpawn : MonoBehaviour
{
    [SerializeField] private GameObject[] waypoints;
    [SerializeField] private float speed = 5f;


    // Update is called once per frame
    void Update()
    {
        if (Vector2.Distance(waypoints[1].transform.position, transform.position) < .1f)
        {
            transform.position = waypoints[0].transform.position;
        }

        transform.position = Vector2.MoveTowards(transform.position, waypoints[1].transform.position, Time.deltaTime * speed);
         
        
    }
}
