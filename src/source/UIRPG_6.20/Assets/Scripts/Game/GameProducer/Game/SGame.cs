/*
 * Main in-game scene. Init re-shows the in-game interface and registers the scene in OVal.scene,
 * and update drives the floating buttons, then the logic and canvas, then releases cached textures
 * once too many are unused.
 */
using System;
using UnityEngine;

/// <summary>
/// 游戏界面
/// </summary>
public class SGame : SBase
{
    /// <summary>
    /// 强制清除图像资源的管理数量
    /// </summary>
    private const int m_texMaxNum = 20;
    public SGame() : base(null)
    { }
    public override void Init()
    {
        OVal.isMall = false;
        OVal.scene = this;
        // -1 marks that no custom UI screen is the return target; SReplay.dispose checks this
        // value to choose between SCUI and SGame.
        OVal.CUIFromIndex = -1;
        OVal.bIsNeedPicPause = false;
        for (int i = 0; i < OVal.canvas.TextChoice.listUBtn.Count; i++)
        {
            if (OVal.canvas.TextChoice.listUBtn[i] != null)
            {
                OVal.canvas.TextChoice.listUBtn[i].SetDisplay(true);
            }
        }
        //隐藏信息框
        if (OVal.canvas.message.isShowMessageBox)
        {
            OVal.canvas.message.MsgboxFadeIn();
        }
        OVal.canvas.message.isShowMessageBox = false;
        OVal.canvas.menu.SetDisplay(true);
        // A normal game shows orgMenu; otherwise the language button is shown only when a previous
        // language is set.
        if (OVal.isNormalGame)
        {
            OVal.canvas.orgMenu.SetDisplay(true);
        }
        else
        if (LocalLang.preLang != SupportLanguage.NONE)
        {
            OVal.canvas.langButton.SetDisplay(true);
        }
        // Floating buttons exist only for data version 104 and above; their visibility is taken
        // from sFloatButton.isVisible.
        if (OVal.DataVersion >= 104)
            OVal.canvas.sFloatButton.SetDisplay(OVal.canvas.sFloatButton.isVisible);
    }
    public override void update()
    {
        #region 浮动按钮
        if (OVal.DataVersion >= 104)
            OVal.canvas.sFloatButton.update();
        #endregion

        if (OVal.logic != null)
        {
            // The canvas is updated only when the logic exists and only after the logic has
            // stepped, so it draws that frame's state.
            OVal.logic.Update();
            if (OVal.canvas != null)
            {
                OVal.canvas.Update();
            }
        }
        
        // 检查是否需要进行强拆
        if (OVal.unusedTexNum >= m_texMaxNum)
        {
            // Runs once unusedTexNum reaches 20, the value of m_texMaxNum.
            OVal.ReleaseUnusedResource();
        }
    }
    /// <summary>
    /// 释放临时创建的控件
    /// </summary>
    public override void dispose()
    { }
    /// <summary>
    /// 适用于闪避机能的检测键盘动作
    /// </summary>
    public void updateKey()
    { }
    public static void PostURL(int op)
    {
        try
        {
        }
        catch (Exception)
        {
        }
    }
}
