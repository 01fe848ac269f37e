using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton MonoBehaviour that keeps the scheduled OnGUI runs
/// and drives them every OnGUI call.
/// </summary>
public class CoroutineHelper : MonoBehaviourSingleton<CoroutineHelper> {

    /// <summary>
    /// The runs registered for OnGUI.
    /// </summary>
    List<Run> m_OnGUIObjects = new List<Run>();

    #region Public API

    /// <summary>
    /// Number of OnGUI runs currently registered.
    /// </summary>
    public int ScheduledOnGUIItems
    {
        get
        {
            return m_OnGUIObjects.Count;
        }
    }

    /// <summary>
    /// Registers an OnGUI run inside the lifecycle of this helper.
    /// </summary>
    public Run Add(Run aRun)
    {
        if (aRun != null)
        {
            m_OnGUIObjects.Add(aRun);
        }
        return aRun;
    }


    #endregion

    #region Implementation

    /// <summary>
    /// Invokes the OnGUI action of every run that is still active
    /// and marks the others as done.
    /// </summary>
    void OnGUI()
    {
        // OnGUI can run several times per frame, so finished runs are only flagged here. Removing
        // them happens once, in Update.
        for (int i = 0; i < m_OnGUIObjects.Count; i++)
        {
            var obj = m_OnGUIObjects[i];
            if (!obj.abort && !obj.isDone && obj.onGUIaction != null)
            {
                obj.onGUIaction();
            }
            else
            {
                // marked here, removed in Update()
                obj.isDone = true;
            }
        }
    }

    void Update()
    {
        // cleanup
        for (int i = m_OnGUIObjects.Count - 1; i >= 0; i--)
        {
            var obj = m_OnGUIObjects[i];
            if (obj.isDone) m_OnGUIObjects.RemoveAt(i);
        }
    }

    #endregion
}
