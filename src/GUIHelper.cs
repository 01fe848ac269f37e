using UnityEngine;

/// <summary>
/// See http://docs.unity3d.com/Documentation/ScriptReference/GUI.Window.html
/// </summary>
public class GUIHelper {


    /// <summary>
    /// Arbitrary but high enough to avoid conflicts with your own code. (if code is mixed)
    /// </summary>
    static int m_WinIDCounter = 1340;

    /// <summary>
    /// Window id's need to be unique. This returns a cheap auto-increasing number
    /// </summary>
    /// <returns></returns>
    public static int GetFreeWindowID()
    {
        // Returns the counter's value, then increments it. The first id is 1340, then 1341, and so
        // on.
        return m_WinIDCounter++;
    }

}
