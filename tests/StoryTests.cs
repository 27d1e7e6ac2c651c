/*
 * Plays the sample game through GameHost commands. It checks both the rendered dump from Play.Show
 * and the state in OVal: texts, choices, variable 1, float buttons and the custom UI.
 */
using Xunit;

/// <summary>
/// 剧情、浮动按钮与自定义界面（示例游戏）
/// </summary>
public class StoryTests
{
    [Fact]
    public void StoryShowsTextsChoosesAndEndsAtTitle()
    {
        Play.NewGame();
        Assert.Contains("text \"欢迎来到示例游戏。点击继续。\"", Play.Show());
        // The detour through 910,30 and 480,415 ends back on the first text, so it must leave
        // story progress unchanged.
        Play.Run("click 910 30", "wait 6", "click 480 415", "wait 7");
        Assert.Contains("欢迎来到示例游戏", Play.Show());
        Play.Next();
        Assert.Contains("text \"5 枚金币在你手中。\"", Play.Show());
        Assert.Equal("旅人", OVal.system.strGame.GetString(0));
        Play.Next(2);
        // Two choice buttons appear. Clicking the one at 480,166 raises variable 1 from 5 to 8 and
        // clears the list.
        Assert.Equal(2, OVal.canvas.TextChoice.listUBtn.Count);
        Play.Next();
        Assert.Equal(1, OVal.logic.storyId);
        Play.Run("click 480 166", "wait 1");
        Assert.Equal(8, OVal.system.vars.GetVar(1));
        Assert.Contains("现在有 8 枚。", Play.Show());
        Assert.Empty(OVal.canvas.TextChoice.listUBtn);
        // Two more texts end the story, which returns to STitle with no message box left.
        Play.Next(2);
        Assert.True(OVal.isEnd);
        Assert.IsType<STitle>(OVal.scene);
        Assert.DoesNotContain("MessageBox", Play.Show());
    }

    [Fact]
    public void AutoModeAdvancesWithoutClicks()
    {
        Play.NewGame();
        OVal.system.autoRun = true;
        // With autoRun on, the first text is still shown after 118 frames and has moved on within
        // 3 more.
        Play.Run("wait 118");
        Assert.Contains("欢迎来到示例游戏", Play.Show());
        Play.Run("wait 3");
        Assert.Contains("5 枚金币", Play.Show());
    }

    [Fact]
    public void FloatButtonsFollowStateAndPassTransparentClicks()
    {
        Play.NewGame();
        // The float controller is hidden on the first text and appears two texts later.
        Assert.DoesNotContain("FloatController0", Play.Show());
        Play.Next(2);
        string show = Play.Show();
        Assert.Contains("FloatController0/UButtonFont/Text [130,25 12x32] alpha 1.00 text \"5\"", show);
        Assert.Contains("text \"旅人\"", show);
        // The bar width follows variable 1 at 5 pixels per unit: 25 at 5, 30 at 6.
        Assert.Contains("USlider/Bar [20,120 25x10]", show);

        Play.Run("click 100 40", "wait 1");
        Assert.Equal(6, OVal.system.vars.GetVar(1));
        Assert.Contains("text \"6\"", Play.Show());
        Assert.Contains("USlider/Bar [20,120 30x10]", Play.Show());
        Assert.Empty(OVal.canvas.TextChoice.listUBtn);

        // The button at 40,40 opens the two-choice list without changing the variable.
        Play.Run("click 40 40", "wait 1");
        Assert.Equal(6, OVal.system.vars.GetVar(1));
        Assert.Equal(2, OVal.canvas.TextChoice.listUBtn.Count);

        // 上层按钮透明处点到下层组的图片按钮：运行下层按钮所在组的事件
        Play.Run("click 290 40", "wait 1");
        Assert.Equal(7, OVal.system.vars.GetVar(1));
    }

    [Fact]
    public void CustomUiRunsItemEventsAndReturns()
    {
        Play.NewGame();
        Play.Next(3);
        // The second option sets variable 1 to 3, and the next text opens the SCUI custom UI. Its
        // item at 480,225 returns to SGame with the purchase text.
        Play.Run("click 480 226", "wait 1");
        Assert.Equal(3, OVal.system.vars.GetVar(1));
        Play.Next();
        Assert.IsType<SCUI>(OVal.scene);
        Assert.DoesNotContain("MessageBox", Play.Show());
        Play.Run("click 480 225", "wait 2");
        Assert.IsType<SGame>(OVal.scene);
        Assert.Contains("你买了 1 瓶药水。", Play.Show());
    }
}
