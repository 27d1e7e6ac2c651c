/*
 * Game menu scene. Init builds up to six buttons from the configured menu data and fades them in
 * with the background. A click either disposes the menu and opens another scene at once, or fades
 * out first for Back. update calls dispose once a fade-out flagged with isExit has finished.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 游戏菜单界面
/// </summary>
public class SMenu : SBase
{
    /// <summary>
    /// 游戏菜单数据
    /// </summary>
    private DGameMenu data;
    /// <summary>
    /// 显示的背景图像资源
    /// </summary>
    private Texture2D[] bmps;
    /// <summary>
    /// 菜单按钮
    /// </summary>
    private UButton[] btns;
    /// <summary>
    /// 显示用的淡入图像的链表
    /// </summary>
    private List<GameObject> fadeList;
    /// <summary>
    /// 淡出图像后是否退出本场景
    /// </summary>
    private bool isExit;
    /// <summary>
    /// 是否是退出，即从CSystem返回
    /// </summary>
    private bool isBackToGame;

    static Dictionary<string, int> cl;
    public SMenu()
    { }
    public override void Init()
    {
        data = OVal.data.system.GameMenu;
        UCanvas.SetBackground(OBitmap.LoadBitmap("Game/Graphics/UI/" + data.backImage.strName));
        // Button i takes its picture and position from data.buttons[i]; the name at the same index
        // picks its action.
        string[] bBtnName = { "Save", "Load", "Replay", "Auto", "System", "Back" };
        btns = new UButton[bBtnName.Length];
        for (int i = 0; i < btns.Length; i++)
        {
            DButton button = OVal.data.system.Buttons[data.buttons[i].iIndex];
            // A button missing its normal or hover picture is skipped, leaving btns[i] null, so
            // FadeScene and dispose check for null.
            if (button.dfnBtnNormal.IsNull() || button.dfnBtnHover.IsNull())
            {
                continue;
            }
            bmps = new Texture2D[] {
                OBitmap.LoadBitmap("Game/Graphics/Button/" + button.dfnBtnNormal.strName),
                OBitmap.LoadBitmap("Game/Graphics/Button/" + button.dfnBtnHover.strName)
            };
            btns[i] = new UButton(UCanvas.UIRoot);
            btns[i].SetBtnLocation(data.buttons[i].x, data.buttons[i].y);
            btns[i].SetBtnBG(bmps);
            // Declared inside the loop so each listener captures its own name rather than the last
            // one.
            string type = bBtnName[i];
            btns[i].btn.onClick.AddListener(delegate { buttonClick(type); });
        }
        FadeScene(0, 255, false);
        isBackToGame = false;
    }

    private void updateKey()
    {
        if (OInput.BackButton)
        {
            // Clears OInput.TouchLDX, then fades out like Back.
            OInput.TouchLDX = 0;
            FadeScene(255, 0, true);
            isBackToGame = true;
        }
    }
    private void buttonClick(string type)
    {
        OInput.SendValidClickToIOS();
        switch (type)
        {
            case "Save":
                // Each of these cases disposes the menu before setting the next scene.
                // isBackToGame is still false here, so dispose does not overwrite that scene with
                // SGame.
                dispose();
                OVal.scene = new SFile(false, true);
                break;
            case "Load":
                dispose();
                OVal.scene = new SFile(false, false);
                break;
            case "Replay":
                dispose();
                OVal.scene = new SReplay();
                break;
            case "Auto":
                dispose();
                // Toggles auto-run, then returns to the game.
                OVal.system.autoRun = !OVal.system.autoRun;
                OVal.scene = new SGame();
                break;
            case "System":
                dispose();
                OVal.scene = new SSystem(false);
                break;
            case "Back":
                FadeScene(255, 0, true);
                // The scene change is deferred: update calls dispose after the fade, and dispose
                // then switches to SGame because of this flag.
                isBackToGame = true;
                break;
        }
    }

    public override void update()
    {
        // Waits until the canvas reports that the fade is over before tearing down.
        if (isExit && !UCanvas.isFade)
        {
            dispose();
            return;
        }
        updateKey();
    }

    public void FadeScene(int start, int end, bool isExit)
    {
        fadeList = new List<GameObject>();
        fadeList.Add(UCanvas.sceneBG.gameObject);
        foreach (UButton b in btns)
        {
            if (b != null)
                fadeList.Add(b.btn.gameObject);
        }
        // The background and every created button fade together over 5 frames.
        UCanvas.FadeInit(fadeList, start, end, 5);

        this.isExit = isExit;
    }
    /// <summary>
    /// 释放临时创建的控件
    /// </summary>
    public override void dispose()
    {
        for (int i = 0; i < btns.Length; i++)
        {
            if (btns[i] != null)
                btns[i].DestroyBtn();
        }
        UCanvas.UIInit();
        if (isBackToGame)
        {
            OVal.scene = new SGame();
        }
    }
}
