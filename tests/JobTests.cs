/*
 * Checks the game's scripts by building scenes with Scenes.Build on the engine of stubs/ and
 * stepping frames. The tests then compare velocities, tilts, positions, shown objects, recorded
 * sounds and printed text. Output captures what is printed during an action. Load resets the held
 * keys and the quit flag and builds a scene at once. Time.time is never reset, so every timing is
 * measured from the moment a scene was loaded.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Scenes;

// The stand-in's state is static: all tests stay in this one class, which xunit runs one at a time.
public class JobTests
{
    static void Load(string scene)
    {
        // Release also puts each key in letGo, so the scene's first frame sees every key as just
        // let go. That Step then clears letGo.
        foreach (var key in Enum.GetValues<KeyCode>()) Engine.Release(key);
        Application.quit = false;
        Engine.build = Build;
        // Engine.Load builds at once, without a frame passing, and its "loaded" line is swallowed.
        Output(() => Engine.Load(scene));
    }

    static string Run(float seconds) => Output(() => Scenes.Run(seconds));

    static string Output(Action action)
    {
        var was = Console.Out;
        // The "\n" line ending lets expected strings hold on every platform.
        var text = new StringWriter { NewLine = "\n" };
        Console.SetOut(text);
        // The console is restored even when the action throws.
        try { action(); } finally { Console.SetOut(was); }
        return text.ToString();
    }

    static Vector2 Velocity => car.body.velocity;
    static float Tilt => car.transform.eulerAngles.z;
    static GameObject Jam => traffic.transform.GetChild(0).gameObject;

    static void StartRace()
    {
        Load("s1");
        // 302 frames. The countdown test shows the race begins between 5.92 s and 6.02 s after
        // load.
        Run(6.04f);
    }

    [Fact]
    public void CounterPrintsTenAtStartThenOneMoreEachFrame()
    {
        Load("homescreen");
        // Two frames give three lines: 10 from the Start call on the first frame, then one more
        // from each frame's Update.
        Assert.Equal("10\n11\n12\n", Run(0.04f));
    }

    [Fact]
    public void MenuShowsThePickedItemGreenAndLoadsItsLevel()
    {
        Load("homescreen");
        var items = new[] { menu.one, menu.two, menu.three };
        Color[] Colors() => items.Select(t => t.GetComponent<Graphic>().color).ToArray();
        Run(0.02f);
        Assert.Equal(new[] { Color.green, Color.white, Color.white }, Colors());
        // Picks run in reverse so each one must recolor the items the last pick set.
        foreach (var (pick, level) in new (Action, string)[] { (menu.threest, "s3"), (menu.twost, "s2"), (menu.onest, "s1") })
        {
            pick();
            Assert.Equal(items.Select((t, i) => $"s{i + 1}" == level ? Color.green : Color.white), Colors());
            menu.scene();
            // LoadScene takes effect at the end of a Step, so one frame runs before the scene name
            // is checked.
            Run(0.02f);
            Assert.Equal(level, SceneManager.GetActiveScene().name);
        }
    }

    [Fact]
    public void CountdownShowsOneTwoThreeThenStartsTheRace()
    {
        Load("s1");
        var audio = car.GetComponent<AudioSource>();
        // Checks that the countdown's first frame switches the finish collider back on.
        win.GetComponent<BoxCollider2D>().enabled = false;
        // Holding Up shows the car still stays at y 0 until the countdown ends.
        Engine.Press(KeyCode.UpArrow);
        Run(0.02f);
        Assert.True(win.GetComponent<BoxCollider2D>().enabled);
        string Shown() => string.Concat(new[] { car.one, car.two, car.three }.Where(t => t.gameObject.activeSelf).Select(t => t.name));
        Assert.Equal("one", Shown());
        // Each number shows for 2 s, which is 100 frames.
        Run(2);
        Assert.Equal("two", Shown());
        Run(2);
        Assert.Equal("three", Shown());
        Assert.Equal(new[] { car.honkClip, car.honkClip, car.honkClip }, audio.played);
        Run(1.9f);
        Assert.Equal(0f, car.transform.position.y);
        Run(0.1f);
        Assert.Equal("", Shown());
        Assert.Equal(audio.clip, audio.played.Last());
        Assert.True(audio.loop);
        Assert.True(car.transform.position.y > 0);
    }

    [Fact]
    public void DrivingPushesTheCarWithTheCameraAheadAndUpDrivesAtUpToThirty()
    {
        StartRace();
        float y = car.transform.position.y;
        Run(0.02f);
        Assert.Equal(new Vector2(0, 35), Velocity);
        // The camera's y is 12 above y, which was read before the frame. Update places the camera
        // before Step moves the body by 35 × 0.02 = 0.7.
        Assert.Equal(new Vector3(0.27f, y + 12f, -36f), car.cameraTransform.position);
        Engine.Press(KeyCode.UpArrow);
        Run(0.02f);
        // After one frame the axis is 3 × 0.02 = 0.06, and the velocity is 0.06 × 30 = 1.8 rather
        // than the 35 cruise.
        Assert.Equal(0.06f * 30, Velocity.y, 3);
        Run(1);
        Assert.Equal(new Vector2(0, 30), Velocity);
        Engine.Release(KeyCode.UpArrow);
        Run(0.02f);
        // The axis drops to 1 − 0.06 = 0.94, and the expected y is 0.94 × 30 / 4 = 7.05.
        Assert.Equal(0.94f * 30 / 4, Velocity.y, 3);
        int frames = 0;
        // The comparison is exact, and the cap of 300 stops the loop if zero is never reached.
        for (; Velocity != new Vector2(0, 0) && frames < 300; frames++) Run(0.02f);
        Assert.InRange(frames, 199, 201);
        Engine.Press(KeyCode.Escape);
        Run(0.02f);
        Assert.True(Application.quit);
    }

    [Fact]
    public void ArrowsSteerAndTiltThenEaseBackAndLeftWinsWhenBothAreHeld()
    {
        StartRace();
        Engine.Press(KeyCode.RightArrow);
        Run(0.1f);
        Assert.Equal(new Vector2(15, 35), Velocity);
        // A −5° tilt is wrapped by eulerAngles to 355.
        Assert.Equal(355f, Tilt, 3);
        Engine.Release(KeyCode.RightArrow);
        Run(0.02f);
        Assert.Equal(0f, Velocity.x);
        Run(1);
        Assert.InRange(Tilt, 355.5f, 360f);
        StartRace();
        Engine.Press(KeyCode.LeftArrow);
        Engine.Press(KeyCode.RightArrow);
        Run(0.1f);
        // With both arrows held, Left wins: x is −15 and the tilt does not change.
        Assert.Equal(-15f, Velocity.x);
        Assert.Equal(0f, Tilt, 3);
        Engine.Release(KeyCode.RightArrow);
        Run(0.1f);
        Assert.InRange(Tilt, 4.5f, 5f);
        Engine.Release(KeyCode.LeftArrow);
        Run(0.02f);
        Assert.Equal(0f, Velocity.x);
        Run(1);
        Assert.InRange(Tilt, 0.01f, 4.5f);
    }

    [Fact]
    public void ButtonsKeepTurningUntilStopTurning()
    {
        StartRace();
        car.rightyes();
        Run(0.1f);
        Assert.Equal(new Vector2(15, 35), Velocity);
        // Buttons reach 354 in 0.1 s, where the arrow keys reach 355.
        Assert.Equal(354f, Tilt, 3);
        car.StopTurning();
        Run(0.1f);
        Assert.Equal(new Vector2(0, 35), Velocity);
        Assert.InRange(Tilt, 354.01f, 360f);
        car.leftyes();
        Run(0.02f);
        Assert.Equal(-15f, Velocity.x);
    }

    [Fact]
    public void CrashSpinsTheCarPlaysOnceAndReloadsTheLevel()
    {
        StartRace();
        var first = car;
        Assert.Equal("collision\n", Output(() => Engine.Collide(car.gameObject, Jam)));
        float tilt = Tilt;
        Run(0.1f);
        // The crash turns the car 50° in five frames, taken modulo 360.
        Assert.Equal((tilt + 50) % 360, Tilt, 3);
        Assert.Single(car.GetComponent<AudioSource>().played, car.carcrash);
        // At 2.9 s after the crash the old car remains. By 3.0 s Build has run and car holds the
        // new scene's object.
        Run(2.8f);
        Assert.Same(first, car);
        Assert.Equal("loaded s1\n", Run(0.1f));
        Assert.NotSame(first, car);
    }

    [Fact]
    public void FinishGoesOnOneLevelAndLaterCrashesReloadNothing()
    {
        foreach (var (level, next) in new[] { ("s1", "s2"), ("s2", "s3"), ("s3", "homescreen") })
        {
            Load(level);
            Assert.Equal("won\n", Output(() => Engine.Collide(car.gameObject, win)));
            // Once the car has won, a crash prints nothing.
            Assert.Equal("", Output(() => Engine.Collide(car.gameObject, Jam)));
            Run(0.98f);
            Assert.Equal(level, SceneManager.GetActiveScene().name);
            Run(0.04f);
            // The next level loads between 0.98 s and 1.02 s after the win.
            Assert.Equal(next, SceneManager.GetActiveScene().name);
        }
    }

    [Fact]
    public void ReloadStillPendingFromACrashDoesNothingOnceWon()
    {
        StartRace();
        var first = car;
        Output(() => Engine.Collide(car.gameObject, Jam));
        Run(2.5f);
        Output(() => Engine.Collide(car.gameObject, win));
        // 3.1 s after the crash, its reload has not happened. The win's load follows about 1 s
        // after the win, at 3.5 s.
        Run(0.6f);
        Assert.Same(first, car);
        Assert.Equal("loaded s2\n", Run(0.5f));
    }

    [Fact]
    public void TrafficMovesUpAtTwelve()
    {
        Load("s1");
        var cars = traffic.transform;
        Run(1);
        // Build leaves every traffic body at rest, so a speed of 12 must be set by the traffic
        // script.
        Assert.All(Enumerable.Range(0, cars.childCount), i => Assert.Equal(new Vector2(0, 12), cars.GetChild(i).GetComponent<Rigidbody2D>().velocity));
    }

    [Fact]
    public void RoadLaysLengthCopiesEightApartAtZMinusThree()
    {
        Load("s1");
        var tile = road.obj;
        Run(0.02f);
        // Engine.objects keeps creation order, so the copies are compared in the order they were
        // laid.
        var copies = Engine.objects.Where(o => o.name == tile.name + "(Clone)").Select(o => o.transform.position).ToList();
        Assert.Equal(Enumerable.Range(0, road.length).Select(i => new Vector3(tile.position.x, tile.position.y + i * 8, -3)), copies);
    }

    [Fact]
    public void FinishHidesWhatHitsItButLetsAmbPassAndIncspeedAddsTwenty()
    {
        Load("s1");
        var collider = win.GetComponent<BoxCollider2D>();
        // A traffic car that hits the finish is hidden, while the collider stays on.
        Engine.Collide(Jam, win);
        Assert.False(Jam.activeSelf);
        Assert.True(collider.enabled);
        Output(() => Engine.Collide(car.gameObject, win));
        Assert.True(car.gameObject.activeSelf);
        Assert.False(collider.enabled);
        var rule = win.GetComponent<winsc>();
        Assert.Equal("count1\ncount2\n", Output(() => { rule.incspeed(); rule.incspeed(); }));
        // Two calls print count1 and count2 and leave speed at 75.
        Assert.Equal(75f, rule.speed);
    }
}
