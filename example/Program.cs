// Does the Unity host's part: builds the loaded scene in code as its scene file would hold it, sends the
// engine's messages, and reads the player's input and the physics contacts from standard input.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

// Scene 0 is the menu. Load builds it and sends it Awake and Start before the first line of input
// is read.
Host.Load(0);
while (!Application.quitRequested)
{
    // The state is printed before each read, so the output shown before a prompt is the state left
    // by the previous line.
    Host.Report();
    string line = Console.ReadLine();
    // At the end of input the program stops without printing quit. That line appears only once a
    // script has called Application.Quit.
    if (line == null)
    {
        return;
    }
    Host.Step(line);
}
Console.WriteLine("quit");

public static class Host
{
    /// <summary>
    /// Gives the first object in the loaded scene with that name, or null. Step and Report then
    /// throw on a name that is not there.
    /// </summary>
    public static GameObject Named(string name) => GameObject.live.Find(o => o.name == name);

    // One typed line: a contact, a button click or a frame; then the scene that a script loaded, if any.
    public static void Step(string line)
    {
        string[] words = line.Split(' ');
        if (words[0] == "touch" || words[0] == "leave")
        {
            string message = words[0] == "touch" ? "OnTriggerEnter2D" : "OnTriggerExit2D";
            // For "touch Ball0 Point0", Ball0 gets the message with Point0's collider and Point0
            // gets it with Ball0's, as 2D physics reports a trigger to both sides.
            Named(words[1]).SendMessage(message, Named(words[2]).GetComponent<Collider2D>());
            Named(words[2]).SendMessage(message, Named(words[1]).GetComponent<Collider2D>());
        }
        else if (words[0] == "click")
        {
            Named("Canvas").SendMessage(words[1]);
        }
        else
        {
            // Every other line is one frame. "jump" and "cancel" each hold one button, and any
            // other text holds an empty-named button, which releases the others. Only frame lines
            // call Input.Hold, so touches and clicks do not move the button edges on.
            Input.Hold(line == "jump" ? "Jump" : line == "cancel" ? "Cancel" : "");
            // Every object gets FixedUpdate before any object gets Update.
            Send("FixedUpdate", "Update");
        }
        // A script's LoadScene has already emptied the scene. The host builds the requested scene
        // here, after all of this line's messages are sent.
        if (SceneManager.requested is int scene)
        {
            Load(scene);
        }
    }

    static void Send(params string[] messages)
    {
        foreach (var message in messages)
        {
            // The list is copied for each message, so an object made while a message is going out,
            // such as an instantiated particle, gets only the messages that follow.
            GameObject.live.ToList().ForEach(o => o.SendMessage(message));
        }
    }

    static GameObject Make(string name, string tag, float x, float y, params Type[] components)
    {
        var o = new GameObject(name, components) { tag = tag };
        o.transform.position = new Vector3(x, y, 0);
        return o;
    }

    public static void Load(int scene)
    {
        SceneManager.LoadScene(scene);
        // Cleared so that Step does not build this scene a second time.
        SceneManager.requested = null;
        if (scene == 0)
        {
            Make("Menu", "Untagged", 0, 0, typeof(MainMenu));
        }
        else
        {
            Make("Camera", "MainCamera", 0, 0, typeof(Camera)).transform.position = new Vector3(0, 0, -10);
            var canvas = Make("Canvas", "Untagged", 0, 0, typeof(GameRule), typeof(LevelMange));
            // Scene 2 is the last level: its canvas rule is set to return to the menu, and its
            // goal is marked as last.
            canvas.GetComponent<LevelMange>().ReturnMainMenu = scene == 2;
            // Win and Lose are placed under the canvas's transform, so Transform.Find on the
            // canvas finds them by name.
            new GameObject("Win").transform.SetParent(canvas.transform);
            new GameObject("Lose").transform.SetParent(canvas.transform);
            for (int i = 0; i < 3; i++)
            {
                // The balls start at y 0, -1 and -2, with Ball0 as the root and every joint and
                // line turned off.
                var ball = Make("Ball" + i, "Ball", 0, -i, typeof(Rigidbody2D), typeof(SpringJoint2D), typeof(LineRenderer), typeof(Collider2D), typeof(ballSelf));
                ball.GetComponent<SpringJoint2D>().enabled = ball.GetComponent<LineRenderer>().enabled = false;
                ball.GetComponent<ballSelf>().isRoot = i == 0;
            }
            // Both fixed points share one path, (4,0) to (4,3). Point0 stays at the origin; Point1
            // starts at (4,0) and is the one that moves.
            var nav = new[] { Make("Nav0", "Untagged", 4, 0).transform, Make("Nav1", "Untagged", 4, 3).transform };
            for (int i = 0; i < 2; i++)
            {
                var o = Make("Point" + i, "Untagged", 4 * i, 0, typeof(Animator), typeof(Collider2D));
                var point = o.AddComponent<FixedPoint>();
                point.Ring1render = o.AddComponent<MeshRenderer>();
                point.Ring2render = o.AddComponent<MeshRenderer>();
                point.Moving = i == 1;
                point.NavPoint = nav;
            }
            // The goal is at (8,0) and needs two balls. Particle is only the original that
            // Instantiate copies.
            var goal = Make("Goal", "Untagged", 8, 0, typeof(NextLevel), typeof(SpriteRenderer), typeof(Collider2D)).GetComponent<NextLevel>();
            goal.ballsNeeded = 2;
            goal.ParticlePrefab = new GameObject("Particle");
            goal.LastLevel = scene == 2;
            // The pit is tagged Lose, not named Lose. The Lose panel is the canvas child.
            Make("Pit", "Lose", 0, -10, typeof(Collider2D));
            Make("Control", "Untagged", 0, 0, typeof(control));
        }
        // Awake reaches every object before any object gets Start, and only after the whole scene
        // exists.
        Send("Awake", "Start");
    }

    public static void Report()
    {
        Console.WriteLine($"scene {SceneManager.GetActiveScene().buildIndex}");
        // The menu has no canvas, so only its scene number is printed.
        if (Named("Canvas") == null)
        {
            return;
        }
        Console.WriteLine($"  win {Named("Win").activeSelf}, lose {Named("Lose").activeSelf}, camera {Camera.main.transform.position}");
        foreach (var o in GameObject.live)
        {
            var rope = o.GetComponent<SpringJoint2D>();
            var point = o.GetComponent<FixedPoint>();
            if (rope != null)
            {
                Console.WriteLine($"  {o.name} {o.transform.position} rope {(rope.enabled ? $"on {rope.distance:F2}" : "off")} {o.GetComponent<Rigidbody2D>().constraints}");
            }
            else if (point != null)
            {
                // Shows green when the emission colour has any green. GetColor throws if no script
                // has set _EmissionColor yet.
                string rings = point.Ring1render.material.GetColor("_EmissionColor").g > 0 ? "green" : "red";
                Console.WriteLine($"  {o.name} {o.transform.position} {(point.used ? "held" : "free")} rings {rings}");
            }
        }
    }
}
