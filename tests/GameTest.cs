using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game from the start's scene on saved data of its own, and taps as the start does.
/// </summary>
public abstract class GameTest : IDisposable
{
    private string prefs;
    protected Host game;

    /// <summary>Starts the game on the given saved "key=value" lines.</summary>
    protected string Start(params string[] saved)
    {
        Saved(saved);
        game = new Host();
        return game.Opening;
    }

    /// <summary>Quits and starts again on what the game saved.</summary>
    protected string Restart()
    {
        game.Dispose();
        game = new Host();
        return game.Opening;
    }

    /// <summary>Saved data in a new file, which the game reads from then on.</summary>
    protected void Saved(params string[] saved)
    {
        DeletePrefs();
        prefs = Path.GetTempFileName();
        File.WriteAllLines(prefs, saved);
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
    }

    /// <summary>Taps each line and returns what the last one showed.</summary>
    protected string Tap(params string[] lines)
    {
        string shown = null;
        foreach (string line in lines)
        {
            shown = game.Do(line);
        }
        return shown;
    }

    protected static T Find<T>() where T : Object
    {
        return FindAll<T>().Single();
    }

    protected static WeaponList Weapons
    {
        get { return Find<ScreenManager>().weaponData; }
    }

    protected static T[] FindAll<T>() where T : Object
    {
        return Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
    }

    /// <summary>The object of that name among a script's children.</summary>
    protected static GameObject Child(Component under, string name)
    {
        return Enumerable.Range(0, under.transform.childCount).Select(i => under.transform.GetChild(i).gameObject).Single(c => c.name == name);
    }

    /// <summary>The text of the child of that name, or null while it is hidden.</summary>
    protected static string Text(Component under, string name)
    {
        GameObject child = Child(under, name);
        return child.activeInHierarchy ? child.transform.GetComponent<TMPro.TextMeshProUGUI>().text : null;
    }

    /// <summary>The index of the shown answer button that holds the name.</summary>
    protected static int Answer(string shown, string name)
    {
        return int.Parse(Regex.Match(shown, @"answer(\d): " + Regex.Escape(name) + "\n").Groups[1].Value);
    }

    public void Dispose()
    {
        game?.Dispose();
        UnityPurchasing.paysPurchases = false;
        DeletePrefs();
    }

    private void DeletePrefs()
    {
        if (prefs != null)
        {
            File.Delete(prefs);
        }
    }
}
