using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
/// <summary>
/// Tracks the selected level (1 to 3) and shows the choice by turning that item green and the
/// others white.
/// </summary>
public class LevelSelectMenu : MonoBehaviour
{
    public Transform one, two, three;
    Graphic gs;
    Color col;
    Color orgcolor;
    int i = 1;

    // Start is called before the first frame update
    void Start()
    {
        
        // Level 1 is selected when the menu opens.
        onest();
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void onest()
    {
        i = 1;
        // Each item must carry a Graphic component.
        gs = one.GetComponent<Graphic>();
        col = Color.green;
        gs.color = col;
        twonl();
        threenl();
    }
    public void twost()
    {
        i = 2;
        gs = two.GetComponent<Graphic>();
        col = Color.green;
        gs.color = col;
        onenl();
        threenl();
    }
    public void twonl()
    {
        gs = two.GetComponent<Graphic>();
        col = Color.green;
        gs.color = Color.white;
    }
    public void threenl()
    {
        gs = three.GetComponent<Graphic>();
        col = Color.green;
        gs.color = Color.white;
    }
    public void onenl()
    {
        gs = one.GetComponent<Graphic>();
        col = Color.green;
        gs.color = Color.white;
    }
    public void threest()
    {
        i=3;
        gs = three.GetComponent<Graphic>();
        col = Color.green;
        gs.color = col;
        twonl();
        onenl();
    }
    /// <summary>
    /// If i is not 1, 2 or 3, nothing is loaded.
    /// </summary>
    public void scene()
    {
        if(i==1)
        { SceneManager.LoadScene("s1"); }
        else if (i == 2)
        { SceneManager.LoadScene("s2"); }
        else if (i == 3)
            SceneManager.LoadScene("s3");

    }
}
