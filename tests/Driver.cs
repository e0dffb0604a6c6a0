using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Drives the host's scene the way a person does: a fresh start, then the host's own commands;
/// returns what they printed.
/// </summary>
static class Driver
{
    /// <summary>
    /// A fresh process: empty scene and prefs, the text table not yet loaded, a fixed seed; the
    /// store owns a_owned.
    /// </summary>
    public static string Start(int a_seed = 1, bool a_pay = false, params string[] a_owned)
    {
        EngineLoop.Reset();
        foreach (string id in a_owned)
        {
            UnityEngine.Purchasing.StoreStandIn.MarkPaid(id);
        }
        Game.context = new Context();
        foreach (string field in new[] { "_isInit", "_isInLoading", "_currentLanguage" })
        {
            FieldInfo info = typeof(LocalizationManager).GetField(field, BindingFlags.NonPublic | BindingFlags.Static);
            info.SetValue(null, info.FieldType == typeof(bool) ? (object)false : null);
        }
        ((System.Collections.IList)typeof(LocalizationManager).GetField("keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        LocalizationManager.dict.Clear();
        UnityEngine.Random.InitState(a_seed);
        return Capture(() => Program.Start(a_pay));
    }

    /// <summary>Runs host commands, e.g. Do("click Continue", "show").</summary>
    public static string Do(params string[] a_commands)
    {
        return Capture(() =>
        {
            foreach (string command in a_commands)
            {
                Program.Command(command);
            }
        });
    }

    static string Capture(Action a_action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            a_action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
