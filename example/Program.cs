/*
 * Main fixes the invariant culture so numbers parse and print with a dot. It then seeds Random,
 * registers GameScene.Build as build index 0 and loads it. Each line from standard input becomes
 * one command: input commands set the stub Input and advance one or more frames, while show prints
 * the camera and every active object. A malformed number or a missing argument throws out of Run
 * and ends the loop.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.U2D;

/// <summary>
/// Plays the Unity engine's part: registers the scene as build index 0, loads it, and runs frames
/// from commands read one a line. See the README for the commands.
/// </summary>
public static class Program
{
    public static void Main()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Start(1);
        string line;
        while ((line = Console.ReadLine()) != null) Run(line, Console.Out);
    }

    public static void Start(int seed)
    {
        UnityEngine.Random.InitState(seed);
        // The pointer starts at the screen centre, (400, 300), which maps to the camera's own
        // position.
        Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        Engine.RegisterScene(0, GameScene.Build);
        SceneManager.LoadScene(0);
    }

    public static void Run(string line, TextWriter output)
    {
        string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int Number(int i) => int.Parse(word[i]);
        // A blank line splits into no words and does nothing.
        switch (word.Length == 0 ? "" : word[0])
        {
            case "move":
                Input.mousePosition = new Vector3(Number(1), Number(2), 0);
                Frames(1);
                break;
            case "down":
            case "up":
                // A held button stays held until an "up" command. Input reports a press only in
                // the first frame after "down".
                Input.SetKey(KeyCode.Mouse0, word[0] == "down");
                Frames(1);
                break;
            case "click":
                // A click takes three frames: the move, the press and the release.
                Run("move " + word[1] + " " + word[2], output);
                Run("down", output);
                Run("up", output);
                break;
            case "key":
                // Parsing ignores case, and names outside the stub's KeyCode throw.
                KeyCode key = Enum.Parse<KeyCode>(word[1], true);
                Input.SetKey(key, true);
                Frames(Number(2));
                Input.SetKey(key, false);
                break;
            case "scroll":
                // Input.EndFrame clears the scroll delta, so it lasts exactly one frame.
                Input.mouseScrollDelta = new Vector2(0, Number(1));
                Frames(1);
                break;
            case "wait":
                Frames(Number(1));
                break;
            case "show":
                Show(output);
                break;
            case "":
                break;
            default:
                output.WriteLine("unknown command: " + line);
                break;
        }
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    // What the screen would show: the camera, then each active object.
    static void Show(TextWriter output)
    {
        output.WriteLine("camera " + Point(Camera.main.transform.position));
        foreach (GameObject go in Engine.Scene)
        {
            string line = go.name + " " + Point(go.transform.position) + " rot " + go.transform.eulerAngles.z.ToString("0.#");
            SpriteRenderer renderer = go.GetComponent<SpriteRenderer>();
            SpriteShapeController shape = go.GetComponent<SpriteShapeController>();
            if (renderer != null) line += " sprite " + renderer.sprite?.name + " alpha " + renderer.color.a.ToString("0.00");
            if (shape != null) line += " shape " + shape.spriteShape.name + " tangent " + Point(shape.spline.GetLeftTangent(1));
            output.WriteLine(line);
        }
    }

    static string Point(Vector3 v)
    {
        // The third format section catches values that round to zero. For example, -0.001 prints
        // "0" rather than "-0".
        return "(" + v.x.ToString("0.##;-0.##;0") + ", " + v.y.ToString("0.##;-0.##;0") + ")";
    }
}
