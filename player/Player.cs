// The start: does what Unity's player does and no more. It builds the scene, then runs frames of
// 1/60 s of game time on the commands typed one a line (README.md lists them).
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
    /// <summary>
    /// One frame runs before the first command is read. Input ends at end of stream or once
    /// Engine.quit is set. The closing "quit" goes through Run, so the shutdown path matches a
    /// typed quit. If quit was already reached, the check at the top of Run makes that call do
    /// nothing.
    /// </summary>
    public static void Main()
    {
        Scene.Build();
        Engine.Frame();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) Run(line);
        Run("quit");
    }

    public static void Run(string line)
    {
        if (Engine.quit) return;
        // Runs of spaces collapse, so "  wait   2" gives two words. A blank line gives none, and
        // FirstOrDefault then returns null.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case null: break;
                case "click": Click(words[1]); break;
                case "hold":
                    Input.mouseHeld = true;
                    // The pointer x is fixed at 540, and y is the optional third word. Without it,
                    // "hold 1.5" holds for 1.5 s at a quarter of the screen height.
                    Input.mousePosition = new Vector3(540, words.Length > 2 ? Number(words[2]) : Screen.height / 4f, 0);
                    Wait(Number(words[1]));
                    // The button stays down through every frame of the wait. The release is first
                    // seen by the frame of the next command.
                    Input.mouseHeld = false;
                    break;
                case "key":
                    // The key name matches a KeyCode member with case ignored. A missing word or
                    // an unknown name throws and goes to the catch below.
                    Input.keysDown.Add(Enum.Parse<KeyCode>(words[1], true));
                    Engine.Frame();
                    break;
                case "wait": Wait(Number(words[1])); break;
                // Pause and resume only send the message; no frame of game time passes.
                case "pause": Engine.SendToAll("OnApplicationPause", true); break;
                case "resume": Engine.SendToAll("OnApplicationPause", false); break;
                case "show": Show(); break;
                case "quit": Application.Quit(); break;
                default: Console.WriteLine("unknown command: " + line); break;
            }
        }
        catch (Exception e) { Engine.Fail(e); }
        // This is sent right after the command that set quit. Every later call returns at the top
        // of Run, so it is sent once.
        if (Engine.quit) Engine.SendToAll("OnApplicationQuit");
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse with a dot whatever the machine's locale.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static void Wait(float seconds)
    {
        // The 0.001 s slack keeps float rounding from adding a frame. For "wait 0.05" at 1/60 s
        // frames, until is start + 0.049, so frames end at 0.0167, 0.0333 and 0.05: three frames.
        // Zero or negative seconds runs none.
        for (var until = Time.time + seconds - .001f; Time.time < until && !Engine.quit;) Engine.Frame();
    }

    /// <summary>Presses the active button of that name, as a tap would, then runs a frame.</summary>
    static void Click(string name)
    {
        // A same-named object inside a hidden panel is skipped, so only a visible button is
        // pressed. Ties go to the first in Engine.objects order.
        var button = Engine.objects.Where(g => g.name == name && g.activeInHierarchy).Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null);
        if (button == null) Console.WriteLine("no active button " + name);
        else if (!button.interactable) Console.WriteLine(name + " can't be pressed now");
        else button.onClick.Invoke();
        // The frame runs even when nothing was pressed, so a click always advances game time by
        // one frame.
        Engine.Frame();
    }

    static void Show()
    {
        Console.WriteLine($"--- screen at {Time.time:0.00} s");
        // Only active roots start the walk; the recursion below prints each subtree.
        foreach (var g in Engine.objects.Where(g => g.transform.parent == null && g.activeInHierarchy)) Show(g.transform, "");
        Console.WriteLine("---");
    }

    static void Show(Transform t, string indent)
    {
        // An inactive child hides its whole subtree. Its parent is already known to be active
        // here, so activeSelf is enough.
        if (!t.gameObject.activeSelf) return;
        // Pieces follow the component order of the object. RectTransform is tested before
        // Transform, so a UI object prints its size and not a position. Fill shows only below 1,
        // size only when its width is positive, and yaw only when nonzero.
        var line = indent + t.gameObject.name + string.Concat(t.gameObject.components.Select(c => c switch
        {
            Text x => $" \"{x.text}\" {x.color}",
            TMP_Text x => $" \"{x.text}\" {x.color}",
            Image x => $" [{x.sprite?.name}] {x.color}" + (x.fillAmount < 1 ? $" fill {x.fillAmount:0.00}" : ""),
            RawImage x => x.texture == null ? "" : $" [{x.texture.width}x{x.texture.height} texture]",
            RectTransform x => x.sizeDelta.x > 0 ? $" size {x.sizeDelta.x:0.#}x{x.sizeDelta.y:0.#}" : "",
            Transform x => $" at {x.position}" + (x.localEulerAngles.y != 0 ? $" turned {x.localEulerAngles.y % 360:0}" : ""),
            Renderer x => " " + x.shownColor,
            Button x => x.interactable ? " (button)" : " (button, can't be pressed)",
            _ => ""
        }));
        // Newlines inside texts are escaped, so each object stays on one output line.
        Console.WriteLine(line.Replace("\n", "\\n"));
        foreach (var child in t.children) Show(child, indent + "  ");
    }
}
