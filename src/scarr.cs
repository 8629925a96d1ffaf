/*
 * Clones obj length times at start, each 8 units above the last at z -3; the array fits at most
 * 1000 clones.
 */
using UnityEngine;

public class scarr : MonoBehaviour
{
    public Transform obj;
    public int length = 1000;
    Transform[] objarr = new Transform[1000];
    void Start()
    {
        for (int i = 0; i < length; i++)
        {
            objarr[i] = Instantiate(obj);
            objarr[i].position = new Vector3(obj.position.x, obj.position.y + i * 8, -3);
            
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
