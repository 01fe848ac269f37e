/*
 * Base for the tests: each fixture gets its own temporary prefs file, starts a game on it through
 * Host, sends commands and reads the scene and Engine.Log. Engine and PlayerPrefs keep static
 * state, so tests are run one at a time.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One game in the host's scene, on a fresh prefs file, played with the host's commands.
/// </summary>
public abstract class Play : IDisposable {

    protected readonly string prefs = Path.GetTempFileName();

    protected Play() {
        // Silences the console; Engine.Log still keeps every line for Said and Count.
        Engine.Out = null;
    }

    /// <summary>
    /// The tutorial flag is set after Open, which clears all values; with tutorialDone false, only
    /// Host.Start gets the file.
    /// </summary>
    protected void Start(bool tutorialDone = true) {
        if (tutorialDone) {
            PlayerPrefs.Open(prefs);
            PlayerPrefsX.SetBool("tutorial", true);
        }
        Host.Start(prefs);
    }

    protected void Do(params string[] commands) {
        foreach (string command in commands) {
            Host.Execute(command);
        }
    }

    protected static string Text(string path) {
        return Host.Find(path).GetComponent<Text>().text;
    }

    protected static bool Shown(string path) {
        return Host.Find(path).gameObject.activeInHierarchy;
    }

    protected static bool Said(string line) {
        return Engine.Log.Contains(line);
    }

    protected static int Count(string line) {
        return Engine.Log.FindAll(l => l == line).Count;
    }

    protected static GlobalVariable Numbers {
        get { return GlobalVariable.instance; }
    }

    public void Dispose() {
        File.Delete(prefs);
    }

}
