using UnityEngine;

public class CounterLogger : MonoBehaviour
{
    public GameObject obj;
    CounterHolder fclass;
    void Start()
    {
        // obj must carry a CounterHolder component.
        fclass  = obj.GetComponent<CounterHolder>();
        print(fclass.counter);
    }

    // Update is called once per frame
    void Update()
    {
        // The first value printed in Update is 11.
        fclass.counter++;
        print(fclass.counter);
    }
}
