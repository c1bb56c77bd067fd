/*
 * Turns each text line into simulated input for the Engine and reports to the given writer. Run
 * echoes the line and dispatches on its first word. Pointer commands go through Pointer, which
 * resolves names with Find and Matches. Inputs that reach the end of Run get one Engine.Frame and
 * then SettleTime of Engine.Run. Show walks the Canvas hierarchy recursively.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

/// <summary>
/// The host's commands, one a line: click / down / up NAME, drag NAME TARGET, swipe left|right,
/// key KEYCODE, wait SECONDS, show, quit. NAME is an active object's name or a path a/b, and #N
/// picks the Nth match. After each input the world runs for a second of game time.
/// </summary>
public class Commands
{
    public const float SettleTime = 1f;
    private const int DragSteps = 12;
    private readonly TextWriter output;

    public Commands(TextWriter output)
    {
        this.output = output;
    }

    /// <summary>Runs one command line; false when the session is over.</summary>
    public bool Run(string line)
    {
        // Runs of spaces give no empty words. A blank line, or one whose first word starts with #,
        // is skipped with no echo and no frame.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return true;
        }
        output.WriteLine("> " + line.Trim());
        switch (words[0])
        {
            case "quit":
                return false;
            case "show":
                Show();
                return true;
            case "wait":
                // wait returns at once, with no extra frame or settle. The invariant culture reads
                // 0.5 as half a second on any system locale.
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                return !Engine.HasQuit;
            case "key":
                Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                break;
            case "swipe":
                // With a screen width of 1080, swipe left presses at (540,0) and releases at
                // (-540,0) one frame later. Any word other than left swipes the other way.
                float half = Screen.width / 2f;
                float from = words[1] == "left" ? half : -half;
                Engine.PointerDown(new Vector2(from, 0), null);
                Engine.Frame();
                Engine.PointerUp(new Vector2(-from, 0));
                break;
            case "click":
            case "down":
            case "up":
            case "drag":
                // Pointer has already written why it failed. Returning here skips the frame and
                // settle and keeps the session going.
                if (!Pointer(words))
                {
                    return true;
                }
                break;
            default:
                output.WriteLine("unknown command: " + words[0]);
                return true;
        }
        // Returns false once the game has quit, which ends Program's loop.
        Engine.Frame();
        Engine.Run(SettleTime);
        return !Engine.HasQuit;
    }

    private bool Pointer(string[] words)
    {
        GameObject target = words.Length > 1 ? Find(words[1]) : null;
        // Only drag reads a second name; the other commands drop on the target itself. A missing
        // name leaves target null and prints the message.
        GameObject dropOn = words[0] == "drag" && words.Length > 2 ? Find(words[2]) : target;
        if (target == null || dropOn == null)
        {
            output.WriteLine("no active object " + string.Join(" ", words, 1, words.Length - 1));
            return false;
        }
        Vector2 start = target.transform.position;
        Vector2 end = dropOn.transform.position;
        // up sends only a release at the target with no press first, and down sends only the
        // press.
        if (words[0] != "up")
        {
            Engine.PointerDown(start, target);
        }
        if (words[0] == "click")
        {
            Engine.Frame();
            Engine.PointerUp(start);
        }
        else if (words[0] == "up")
        {
            Engine.PointerUp(start);
        }
        else if (words[0] == "drag")
        {
            // i starts at 1, so the last move lands exactly on end. From (0,0) to (120,60) the
            // moves are (10,5), (20,10) … (120,60), each after its own frame.
            for (int i = 1; i <= DragSteps; i++)
            {
                Engine.Frame();
                Engine.PointerMove(start + (end - start) * ((float)i / DragSteps));
            }
            Engine.Frame();
            Engine.PointerUp(end);
        }
        return true;
    }

    /// <summary>The Nth active object (1 by default) whose name or path ends with the given one.</summary>
    public static GameObject Find(string name)
    {
        int wanted = 1;
        int hash = name.LastIndexOf('#');
        // The test hash > 0 leaves a name that starts with # as it is. Card#2 asks for the second
        // match of Card.
        if (hash > 0)
        {
            wanted = int.Parse(name.Substring(hash + 1), CultureInfo.InvariantCulture);
            name = name.Substring(0, hash);
        }
        string[] parts = name.Split('/');
        foreach (GameObject go in Engine.AllObjects())
        {
            // wanted counts down only on active matches, in the order Engine.AllObjects gives
            // them.
            if (go.activeInHierarchy && Matches(go.transform, parts) && --wanted == 0)
            {
                return go;
            }
        }
        return null;
    }

    private static bool Matches(Transform t, string[] parts)
    {
        // Compares the parts from the last one up through the parents, so a/b matches any b whose
        // parent is a, wherever it sits. Running out of parents fails the match.
        for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
        {
            if (t == null || t.name != parts[i])
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>Prints the active objects under the Canvas, with each Text's text, each Image's sprite and fill, a colour other than white, and each Button marked.</summary>
    public void Show()
    {
        GameObject canvas = GameObject.Find("Canvas");
        if (canvas != null)
        {
            Show(canvas.transform, 0);
        }
    }

    private void Show(Transform t, int depth)
    {
        string line = new string(' ', depth * 2) + t.name;
        Text text = t.GetComponent<Text>();
        if (text != null && !string.IsNullOrEmpty(text.text))
        {
            line += " \"" + text.text.Replace("\n", "\\n") + "\"";
        }
        Graphic graphic = t.GetComponent<Graphic>();
        // Each channel is written with at most two decimals, so (1, 0.5, 0, 1) gives
        // color=1,0.5,0,1.
        if (graphic != null && graphic.color != Color.white)
        {
            Color c = graphic.color;
            line += " color=" + string.Join(",", Array.ConvertAll(new[] { c.r, c.g, c.b, c.a }, v => v.ToString("0.##", CultureInfo.InvariantCulture)));
        }
        Image image = t.GetComponent<Image>();
        if (image != null && image.enabled && image.sprite != null)
        {
            line += " <" + image.sprite.name + ">";
        }
        // fill is written even when the Image is disabled, e.g. 0.333 as fill=0.33.
        if (image != null && image.fillAmount < 1)
        {
            line += " fill=" + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture);
        }
        Button button = t.GetComponent<Button>();
        if (button != null)
        {
            line += button.enabled ? " [Button]" : " [Button, off]";
        }
        output.WriteLine(line);
        foreach (Transform child in t)
        {
            if (child.gameObject.activeSelf)
            {
                Show(child, depth + 1);
            }
        }
    }
}
