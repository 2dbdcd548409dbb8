// The example host: it plays the engine's part for the game's scripts (the scene, frames, clicks
// and trigger events), reading one typed command a line from standard input.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    static GameObject canvas;

    public static void Main()
    {
        canvas = new GameObject("Canvas");
        canvas.transform.localScale = new Vector3(0.01f, 0.01f, 1);
        canvas.AddComponent<GameMain>();
        canvas.SendMessage("Start", null);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            switch (words[0])
            {
                case "wait":
                    int frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / 0.02f);
                    for (int i = 0; i < frames; i++)
                    {
                        Time.deltaTime = 0.02f;
                        canvas.BroadcastMessage("Update");
                    }
                    break;
                case "click":
                    Button button = Find(words[1])?.GetComponent<Button>();
                    if (button != null)
                    {
                        button.onClick.Invoke();
                    }
                    break;
                case "enter":
                case "exit":
                    GameObject a = Find(words[1]);
                    GameObject b = Find(words[2]);
                    if (a != null && b != null)
                    {
                        string message = words[0] == "enter" ? "OnTriggerEnter2D" : "OnTriggerExit2D";
                        a.SendMessage(message, b.GetComponent<Collider2D>());
                        b.SendMessage(message, a.GetComponent<Collider2D>());
                    }
                    break;
                case "show":
                    Show(canvas.transform, 0);
                    break;
                default:
                    Console.WriteLine("unknown command: " + words[0] + " (wait S, click PATH, enter PATH PATH, exit PATH PATH, show)");
                    break;
            }
        }
    }

    static GameObject Find(string path)
    {
        Transform found = canvas.transform.Find(path);
        if (found == null)
        {
            Console.WriteLine("nothing at " + path);
            return null;
        }
        return found.gameObject;
    }

    static void Show(Transform transform, int depth)
    {
        GameObject go = transform.gameObject;
        if (!go.activeSelf)
        {
            return;
        }
        string line = new string(' ', depth * 2) + go.name + " " + transform.position + " size " + ((RectTransform)transform).sizeDelta
            + " angle " + transform.localEulerAngles.z.ToString("F1");
        Text text = go.GetComponent<Text>();
        if (text != null)
        {
            line += " text \"" + text.text + "\"";
        }
        Image image = go.GetComponent<Image>();
        if (image != null && image.sprite != null)
        {
            line += " sprite " + image.sprite.name;
        }
        Console.WriteLine(line);
        for (int i = 0; i < transform.childCount; i++)
        {
            Show(transform.GetChild(i), depth + 1);
        }
    }
}
