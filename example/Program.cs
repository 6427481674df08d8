// The start: does Unity's part as host. It builds MenuScene and GameScene as their scene files
// would, takes a click a line from standard input, runs about a second of frames and prints the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program {
    static List<GameObject> shown = new List<GameObject>();

    public static void Main() {
        Application.bundleIdentifier = "com.example.platformer";
        Scenes.Register();
        Engine.Load("MenuScene");
        Engine.Run(1);
        Print();
        for (string line; (line = Console.ReadLine()) != null; ) {
            Click(line);
            Print();
        }
    }

    /// <summary>Finds by number on the last screen, else by name, active objects first.</summary>
    public static GameObject Find(string nameOrNumber) {
        int number;
        if (int.TryParse(nameOrNumber, out number)) return shown[number - 1];
        return Engine.All().OrderBy(g => !g.activeInHierarchy).FirstOrDefault(g => g.name == nameOrNumber);
    }

    /// <summary>"object method", or "object SetActive true|false", then about a second of frames.</summary>
    public static void Click(string line) {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var target = words.Length == 2 || words.Length == 3 ? Find(words[0]) : null;
        if (target == null) Console.WriteLine("No such object or click: " + line);
        else if (words[1] == "SetActive") target.SetActive(words.Length == 3 && words[2] == "true");
        else target.SendMessage(words[1]);
        Engine.Run(1);
    }

    static void Print() {
        shown.Clear();
        Console.WriteLine("--- screen ---");
        foreach (var root in Engine.roots.ToList()) Print(root, 0);
    }

    static void Print(GameObject g, int depth) {
        if (!g.activeSelf) return;
        shown.Add(g);
        string line = shown.Count + " " + new string(' ', depth * 2) + g.name;
        var text = g.GetComponent<Text>();
        var image = g.GetComponent<Image>();
        var animator = g.GetComponent<Animator>();
        var offset = g.GetComponent<RectTransform>().offsetMin.x;
        if (text != null) line += " \"" + text.text?.Replace("\n", " ") + "\"";
        if (image != null) line += image.enabled ? " [" + image.sprite?.name + "]" : " [image off]";
        if (animator != null) line += " <" + animator.state + " at " + animator.speed.ToString("0.00") + ">";
        if (offset != 0) line += " offsetMin.x " + offset;
        Console.WriteLine(line);
        foreach (var child in g.transform.children.ToList()) Print(child.gameObject, depth + 1);
    }
}
