/*
 * Builds and owns the game-screen widgets: the choice box, the message box, the menu button, two
 * extra buttons and, for data version 104 or later, the floating button. The constructor ends by
 * hiding everything. HideGameUI hides each widget and is called before the scene changes. Clicking
 * the menu hides the UI and replaces OVal.scene with a menu scene. Update only forwards to the
 * message box.
 */
using UnityEngine;

/// <summary>
/// 游戏画面：文本框、选项、菜单按钮与浮动按钮
/// </summary>
public class CMain
{
    public CTextChoice TextChoice;
    public CMessage message;
    public UButton menu;
    /// <summary>平台游戏的菜单（本独立版不显示）</summary>
    public UButton orgMenu;
    /// <summary>切换语言（LocalLang.preLang 为 NONE 时不显示）</summary>
    public UButton langButton;
    public SFloatButton sFloatButton;

    public CMain()
    {
        TextChoice = new CTextChoice();
        message = new CMessage();
        // For data below version 104, sFloatButton stays null, which is why HideGameUI checks it
        // before use.
        if (OVal.DataVersion >= 104)
        {
            sFloatButton = new SFloatButton();
        }
        menu = new UButton(UCanvas.UIRoot, OVal.data.system.MenuButton);
        menu.btn.onClick.AddListener(delegate { MenuClick(); });
        orgMenu = new UButton(UCanvas.UIRoot);
        langButton = new UButton(UCanvas.UIRoot);
        HideGameUI();
    }

    /// <summary>
    /// 隐藏游戏画面的控件（文本框是否显示记在 isShowMessageBox）
    /// </summary>
    public void HideGameUI()
    {
        foreach (UButtonFont b in TextChoice.listUBtn)
        {
            b.SetDisplay(false);
        }
        menu.SetDisplay(false);
        orgMenu.SetDisplay(false);
        langButton.SetDisplay(false);
        if (sFloatButton != null)
        {
            sFloatButton.SetDisplay(false);
        }
        message.MsgboxHide();
    }

    private void MenuClick()
    {
        OInput.SendValidClickToIOS();
        HideGameUI();
        OVal.scene = new SMenu();
    }

    public void Update()
    {
        message.Update();
    }

    /// <summary>
    /// 浮动按钮透明处的点击交给文本框
    /// </summary>
    public void SfbtUneffectClick()
    {
        // Clearing isWait is what lets a waiting text event (code 101 in IMain.RunEvent) report
        // itself finished on its next check.
        message.isWait = false;
    }
}
