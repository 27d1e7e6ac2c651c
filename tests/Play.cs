/*
 * Drives the game the way a host would. Start makes a fresh temporary data folder holding a launch
 * count, clears the shared OVal scene, canvas, logic and end flag, sets OAudio's audio folder,
 * then passes the folder to GameHost.Setup. StartGame and NewGame add scripted wait and click
 * commands on top of Start, and Next clicks the text box. Every test touches this static state,
 * which is why the assembly attribute turns off parallel test runs.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// 像宿主一样启动游戏：每次一个新的场景和新的 persistentDataPath
/// </summary>
static class Play
{
    /// <summary>
    /// 启动宿主；launches 为之前已启动的次数
    /// </summary>
    public static void Start(int launches = 3)
    {
        // A new GUID-named folder on each call means no test sees files that another test wrote.
        string dir = Path.Combine(Path.GetTempPath(), "uirpg-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "gamedtime.txt"), launches.ToString());
        OVal.scene = null;
        OVal.canvas = null;
        OVal.logic = null;
        OVal.isEnd = false;
        // s_AudioPath is private and static, so it is set by reflection before setup reads it.
        typeof(OAudio).GetField("s_AudioPath", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, "Game/Audio/");
        GameHost.Setup(dir);
    }

    /// <summary>
    /// 启动并选择语言（中文 part1，英文 part2），等到 SStart 之后的第一个场景
    /// </summary>
    public static void StartGame(bool isEnglish = false, int launches = 3)
    {
        Start(launches);
        Run("wait 200", isEnglish ? "click 600 330" : "click 360 330", "wait 1");
    }

    /// <summary>
    /// 从标题开始新游戏，显示第一条文本
    /// </summary>
    public static void NewGame()
    {
        StartGame();
        Run("wait 25", "click 480 325", "wait 1");
    }

    public static void Run(params string[] commands)
    {
        // Commands run one after another in the given order, each through GameHost.Run.
        foreach (string c in commands)
            GameHost.Run(c);
    }

    public static string Show()
    {
        return GameHost.Show();
    }

    /// <summary>
    /// 点击文本框继续
    /// </summary>
    public static void Next(int times = 1)
    {
        for (int i = 0; i < times; i++)
            Run("click 400 450", "wait 1");
    }
}
