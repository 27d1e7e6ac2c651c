/*
 * Pins UI-layer rules after StartGame: fading, button hit tests and replay text wrapping.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// UI 层的规则
/// </summary>
public class UiTests
{
    [Fact]
    public void FadeReachesItsEndAndClearsIsFade()
    {
        Play.StartGame();
        // Fading sceneBG from 255 to 0 over 4 steps starts at alpha 1. isFade stays true through
        // three updates and clears on the fourth, with alpha at 0.
        UCanvas.FadeInit(new List<GameObject> { UCanvas.sceneBG.gameObject }, 255, 0, 4);
        Assert.Equal(1f, UCanvas.sceneBG.color.a);
        for (int i = 0; i < 3; i++)
            UCanvas.UpdateFade();
        Assert.True(UCanvas.isFade);
        UCanvas.UpdateFade();
        Assert.False(UCanvas.isFade);
        Assert.Equal(0f, UCanvas.sceneBG.color.a);
    }

    [Fact]
    public void IsInRangeIncludesTopLeftEdgeOnly()
    {
        Play.StartGame();
        // The points checked imply a 200 by 50 area. x hits in [100,300) and y in [100,150), and a
        // hidden button never hits.
        UButton b = new UButton(UCanvas.UIRoot, new DImageButton { iIndex = 0, x = 100, y = 100 });
        bool At(float x, float y)
        {
            OInput.TouchX = x;
            OInput.TouchY = y;
            return b.isInRange();
        }
        Assert.True(At(100, 100));
        Assert.True(At(299.5f, 149.5f));
        Assert.False(At(300, 120));
        Assert.False(At(150, 150));
        Assert.False(At(99, 120));
        b.SetDisplay(false);
        Assert.False(At(150, 120));
    }

    [Fact]
    public void ReplayTextWrapsAtViewportWidth()
    {
        Play.StartGame();
        UCanvas.SetViewport(0, 0, 240, 100);
        int index = 0;
        Vector2 point = Vector2.zero;
        // Twenty CJK characters and four letters in a 240-wide viewport leave the y position two
        // font heights down and the x position at 48.
        UFont.SetReplayFont("一二三四五六七八九十一二三四五六七八九十abcd", OVal.data.system.FontUiColor, ref index, ref point);
        Assert.Equal(3, index);
        Assert.Equal(-2 * UFont.fontHeight, point.y);
        Assert.Equal(48f, point.x);
    }
}
