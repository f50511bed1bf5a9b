// The start: builds the scene, runs the player loop on simulated time and does the device's part.
// It reads one tap per line from standard input and prints what the device did and what the
// shown screen holds after each line. It ends at the end of input or when the game quits.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public sealed class Host : IDisposable
{
    private GameObject scene;

    public bool HasQuit { get; private set; }

    /// <summary>What the device showed once the game opened.</summary>
    public string Opening { get; }

    public Host()
    {
        Application.quitting += Quit;
        Opening = Capture(() => scene = Scene.Build());
    }

    /// <summary>
    /// One typed line: `Script.Method [n]`, `back`, `click`, `mouse x` or `wait s`. Then about two
    /// simulated seconds pass, and the log lines and the shown screen come back.
    /// </summary>
    public string Do(string line)
    {
        return Capture(() => Act(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries)));
    }

    public void Dispose()
    {
        Application.quitting -= Quit;
        Object.Destroy(scene);
    }

    private void Quit()
    {
        HasQuit = true;
    }

    private string Capture(Action act)
    {
        TextWriter stdout = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            act();
            PlayerLoop.Run(2f);
            Print(output);
        }
        finally
        {
            Console.SetOut(stdout);
        }
        return output.ToString();
    }

    private static void Act(string[] words)
    {
        if (words.Length == 0)
        {
            return;
        }
        switch (words[0])
        {
            case "back":
                Input.PressForOneFrame(KeyCode.Escape);
                return;
            case "click":
                Input.PressForOneFrame(KeyCode.Mouse0);
                return;
            case "mouse":
                Input.mousePosition = new Vector3(float.Parse(words[1]), 0);
                return;
            case "wait":
                PlayerLoop.Run(float.Parse(words[1]));
                return;
        }
        string[] call = words[0].Split('.');
        Type type = call.Length == 2 ? typeof(BaseScreen).Assembly.GetType(call[0]) : null;
        Object[] targets = type == null ? new Object[0] : Object.FindObjectsOfType(type);
        MethodInfo method = type?.GetMethod(call[1], BindingFlags.Instance | BindingFlags.Public);
        int n = words.Length > 1 ? int.Parse(words[1]) : 0;
        // A method that takes an int gets n; one that takes nothing is called on the n-th active object.
        Object target = targets.ElementAtOrDefault(method?.GetParameters().Length == 1 ? 0 : n);
        if (method == null || target == null)
        {
            Console.WriteLine("(no active " + words[0] + ")");
            return;
        }
        try
        {
            method.Invoke(target, method.GetParameters().Length == 1 ? new object[] { n } : null);
        }
        catch (TargetInvocationException e)
        {
            // As the engine does, a script's exception is logged and the game goes on.
            Console.WriteLine("(error: " + e.InnerException + ")");
        }
    }

    private static void Print(StringWriter output)
    {
        foreach (BaseScreen screen in Object.FindObjectsOfType(typeof(BaseScreen)))
        {
            output.WriteLine("== " + screen.name + " | coins " + DataController.PlayerData.Money);
            Texts(screen.transform, output);
        }
        foreach (Type part in new[] { typeof(TopBarController), typeof(Dialog), typeof(AchievementUnlockDialog) })
        {
            foreach (Component shown in Object.FindObjectsOfType(part))
            {
                output.WriteLine("-- " + shown.name);
                Texts(shown.transform, output);
            }
        }
    }

    /// <summary>The active texts and pictures under an object, as `name: text`.</summary>
    private static void Texts(Transform t, StringWriter output)
    {
        if (!t.gameObject.activeInHierarchy)
        {
            return;
        }
        string text = t.GetComponent<TextMeshProUGUI>()?.text ?? t.GetComponent<Text>()?.text;
        tk2dBaseSprite sprite = t.GetComponent<tk2dBaseSprite>();
        if (text != null)
        {
            // A text on a red or green button or slot says so.
            Color? back = t.parent?.GetComponent<Image>()?.color;
            output.WriteLine(t.name + ": " + text + (back?.g == 0 ? " (red)" : back?.r == 0 ? " (green)" : ""));
        }
        else if (sprite?.CurrentSprite != null)
        {
            // A faded picture is one beside the one in front (the deadmatch carousel).
            output.WriteLine(t.name + ": [" + (sprite.Collection == null ? "" : sprite.Collection.name + "/") + sprite.CurrentSprite + "]" + (sprite.color.a < 1 ? " (faded)" : ""));
        }
        for (int i = 0; i < t.childCount; i++)
        {
            Texts(t.GetChild(i), output);
        }
    }
}

public static class Program
{
    public static void Main()
    {
        using (Host host = new Host())
        {
            Console.Write(host.Opening);
            string line;
            while (!host.HasQuit && (line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                Console.Write(host.Do(line));
            }
        }
    }
}
