/*
 * Shows the title screen: background, BGM and three buttons built from Title data in Start, Load
 * and System order, faded in with the background when requested. A click disposes the screen, then
 * either starts a new game or opens SFile in load mode or SSystem. Both of those are marked as
 * opened from the title, so closing them returns here.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 标题界面
/// </summary>
public class STitle : SBase
{
    private DTitle data;
    private UButton[] btns;
    /// <summary>是否淡入</summary>
    private bool isFadeIn;

    public STitle(bool isFadeIn) : base(isFadeIn)
    { }
    public override void build(object o)
    {
        isFadeIn = (bool)o;
        base.build(o);
    }
    public override void Init()
    {
        OVal.print(">>> STitle : 标题界面初始化");
        data = OVal.data.system.Title;
        UCanvas.SetBackground(OBitmap.LoadBitmap("Game/Graphics/UI/" + data.backImage.strName));
        OAudio.StartBGM(data.bgm, 100);
        string[] bBtnName = { "Start", "Load", "System" };
        btns = new UButton[bBtnName.Length];
        List<GameObject> fadeList = new List<GameObject> { UCanvas.sceneBG.gameObject };
        for (int i = 0; i < btns.Length; i++)
        {
            btns[i] = new UButton(UCanvas.UIRoot, data.buttons[i]);
            string type = bBtnName[i];
            // Copies the name into a per-iteration local so each listener reports its own button.
            btns[i].btn.onClick.AddListener(delegate { buttonClick(type); });
            fadeList.Add(btns[i].btn.gameObject);
        }
        if (isFadeIn)
        {
            UCanvas.FadeInit(fadeList, 0, 255, 20);
        }
    }

    private void buttonClick(string type)
    {
        OInput.SendValidClickToIOS();
        // Disposes first, so old buttons are gone and the UI is reset before the next scene
        // builds.
        dispose();
        switch (type)
        {
            case "Start":
                OVal.system = new GSystem();
                // A fresh GSystem starts with default volumes of 100; LoadData replaces them with
                // the saved settings.
                OVal.system.other.LoadData();
                OVal.isEnd = false;
                // The interpreter jumps to the start story before SGame is created.
                OVal.logic.JumpStory(OVal.data.system.StartStoryId);
                OVal.scene = new SGame();
                break;
            case "Load":
                OVal.scene = new SFile(true, false);
                break;
            case "System":
                OVal.scene = new SSystem(true);
                break;
        }
    }

    public override void dispose()
    {
        foreach (UButton b in btns)
        {
            b.DestroyBtn();
        }
        UCanvas.UIInit();
    }
}
