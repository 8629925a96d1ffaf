/*
 * Runs the player car for one level: a timed countdown, then upward driving with arrow-key
 * steering, and collisions that either finish or crash the level. Start schedules the countdown
 * steps, and BeginRace sets start, which gates all of Update's input handling. Each frame Update
 * sets a base velocity, lets held keys overwrite it, and eases the tilt upright after a turn key
 * is released. Touching an object named with win loads the next scene; any other hit before
 * winning spins the car and reloads the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class carmv : MonoBehaviour
{
    public Rigidbody2D body;
    bool up;
    bool turningRight;
    bool turningLeft;
    bool noyes;
    public Transform cameraTransform;
    Vector3 carRotation;
    public GameObject carset;
    public AudioClip honkClip;
    public AudioClip carcrash;
    bool straighten;
    bool wongame;
    bool straightenAfterLeftKey;
    bool accident;
    bool start;
    float dis;
    float speed;
    bool crashSoundPlayed;
    public Vector2 off = new Vector2(0, 35);
    float sp;
    AudioSource audioSource;
    public Transform one;
    public Transform two;
    public Transform three;
    public Transform win;
    // Start is called before the first frame update
    void Start()
    {

        carRotation = body.transform.eulerAngles;
        turningRight = turningLeft =noyes= false;
        audioSource = GetComponent<AudioSource>();
        wongame = false;
        // The finish object's collider is enabled at each scene start, so it reacts to the car
        // even if it had been switched off.
        win.transform.GetComponent<BoxCollider2D>().enabled=true;
        // Countdown timing: markers one, two and three appear at 0, 2 and 4 seconds, each with a
        // honk, and driving is enabled at 6 seconds.
        Invoke("onesh", 0f);
        Invoke("twosh", 2f);
        Invoke("threesh", 4f);
        Invoke("BeginRace", 6f);



    }

    // Update is called once per frame
    void Update()
    {
        // The camera follows only the car's height, 12 units above it, with x and z held fixed.
        cameraTransform.position = new Vector3(0.27f, body.position.y + 12f, -36f);
        if (!accident&&start) {
            // Sets the cruising velocity before input is read; with off = (0, 35) the car climbs
            // 35 units per second unless a key below overwrites it.
            body.velocity = off;
            if (straighten)
            {
                // LerpAngle moves z a Time.deltaTime fraction of the shortest way toward 360, the
                // same heading as 0; at 60 fps a 10 degree tilt shrinks by about 0.17 degrees this
                // frame.
                float temporaryAngle = Mathf.LerpAngle(body.transform.eulerAngles.z, 360, Time.deltaTime);
                body.transform.eulerAngles = new Vector3(body.transform.eulerAngles.x, body.transform.eulerAngles.y, temporaryAngle);
            }
            if (straightenAfterLeftKey) {
                float temporaryAngle = Mathf.LerpAngle(body.transform.eulerAngles.z, 0, Time.deltaTime);
                body.transform.eulerAngles = new Vector3(body.transform.eulerAngles.x, body.transform.eulerAngles.y, temporaryAngle);
            }

            // These flags are only set by rightyes and leftyes, so a turn started through them
            // repeats every frame until StopTurning clears it.
            if (turningRight)
            {

                rightyes();
            }
            else if (turningLeft)
            {
                leftyes();
            }

            // GetAxis returns -1 to 1, so axisMove ranges from -30 to 30; full up input gives 30,
            // below the 35 of off.
            float axisMove = Input.GetAxis("Vertical")*30.0f;

            if (Input.GetKey(KeyCode.UpArrow))
            {


                // Holding up replaces the whole velocity, dropping any sideways speed set above;
                // the turn-key checks below set it again.
                body.velocity = Vector2.up * axisMove;

            }
            if (Input.GetKey(KeyCode.Escape)) {
                Application.Quit();
            }
            if (Input.GetKeyUp(KeyCode.UpArrow))
            {
                // On release the velocity becomes a quarter of the axis value, for example 30
                // gives 7.5, and velzero is scheduled 4 seconds later.
                body.velocity = Vector2.up * axisMove / 4;
                Invoke("velzero", 4f);
            }

            if (Input.GetKey(KeyCode.RightArrow))
            {

                body.velocity = new Vector2(15f, body.velocity.y);
                // Each frame the key is held the car tilts one degree clockwise, about 60 degrees
                // per second at 60 fps.
                body.transform.eulerAngles = new Vector3(body.transform.eulerAngles.x, body.transform.eulerAngles.y, body.transform.eulerAngles.z - 1);

                straighten = false;
            }
            if (Input.GetKeyUp(KeyCode.RightArrow))
            {
                body.velocity = new Vector2(0, body.velocity.y);
                // Release clears the sideways speed and starts easing the tilt back upright.
                straighten = true;

            }
            if (Input.GetKeyUp(KeyCode.LeftArrow)) {

                body.velocity = new Vector2(0, body.velocity.y);
                straightenAfterLeftKey = true;

            }
            if (Input.GetKey(KeyCode.LeftArrow))
            {

                body.velocity = new Vector2(-15f, body.velocity.y);
                body.transform.eulerAngles = new Vector3(body.transform.eulerAngles.x, body.transform.eulerAngles.y, body.transform.eulerAngles.z + 1);
                straightenAfterLeftKey = false;
            }
        }
        else if(start)
        {
            // crashSoundPlayed makes the crash sound play only once per crash. The scene reload resets it.
            if (!crashSoundPlayed) {
                transform.GetComponent<AudioSource>().PlayOneShot(carcrash, 1.0f);
                crashSoundPlayed = true;
            }
            
            // After a crash, input is ignored and the car spins 10 degrees per frame until the
            // scheduled reload.
            body.transform.Rotate(0,0,10f);
        }
    }
    public void upyes()
    {
        up = true;
    }



    public void ReleaseUp()
    {
        up = false;
    }



    public void velzero()
    {
        body.velocity = Vector2.zero;
    }



    /// <summary>
    /// Applies the same sideways speed and one-degree tilt as the right key and sets turningRight,
    /// so Update keeps calling it every frame.
    /// </summary>
    public void rightyes()
    {

        body.velocity = new Vector2(15f, body.velocity.y);
        body.transform.eulerAngles = new Vector3(body.transform.eulerAngles.x,body.transform.eulerAngles.y,body.transform.eulerAngles.z-1);

        straighten = false;
        turningRight=true;



    }



    /// <summary>
    /// Ends a turn begun by rightyes or leftyes: clears sideways speed and both flags, and eases
    /// back using the right-turn straightening flag.
    /// </summary>
    public void StopTurning()
    {
        body.velocity = new Vector2(0, body.velocity.y);
        turningLeft = turningRight = false;
        straighten = true;
    }



    public void leftyes()
    {
        body.velocity = new Vector2(-15f, body.velocity.y);
        body.transform.eulerAngles = new Vector3(body.transform.eulerAngles.x, body.transform.eulerAngles.y, body.transform.eulerAngles.z + 1);
        straighten = false;
        turningLeft = true;
    }
    /// <summary>
    /// Skipped once the finish is reached, so a crash timer started before winning cannot restart
    /// the level.
    /// </summary>
    public void reload() {
        if (!wongame) {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }

    }
    /// <summary>
    /// Levels chain s1 to s2 to s3 and then to homescreen; any other scene name loads nothing.
    /// </summary>
    public void nscene() {
        // The active scene is read once, so only one branch fires.
        Scene scene = SceneManager.GetActiveScene();
        if (scene.name == "s1") {
            SceneManager.LoadScene("s2");
        }
        if (scene.name == "s2")
        {
            SceneManager.LoadScene("s3");

        }
        if (scene.name == "s3")
        {
            SceneManager.LoadScene("homescreen");
        }
    }
    void OnCollisionEnter2D(Collision2D other)
    {
        // The finish check comes first, so touching it wins even after a crash was flagged, and
        // the pending reload is then skipped.
        if (other.transform.name.Contains("win"))
        {
            print("won");
            Invoke("nscene", 1f);
            wongame = true;

        }
        else if(!wongame){
            print("collision");
            accident = true;
            Invoke("reload", 3f);
        }
    }
    /// <summary>
    /// Each countdown step hides the previous marker, shows the next, and plays a quiet honk at
    /// volume 0.3.
    /// </summary>
    public void onesh() {
        one.gameObject.SetActive(true);
        transform.GetComponent<AudioSource>().PlayOneShot(honkClip, 0.3f);

    }
    public void twosh() {
        two.gameObject.SetActive(true);
        one.gameObject.SetActive(false);
        transform.GetComponent<AudioSource>().PlayOneShot(honkClip, 0.3f);
    }
    public void threesh() {
        two.gameObject.SetActive(false);
        three.gameObject.SetActive(true);
        transform.GetComponent<AudioSource>().PlayOneShot(honkClip, 0.3f);

    }
    /// <summary>
    /// Hides the last marker, lets Update handle driving, and starts the engine sound looping on
    /// the car's AudioSource.
    /// </summary>
    public void BeginRace() {
        three.gameObject.SetActive(false);
        start = true;
        audioSource.Play();
        audioSource.loop = true;
    }
}
