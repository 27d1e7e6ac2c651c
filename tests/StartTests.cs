/*
 * Walks the first launch. After 200 frames the language chooser shows both buttons, shows no logo,
 * and has some element at alpha 0.10. Clicking Chinese sets part1 and enters SStart, and choosing
 * English reaches STitle with isEnglishGame 2.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void LanguageChoiceStartsTheGame()
    {
        Play.Start();
        Play.Run("wait 200");
        string show = Play.Show();
        Assert.Contains("BtnChinese", show);
        Assert.Contains("BtnEglish", show);
        Assert.DoesNotContain("LogoUI", show);
        Assert.Contains("alpha 0.10", show);

        Play.Run("click 360 330");
        Assert.Equal("part1", OVal.Language);
        Assert.Null(GameObject.Find("Canvas/Choose"));
        Assert.IsType<SStart>(OVal.scene);

        Play.StartGame(true);
        Assert.Equal("part2", OVal.Language);
        Assert.Equal(2, OVal.isEnglishGame);
        Assert.IsType<STitle>(OVal.scene);
    }
}
