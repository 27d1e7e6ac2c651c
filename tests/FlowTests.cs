/*
 * Drives the launch, guide and title scenes with scripted waits and clicks, and checks the scene
 * type in OVal.scene and the text from Play.Show. The launch count decides where a start leads.
 * With 2 earlier launches the guide scene opens and the count file then holds 3, and with 3 the
 * title opens. From the title, three buttons lead to files, settings and a new story.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// 启动流程、指导界面与标题
/// </summary>
public class FlowTests
{
    [Fact]
    public void LaunchCountRoutesToGuideTitleOrStory()
    {
        Play.StartGame(launches: 2);
        Assert.IsType<SGM>(OVal.scene);
        Assert.Equal("3", File.ReadAllText(Path.Combine(Application.persistentDataPath, "gamedtime.txt")));

        Play.StartGame(launches: 3);
        Assert.IsType<STitle>(OVal.scene);

        Play.Start();
        Play.Run("wait 200", "click 360 330");
        OVal.data.system.SkipTitle = true;
        Play.Run("wait 2");
        Assert.IsType<SGame>(OVal.scene);
        Assert.Contains("欢迎来到示例游戏", Play.Show());
    }

    [Fact]
    public void GuideFadesInIgnoresEarlyClickAndFadesToTitle()
    {
        Play.StartGame(launches: 0);
        Assert.Contains("image gamestart3 ", Play.Show());
        // The click after 10 frames lands during the fade-in and is ignored, so after 50 frames
        // the guide is fully opaque and still current. Only the second click fades it out toward
        // the title.
        Play.Run("wait 10", "click 500 200", "wait 40");
        Assert.Contains("alpha 1.00 image gamestart3", Play.Show());
        Assert.IsType<SGM>(OVal.scene);
        Play.Run("click 500 200", "wait 20");
        Assert.Contains("alpha 0.4", Play.Show());
        Play.Run("wait 25");
        Assert.IsType<STitle>(OVal.scene);

        // With true as the first argument, the guide shows the _en image.
        Play.StartGame(true, 0);
        Assert.Contains("image gamestart3_en ", Play.Show());
    }

    [Fact]
    public void TitleStartsLoadsAndOpensSettings()
    {
        Play.StartGame();
        Play.Run("wait 25", "click 480 385", "wait 1");
        Assert.IsType<SFile>(OVal.scene);
        Play.Run("click 910 50", "wait 6");
        Assert.IsType<STitle>(OVal.scene);

        Play.Run("wait 25", "click 480 445", "wait 1");
        Assert.IsType<SSystem>(OVal.scene);
        Play.Run("click 910 50", "wait 6");
        Assert.IsType<STitle>(OVal.scene);

        Play.Run("wait 25", "click 480 325", "wait 1");
        Assert.IsType<SGame>(OVal.scene);
        Assert.Equal(1, OVal.logic.storyId);
    }
}
