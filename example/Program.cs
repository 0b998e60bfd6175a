using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads scene Start, then runs one typed command a line and prints the screen after each.
/// </summary>
public static class Program
{
    const string Usage = "commands: click X Y | key left | key right | wait S";

    /// <summary>An optional whole number seeds the chance, for a board that can be replayed.</summary>
    public static void Main(string[] args)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Setup();
        if (args.Length > 0) UnityEngine.Random.InitState(int.Parse(args[0]));
        SceneManager.LoadScene("Start");
        Engine.Frame();
        Print();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words is ["click", var x, var y] && float.TryParse(x, out var px) && float.TryParse(y, out var py))
                Engine.Click(px, py);
            else if (words is ["key", "left"]) Engine.Press(KeyCode.LeftArrow);
            else if (words is ["key", "right"]) Engine.Press(KeyCode.RightArrow);
            else if (words is ["wait", var s] && double.TryParse(s, out var seconds)) Engine.Wait(seconds);
            else { Console.WriteLine(Usage); continue; }
            Print();
        }
    }

    /// <summary>The active scene, then x 0 to 7 by y 5 to 0: the front-most sprite's first letter.</summary>
    static void Print()
    {
        Console.WriteLine(Engine.ActiveScene);
        for (int y = 5; y >= 0; y--)
        {
            var row = Enumerable.Range(0, 8).Select(x => Engine.Objects
                .Where(o => Math.Round(o.transform.position.x) == x && Math.Round(o.transform.position.y) == y)
                .OrderBy(o => o.transform.position.z)
                .Select(o => o.GetComponent<SpriteRenderer>()?.sprite).Where(s => s != null)
                .Select(s => s.name[0]).DefaultIfEmpty('.').First());
            Console.WriteLine(string.Concat(row));
        }
    }
}
