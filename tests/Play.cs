using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game as its first scene starts it, on a system set to Chinese, with a fresh persistent-data
/// folder; one for the whole run, as its singletons are. All it prints is kept.
/// </summary>
public static class Play
{
    private static readonly StringWriter s_Log = new StringWriter();
    private static readonly TextWriter s_Writer = TextWriter.Synchronized(s_Log);

    static Play()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory("game").FullName);
        Environment.SetEnvironmentVariable("LANG", "zh_CN.UTF-8");
        Console.SetOut(s_Writer);
        Console.SetError(s_Writer);
        AdInfoServer.Start(new Uri(AppConst.AdUrl).GetLeftPart(UriPartial.Authority) + "/");
        new GameObject("GameManager").AddComponent<GameManager>();
        Frames(1);
        Until(() => GameDataManager.ServerBackInfo);
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Host.Step();
        }
    }

    /// <summary>Frames until the condition holds, for a reply from a server: ten seconds at most.</summary>
    public static void Until(Func<bool> condition)
    {
        for (int i = 0; i < 1000 && !condition(); i++)
        {
            Host.Step();
            System.Threading.Thread.Sleep(10);
        }
    }

    public static int Mark()
    {
        lock (s_Writer)
        {
            return s_Log.GetStringBuilder().Length;
        }
    }

    /// <summary>What the game printed since the mark.</summary>
    public static string Since(int mark)
    {
        lock (s_Writer)
        {
            return s_Log.GetStringBuilder().ToString(mark, s_Log.GetStringBuilder().Length - mark);
        }
    }

    public static string Text(TextID id)
    {
        return LanguageManager.Instance.GetText(((int)id).ToString());
    }

    public static void BackToStart()
    {
        WindowManager.Instance.CloseWindow(WindowName.Window_BackUI);
        if (MissionManager.Instance.m_MissionNow != null)
        {
            GameManager.Instance.BackToStart();
        }
    }

    /// <summary>From the start window, as a player goes on from the last mission saved.</summary>
    public static void StartMission(MissionName mission)
    {
        BackToStart();
        GameDataManager.LastMission = (int)mission;
        WindowManager.Instance.GetWindow<Window_Start>(WindowName.Window_Start).Btn_Start();
        Frames(5);
    }

    /// <summary>The result window over the current mission, as the mission's end opens it.</summary>
    public static Window_BackUI Result(bool isSuccess)
    {
        Window_BackUI backUI = WindowManager.Instance.OpenWindow<Window_BackUI>(WindowName.Window_BackUI);
        backUI.Open(isSuccess);
        return backUI;
    }

    public static T Window<T>(WindowName name) where T : WindowBase
    {
        return WindowManager.Instance.GetWindow<T>(name);
    }

    public static bool Shown(WindowName name)
    {
        WindowBase window = Window<WindowBase>(name);
        return window != null && window.gameObject.activeSelf;
    }
}

/// <summary>Every test runs on the started game.</summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Play.Frames(0);
    }
}
