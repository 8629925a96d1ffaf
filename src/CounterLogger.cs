/*
 * Prints the counter of the CounterHolder on obj once at start, then increments and prints it
 * every frame.
 */
using UnityEngine;

public class CounterLogger : MonoBehaviour
{
    public GameObject obj;
    CounterHolder holder;
    void Start()
    {
        holder  = obj.GetComponent<CounterHolder>();
        print(holder.counter);
    }

    // Update is called once per frame
    void Update()
    {
        holder.counter++;
        print(holder.counter);
    }
}
