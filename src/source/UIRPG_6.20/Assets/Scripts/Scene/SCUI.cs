/*
 * Custom screen for customUis[index]: it builds one button per item and records index in
 * OVal.CUIFromIndex. When a click arrives, cmdButton starts a new interpreter on that item's
 * events. update runs it each frame and, once finished, disposes and returns to SGame; before any
 * click, update does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 自定义界面：点击项执行它的事件，然后回到游戏画面
/// </summary>
public class SCUI : SBase
{
    private int index;
    private DCustomUI data;
    private List<UButton> buttons;
    /// <summary>执行项事件的解释器</summary>
    private IMain itemInter;

    public SCUI(int index) : base(index)
    { }
    public override void build(object o)
    {
        index = (int)o;
        base.build(o);
    }
    public override void Init()
    {
        OVal.CUIFromIndex = index;
        data = OVal.data.customUis[index];
        UCanvas.SetBackground(OBitmap.LoadBitmap("Game/Graphics/UI/" + data.backImage.strName));
        buttons = new List<UButton>();
        foreach (DCustomUiItem item in data.items)
        {
            buttons.Add(new UButton(UCanvas.UIRoot, item));
        }
    }

    public DCustomUiItem[] GetScuiItems()
    {
        return data.items;
    }

    public List<UButton> GetScuiButtons()
    {
        return buttons;
    }

    /// <summary>
    /// 点击项（由 OInput 调用）
    /// </summary>
    public void cmdButton(UButton button)
    {
        OInput.SendValidClickToIOS();
        // Each click makes a new interpreter, replacing any that has not finished.
        itemInter = new IMain();
        // IndexOf matches because buttons were built in the same order as data.items. A button not
        // in the list gives -1 and throws.
        itemInter.JumpStory(data.items[buttons.IndexOf(button)].events);
    }

    public override void update()
    {
        if (itemInter == null)
        {
            return;
        }
        itemInter.Update();
        if (itemInter.IsFinish())
        {
            dispose();
            OVal.scene = new SGame();
        }
    }

    public override void dispose()
    {
        foreach (UButton b in buttons)
        {
            b.DestroyBtn();
        }
        UCanvas.UIInit();
    }
}
