using UnityEngine;

public class TopDownLayering : MonoBehaviour
{
    public float zModifier = 0.001f;
    // Update is called once per frame
    void Update()
    {
        // Objects lower on screen get smaller z and so sort in front; with a modifier of 0.001,
        // y=5 gives z=0.005.
        Vector3 pos = new Vector3(transform.position.x, transform.position.y, transform.position.y * zModifier);

        transform.position = pos;
    }
}
