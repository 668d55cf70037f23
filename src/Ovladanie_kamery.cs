using UnityEngine;

public class Ovladanie_kamery : MonoBehaviour
{
    [SerializeField] private Transform player;

    // Update is called once per frame
    void Update()

    {
        // The camera follows x and y with a 0.5 lift and keeps its own z so it stays in front of
        // the scene.
        transform.position = new Vector3(player.position.x, player.position.y + .5f, transform.position.z); //kamera sleduje iba suradnice x a y pocas zmeny v osi z co zajistuje sledovanie
    }
}
