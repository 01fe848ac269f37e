using System.Collections;
using UnityEngine;

/// <summary>
/// A delayed or OnGUI run, driven by the CoroutineHelper singleton.
/// </summary>
public class Run {

    public bool isDone;
    public bool abort;
    public System.Action onGUIaction;

    /// <summary>
    /// Runs the action once, after that many seconds of frame time.
    /// </summary>
    public static Run After(float aDelay, System.Action aAction)
    {
        var run = new Run();
        CoroutineHelper.Instance.StartCoroutine(run.RunAfter(aDelay, aAction));
        return run;
    }

    private IEnumerator RunAfter(float aDelay, System.Action aAction)
    {
        yield return new WaitForSeconds(aDelay);
        if (!abort)
        {
            aAction();
        }
        isDone = true;
    }
}
