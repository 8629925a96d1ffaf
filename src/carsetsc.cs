using UnityEngine;

/// <summary>
/// Every child must have a Rigidbody2D. Each one moves up at 12, slower than the car's 35.
/// </summary>
public class carsetsc : MonoBehaviour
{
    Vector2 speed = new Vector2(0, 12);
    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < transform.childCount; i++) {
            transform.GetChild(i).GetComponent<Rigidbody2D>().velocity=speed;
        }
    }
}
