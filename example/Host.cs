// The text host: plays the engine's part of starting the game. It loads scene 0, then reads one
// command a line: click NAME [K], wait N, show, quit.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
    static bool quit;

    public static void Main()
    {
        Scenes.Register();
        Application.quitting += () => quit = true;
        Engine.Load(0);
        string line;
        while (!quit && (line = Console.ReadLine()) != null) Command(line);
    }

    public static void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int number = 1;
        if (words.Length == 0) return;
        if (words.Length > 2 || (words.Length == 2 && words[0] == "wait"))
        {
            if (!int.TryParse(words[words.Length - 1], out number) || number < 1)
            {
                Console.WriteLine("not a count: " + words[words.Length - 1]);
                return;
            }
        }
        if (words[0] == "click" && words.Length > 1) Click(words[1], number);
        else if (words[0] == "wait" && words.Length == 2) for (int i = 0; i < number; i++) Engine.Step();
        else if (words[0] == "show") Show();
        else if (words[0] == "quit") quit = true;
        else Console.WriteLine("commands: click NAME [K], wait N, show, quit");
    }

    /// <summary>Presses the K-th active object named name: mouse down for a frame, then up.</summary>
    static void Click(string name, int k)
    {
        GameObject target = Engine.Objects(true).Where(o => o.name == name).Skip(k - 1).FirstOrDefault();
        if (target == null)
        {
            Console.WriteLine("no active object named " + name + (k > 1 ? " (" + k + ")" : ""));
            return;
        }
        Selectable selectable = target.GetComponent<Selectable>();
        Input.mouseHeld = true;
        selectable?.OnPointerDown(new PointerEventData());
        Engine.Step();
        Input.mouseHeld = false;
        selectable?.OnPointerClick(new PointerEventData());
        Engine.Step();
    }

    static void Show()
    {
        foreach (GameObject o in Engine.Objects(true))
        {
            int depth = 0;
            for (Transform t = o.transform.parent; t != null; t = t.parent) depth++;
            Sprite sprite = o.GetComponent<Image>()?.sprite ?? o.GetComponent<SpriteRenderer>()?.sprite;
            Text text = o.GetComponent<Text>();
            Selectable selectable = o.GetComponent<Selectable>();
            Vector3 p = o.transform.position;
            Console.WriteLine(new string(' ', depth * 2) + o.name
                + (sprite != null ? " [" + sprite.name + "]" : "")
                + (text != null ? " \"" + text.text.Replace("\n", " ") + "\"" : "")
                + (p.x != 0 || p.y != 0 ? $" ({p.x:0.##}, {p.y:0.##})" : "")
                + (selectable != null && !(selectable.enabled && selectable.interactable) ? " off" : ""));
        }
    }
}
