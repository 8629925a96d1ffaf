using UnityEngine;

public class CounterHolder : MonoBehaviour
{
    /// <summary>
    /// The count starts at 10. CounterLogger adds one every frame.
    /// </summary>
    public int counter = 10;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
