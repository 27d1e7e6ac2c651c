/*
 * Startup scene. Init creates the shared canvas and logic objects if they are missing, records
 * timing data and loads stored data. Its first update then switches to the guide, the game or the
 * title scene.
 */
using UnityEngine;


/// <summary>
/// 游戏启动时的场景
/// </summary>
public class SStart : SBase
{
    public SStart()
    { }
    public override void Init()
    {
        if (OVal.canvas == null)
        {
            OVal.print(">>> SStart : 初始化1. 创建CMain");
            OVal.canvas = new CMain();
        }
        if (OVal.logic == null)
        {
            OVal.print(">>> SStart : 初始化2. 创建IMain");
            OVal.logic = new IMain();
        }

        // 拉遍显示区的后背图像。现在让背景设置起来会比较顺利，我暂时把这里的启用
        if (OVal.isFirst)
        {
            CreateMarginSprite();
        }
        OVal.writeGamedTime();
        OVal.system.other.LoadData();
    }

    public void CreateMarginSprite()
    {
        // 上下两边的 8 : 9
        int a = (int)(OVal.ScreenWidth * 9.0f / OVal.ScreenHeight + 0.5f);
        // Screen ratio scaled to a height of 9 and rounded; for example, 1920 by 1080 gives 16.5
        // truncated to 16, so a 16:9 screen returns here.
        if (a == 16)
        {
            return;
        }

        // 左右两边的 16 : 9
        a = (int)(OVal.ScreenHeight * 16.0f / OVal.ScreenWidth + 0.5f);
        // Same check with width scaled to 16; a 16:9 screen gives 9 and returns.
        if (a == 9)
        {
            return;
        }
        float width = OVal.ScreenWidth;
        float height = OVal.marginTB * OVal.ratioRoom;
        width = width * 2;
        height = height * 2;
    }

    public override void update()
    {
        // Decides on the first update: a value of 3 or less from checkGamedTime opens the guide.
        // Otherwise, SkipTitle jumps straight to the start story in the game scene, and any other
        // case opens the title.
        if (OVal.checkGamedTime() <= 3)
        {
            OVal.scene = new SGM();
        }
        else if (OVal.data.system.SkipTitle)
        {
            OVal.logic.JumpStory( OVal.data.system.StartStoryId);
            OVal.scene = new SGame();
        }
        else
        {
            OVal.print(">>> SStart : 在update函数中尝试创建STitle标题界面");
            OVal.scene = new STitle(true);
        }
    }

    public override void dispose()
    { }
}
