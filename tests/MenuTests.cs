/*
 * Opens the in-game menu through its button and checks where each menu button leads. It also
 * checks that saving and loading restore text, variables, replay and background sound, how the
 * replay view lays out its text, and that music volume survives a restart. Each test starts the
 * game through Play and reads results from OVal, the audio sources and Play.Show.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// 游戏菜单、存读档、回顾与设置
/// </summary>
public class MenuTests
{
    const string MenuButton = "click 910 30";
    const string Close = "click 910 50";

    static void OpenMenu()
    {
        Play.Run(MenuButton, "wait 6");
        Assert.IsType<SMenu>(OVal.scene);
    }

    [Fact]
    public void MenuButtonsAndBackKeyGoWhereTheySay()
    {
        Play.NewGame();
        OpenMenu();
        // Seven image lines appear here. After the hover name of button table entry 4 is blanked
        // below, only six do.
        Assert.Equal(7, Play.Show().Split('\n').Count(l => l.Contains("image ")));
        // The rows at y 115 and 175 open the file scene for saving and loading, 235 opens the
        // replay and 355 opens settings. Row 295 is checked last, because it switches on auto run
        // and returns to the game.
        foreach ((int y, System.Type scene) in new[] { (115, typeof(SFile)), (175, typeof(SFile)), (235, typeof(SReplay)), (355, typeof(SSystem)) })
        {
            Play.Run("click 480 " + y);
            Assert.IsType(scene, OVal.scene);
            Play.Run(Close, "wait 6");
            OpenMenu();
        }
        Play.Run("click 480 295");
        Assert.IsType<SGame>(OVal.scene);
        Assert.True(OVal.system.autoRun);
        OVal.system.autoRun = false;
        OpenMenu();
        Play.Run("back", "wait 6");
        Assert.IsType<SGame>(OVal.scene);
        Assert.Contains("MessageBox", Play.Show());

        OVal.data.system.Buttons[4].dfnBtnHover.strName = "";
        OpenMenu();
        Assert.Equal(6, Play.Show().Split('\n').Count(l => l.Contains("image ")));
        // The count of textures left unused by destroyed buttons and backgrounds stays below 20
        // after all these menu openings.
        Assert.True(OVal.unusedTexNum < 20);
    }

    [Fact]
    public void LoadRestoresTheSavedGame()
    {
        Play.NewGame();
        Play.Next();
        OAudio.StartBGS("rain.wav", 70);
        OpenMenu();
        // Clicking the first slot saves into it, so its empty "1  ----" row disappears while slot
        // 2 stays empty.
        Play.Run("click 480 115", "click 480 130");
        Assert.Contains("text \"2  ----\"", Play.Show());
        Assert.DoesNotContain("text \"1  ----\"", Play.Show());
        Play.Run(Close, "wait 6");
        Play.Next(3);
        Play.Run("click 480 166", "wait 1");
        OAudio.StopBGS();
        OpenMenu();
        // The background sound is stopped before loading. Seeing rain.wav again, with the fourth
        // AudioSource under the camera playing, shows the load restored it.
        Play.Run("click 480 175", "click 480 210", "wait 1");
        Assert.IsType<SFile>(OVal.scene);
        Play.Run("click 480 130", "wait 7");
        Assert.IsType<SGame>(OVal.scene);
        Assert.Contains("text \"5 枚金币在你手中。\"", Play.Show());
        Assert.Equal(5, OVal.system.vars.GetVar(1));
        Assert.Equal(new[] { "欢迎来到示例游戏。点击继续。", "5 枚金币在你手中。" }, OVal.system.replay.replay);
        Assert.Equal("rain.wav", OVal.system.BgsP);
        Assert.True(Camera.main.gameObject.GetComponentsInChildren<AudioSource>()[3].isPlaying);
        Play.Next(3);
        Assert.Equal(2, OVal.canvas.TextChoice.listUBtn.Count);
    }

    [Fact]
    public void ReplayShowsEachTextOnceScrolledToTheEnd()
    {
        Play.NewGame();
        Play.Next(2);
        OVal.system.replay.replay.AddRange(Enumerable.Repeat("行", 20));
        OpenMenu();
        Play.Run("click 480 235", "wait 6");
        string[] lines = Play.Show().Split('\n').Where(l => l.Contains("ReplayFont")).ToArray();
        Assert.Equal(23, lines.Length);
        Assert.Contains("text \"欢迎来到示例游戏。点击继续。\"", lines[0]);
        Assert.Contains("text \"5 枚金币在你手中。\"", lines[1]);
        // The last replay line holds one full-width character, so it is 24 by 32, the font size by
        // fontHeight.
        Assert.Contains("[80,448 24x32]", lines[22]);
        Play.Run("back", "wait 6");
        Assert.IsType<SGame>(OVal.scene);
        OpenMenu();
        Play.Run("click 480 235", Close, "wait 6");
        Assert.IsType<SGame>(OVal.scene);
    }

    [Fact]
    public void BgmSliderSetsVolumeKeptAfterRestart()
    {
        Play.StartGame();
        // A click at x 480 on the music slider row sets 50, and the playing music gets volume 0.5.
        Play.Run("wait 25", "click 480 445", "click 480 210", "wait 1");
        Assert.Equal(50, OVal.system.BgmV);
        AudioSource bgm = Camera.main.gameObject.GetComponent<AudioSource>();
        Assert.True(bgm.isPlaying);
        Assert.Equal(0.5f, bgm.volume);
        Play.Run(Close, "wait 6");
        Assert.IsType<STitle>(OVal.scene);

        string kept = Application.persistentDataPath;
        Play.Start();
        // The old persistent data path is reused, so the restarted game reads the saved volume
        // back.
        GameHost.Setup(kept);
        Play.Run("wait 200", "click 360 330", "wait 1");
        Assert.Equal(50, OVal.system.BgmV);
    }
}
