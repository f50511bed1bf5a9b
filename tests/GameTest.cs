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
    private readonly string prefs = Path.GetTempFileName();
    protected Host game;

    /// <summary>Starts the game on the given saved "key=value" lines.</summary>
    protected string Start(params string[] saved)
    {
        File.WriteAllLines(prefs, saved);
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
        game = new Host();
        return game.Opening;
    }

    /// <summary>Taps each line and returns what the last one showed.</summary>
    protected string Tap(params string[] lines)
    {
        return lines.Select(game.Do).Last();
    }

    protected static T Find<T>() where T : Object
    {
        return (T)Object.FindObjectsOfType(typeof(T)).Single();
    }

    protected static WeaponList Weapons
    {
        get { return Find<ScreenManager>().weaponData; }
    }

    /// <summary>The shown text of the object of that name under a script.</summary>
    protected static string Text(Component under, string name)
    {
        for (int i = 0; i < under.transform.childCount; i++)
        {
            Transform child = under.transform.GetChild(i);
            if (child.name == name && child.gameObject.activeInHierarchy)
            {
                return child.GetComponent<TMPro.TextMeshProUGUI>().text;
            }
        }
        return null;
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
        File.Delete(prefs);
    }
}
