/*
 * Keeps one of three level buttons highlighted and loads the matching scene on request. Each of
 * onest, twost and threest stores its level, paints its own button green, and calls two of the nl
 * methods to paint the other buttons white. scene then picks s1, s2 or s3 from the stored level.
 * Start selects level one, so a level is set before any click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class LevelSelectMenu : MonoBehaviour
{
    public Transform one, two, three;
    Graphic graphic;
    Color col;
    Color orgcolor;
    int level = 1;

    // Start is called before the first frame update
    void Start()
    {
        
        // Gives the menu its first highlight, so button one starts green and the other two white.
        onest();
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void onest()
    {
        level = 1;
        graphic = one.GetComponent<Graphic>();
        col = Color.green;
        graphic.color = col;
        twonl();
        threenl();
    }
    public void twost()
    {
        level = 2;
        graphic = two.GetComponent<Graphic>();
        col = Color.green;
        graphic.color = col;
        onenl();
        threenl();
    }
    public void twonl()
    {
        graphic = two.GetComponent<Graphic>();
        col = Color.green;
        graphic.color = Color.white;
    }
    public void threenl()
    {
        graphic = three.GetComponent<Graphic>();
        col = Color.green;
        graphic.color = Color.white;
    }
    public void onenl()
    {
        graphic = one.GetComponent<Graphic>();
        col = Color.green;
        graphic.color = Color.white;
    }
    public void threest()
    {
        level=3;
        graphic = three.GetComponent<Graphic>();
        col = Color.green;
        graphic.color = col;
        twonl();
        onenl();
    }
    /// <summary>
    /// If level is not 1, 2 or 3, nothing is loaded.
    /// </summary>
    public void scene()
    {
        // level is only assigned 1, 2 or 3 by the select methods, so each call loads exactly one
        // scene.
        if(level==1)
        { SceneManager.LoadScene("s1"); }
        else if (level == 2)
        { SceneManager.LoadScene("s2"); }
        else if (level == 3)
            SceneManager.LoadScene("s3");

    }
}
