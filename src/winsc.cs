/*
 * Disables each object that collides with it, except one whose name contains Amb, which turns off
 * this collider instead.
 */
using UnityEngine;

public class winsc : MonoBehaviour
{
    int count;
    public float speed=35f;
    void Start()
    {
        
    }
    void OnCollisionEnter2D(Collision2D other)
    {
        if (!other.transform.name.Contains("Amb"))
        {
            other.gameObject.SetActive(false);
        }
        else {
            transform.GetComponent<BoxCollider2D>().enabled = false;
        }
    }
    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Each call adds 20 to speed, so 35 becomes 55, then 75.
    /// </summary>
    public void incspeed() {
        count++;
        speed += 20f;
        print("count"+count);
    }
}
