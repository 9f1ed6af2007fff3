// The text host: plays the engine's part of starting the game. It loads scene 0, then reads one
// command a line: click NAME [K], wait N, show, quit.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Set by the quit command or, through Application.quitting, by a script that calls
    /// Application.Quit; Main checks it only between commands.
    /// </summary>
    static bool quit;

    public static void Main()
    {
        // Builders must be registered before the first load, because Load indexes Engine.scenes
        // and a missing key throws.
        Scenes.Register();
        Application.quitting += () => quit = true;
        Engine.Load(0);
        string line;
        while (!quit && (line = Console.ReadLine()) != null) Command(line);
    }

    public static void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.FirstOrDefault() ?? "";
        // The count is the second word for wait and the third for click, so "wait 50" gives 50 and
        // "click back 2" gives 2.
        string countText = words.ElementAtOrDefault(command == "wait" ? 1 : 2);
        int count = 1;
        // A count that is not a positive integer prints an error and runs nothing; with no count
        // word, count stays 1.
        if (countText != null && (!int.TryParse(countText, out count) || count < 1))
            Console.WriteLine("not a count: " + countText);
        else if (command == "click" && words.Length > 1) Click(words[1], count);
        else if (command == "wait" && countText != null) for (int i = 0; i < count; i++) Engine.Step();
        else if (command == "show") Show();
        else if (command == "quit") quit = true;
        else if (command != "") Console.WriteLine("commands: click NAME [K], wait N, show, quit");
    }

    /// <summary>Presses the K-th active object named name: mouse down for a frame, then up.</summary>
    static void Click(string name, int k)
    {
        // Skip(k - 1) picks the K-th match in tree order, so "click good 3" takes the third active
        // object named good.
        GameObject target = Engine.Objects().Where(o => o.name == name).Skip(k - 1).FirstOrDefault();
        if (target == null)
        {
            Console.WriteLine("no active object named " + name + (k > 1 ? " (" + k + ")" : ""));
            return;
        }
        Selectable selectable = target.GetComponent<Selectable>();
        // The mouse stays held through one frame so that scripts reading Input.GetMouseButton(0)
        // see the press; an object without a Selectable still gets that frame.
        Input.mouseHeld = true;
        selectable?.OnPointerDown(new PointerEventData());
        Engine.Step();
        Input.mouseHeld = false;
        selectable?.OnPointerClick(new PointerEventData());
        Engine.Step();
    }

    static void Show()
    {
        foreach (GameObject o in Engine.Objects())
        {
            int depth = 0;
            for (Transform t = o.transform.parent; t != null; t = t.parent) depth++;
            Sprite sprite = o.GetComponent<Image>()?.sprite ?? o.GetComponent<SpriteRenderer>()?.sprite;
            Text text = o.GetComponent<Text>();
            Selectable selectable = o.GetComponent<Selectable>();
            Vector3 p = o.transform.position;
            // Each line is indented two spaces per ancestor; the position appears only when x or y
            // is nonzero, as in "(-4.25, -2)", and "off" marks a disabled or non-interactable
            // Selectable.
            Console.WriteLine(new string(' ', depth * 2) + o.name
                + (sprite != null ? " [" + sprite.name + "]" : "")
                + (text != null ? " \"" + text.text.Replace("\n", " ") + "\"" : "")
                + (p.x != 0 || p.y != 0 ? $" ({p.x:0.##}, {p.y:0.##})" : "")
                + (selectable != null && !(selectable.enabled && selectable.interactable) ? " off" : ""));
        }
    }
}
