// Plays the part of the engine's scenes (Build makes each scene's objects and fills the
// scripts' public fields) and of the player, on the engine stand-in of stubs/.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using static Scenes;

// Runs one scripted play-through and prints what happens: the home screen, picking level two, its
// countdown, driving, reaching the finish, the next level's countdown, a crash into traffic, the
// reload and quitting. Engine.build is set first so that every scene load calls Build. Build
// refills the static fields of Scenes, so the later lines that read car, win and traffic see the
// scene that is current at that moment.
Engine.build = Build;
SceneManager.LoadScene("homescreen");
// LoadScene only queues the name. This frame has no objects yet, and the home screen is built at
// the frame's end.
Engine.Step();
Run(0.04f);
menu.twost();
menu.scene();
// One frame runs the menu, then the queued level load replaces the home screen's objects.
Engine.Step();
Countdown();
Drive(KeyCode.UpArrow, 1);
Drive(KeyCode.RightArrow, 0.5f);
Drive(KeyCode.LeftArrow, 0.5f);
while (car.transform.position.y < win.transform.position.y) Engine.Step();
Position("at the finish");
Engine.Collide(car.gameObject, win);
// Fifty-five frames give the finish time to load the next level.
Run(1.1f);
Countdown();
var jam = traffic.transform.GetChild(0);
while (car.transform.position.y < jam.position.y) Engine.Step();
Position("at " + jam.name);
Engine.Collide(car.gameObject, jam.gameObject);
// Long enough for the crash's delayed reload of the level.
Run(3.1f);
Engine.Press(KeyCode.Escape);
while (!Application.quit) Engine.Step();
Console.WriteLine("quit");

static void Drive(KeyCode key, float seconds)
{
    Engine.Press(key);
    Run(seconds);
    Engine.Release(key);
    Position("after " + key);
}

static void Countdown()
{
    // Each number gets one frame to appear and then 1.98 s, so the loop takes 6 s (300 frames).
    // The final 0.04 s is past the race start.
    foreach (var shown in new[] { car.one, car.two, car.three })
    {
        Engine.Step();
        Console.WriteLine("countdown: " + shown.name + (shown.gameObject.activeSelf ? " shown" : " hidden"));
        Run(1.98f);
    }
    Run(0.04f);
    var audioSource = car.GetComponent<AudioSource>();
    Console.WriteLine("played: " + string.Join(", ", audioSource.played.Select(c => c.name)) + (audioSource.loop ? ", looping" : ""));
}

static void Position(string where) => Console.WriteLine($"car {where}: {car.transform.position}");

public static class Scenes
{
    public static LevelSelectMenu menu;
    public static carmv car;
    public static GameObject win;
    public static carsetsc traffic;
    public static scarr road;

    public static void Run(float seconds)
    {
        // Rounds to whole frames. For example, 1.98 / 0.02 gives 99 frames, and under half a frame
        // gives none.
        for (int i = 0; i < MathF.Round(seconds / Time.deltaTime); i++) Engine.Step();
    }

    /// <summary>
    /// The home screen gets the menu and counter objects, and every other name gets the same race
    /// layout. Each call overwrites the static fields, so references kept from earlier still point
    /// at the dropped scene's objects.
    /// </summary>
    public static void Build(string name)
    {
        Console.WriteLine("loaded " + name);
        if (name == "homescreen")
        {
            menu = new GameObject("menu").AddComponent<LevelSelectMenu>();
            menu.one = Item("one");
            menu.two = Item("two");
            menu.three = Item("three");
            var holder = new GameObject("holder");
            holder.AddComponent<CounterHolder>();
            new GameObject("logger").AddComponent<CounterLogger>().obj = holder;
            return;
        }
        win = new GameObject("win");
        win.transform.position = new Vector3(0, 400, 0);
        win.AddComponent<BoxCollider2D>();
        win.AddComponent<winsc>();
        traffic = new GameObject("traffic").AddComponent<carsetsc>();
        for (int i = 0; i < 3; i++)
        {
            var other = new GameObject("car" + i);
            // Traffic cars stand at x 3 and y 60, 100 and 140.
            other.transform.position = new Vector3(3, 60 + 40 * i, 0);
            other.AddComponent<Rigidbody2D>();
            other.AddComponent<BoxCollider2D>();
            other.transform.parent = traffic.transform;
        }
        road = new GameObject("road").AddComponent<scarr>();
        road.obj = new GameObject("tile").transform;
        road.length = 60;
        // The player's car is an ambulance: the finish lets "Amb" objects pass.
        var body = new GameObject("Ambulance");
        car = body.AddComponent<carmv>();
        car.body = body.AddComponent<Rigidbody2D>();
        body.AddComponent<BoxCollider2D>();
        body.AddComponent<AudioSource>().clip = new AudioClip { name = "engine" };
        car.honkClip = new AudioClip { name = "honk" };
        car.carcrash = new AudioClip { name = "crash" };
        car.cameraTransform = new GameObject("camera").transform;
        car.one = Hidden("one");
        car.two = Hidden("two");
        car.three = Hidden("three");
        car.win = win.transform;
    }

    static Transform Item(string name)
    {
        var item = new GameObject(name);
        item.AddComponent<UnityEngine.UI.Graphic>();
        return item.transform;
    }

    static Transform Hidden(string name)
    {
        var item = new GameObject(name);
        item.SetActive(false);
        return item.transform;
    }
}
