/*
 * Forwards analytics calls to whatever handlers subscribe to its static events. Each LogEvent or
 * EndEvent returns at once unless an Analitycs component can be found in the scene. Otherwise it
 * raises the matching event, but only if it has listeners. The overloads without isTimed forward
 * false, so every logging call ends in OnEvent or OnEventWithParams.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Analitycs : MonoBehaviour
{
    private static Analitycs _instance;

    private void Awake()
    {
        Analitycs._instance = this;
    }

    public static event Action<string, bool> OnEvent;
    public static event Action<string, Dictionary<string, string>, bool> OnEventWithParams;
    public static event Action<string> OnEndEvent;
    public static event Action<string, Dictionary<string, string>> OnEndEventWithParams;

    /// <summary>
    /// Falls back to a scene search when Awake has not run yet, and keeps the component once it is
    /// found.
    /// </summary>
    private static Analitycs Instance
    {
        get
        {
            if (Analitycs._instance == null)
            {
                Analitycs._instance = (Analitycs)FindObjectOfType(typeof(Analitycs));
            }
            return Analitycs._instance;
        }
    }

    public static void LogEvent(string name)
    {
        if (Analitycs.Instance == null)
        {
            return;
        }

        // The two-argument overload checks the instance again; this first check only saves the
        // forwarding call.
        Analitycs.LogEvent(name, false);
    }

    public static void LogEvent(string name, bool isTimed)
    {
        if (Analitycs.Instance == null)
        {
            return;
        }

        if (Analitycs.OnEvent != null)
        {
            Analitycs.OnEvent(name, isTimed);
        }
    }

    public static void LogEvent(string name, Dictionary<string, string> param)
    {
        if (Analitycs.Instance == null)
        {
            return;
        }

        Analitycs.LogEvent(name, param, false);
    }

    public static void LogEvent(string name, Dictionary<string, string> param, bool isTimed)
    {
        if (Analitycs.Instance == null)
        {
            return;
        }

        if (Analitycs.OnEventWithParams != null)
        {
            Analitycs.OnEventWithParams(name, param, isTimed);
        }
    }

    /// <summary>
    /// Meant to close an event logged with isTimed true, though nothing here checks that such an
    /// event was started.
    /// </summary>
    public static void EndEvent(string name)
    {
        if (Analitycs.Instance == null)
        {
            return;
        }

        if (Analitycs.OnEndEvent != null)
        {
            Analitycs.OnEndEvent(name);
        }
    }

    public static void EndEvent(string name, Dictionary<string, string> param)
    {
        if (Analitycs.Instance == null)
        {
            return;
        }

        if (Analitycs.OnEndEventWithParams != null)
        {
            Analitycs.OnEndEventWithParams(name, param);
        }
    }
}
