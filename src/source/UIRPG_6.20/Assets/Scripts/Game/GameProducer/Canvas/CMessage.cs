/*
 * Creates one hidden message box at construction: a background sized to its texture, with a text
 * area starting at textX, textY. ShowText shows analysed text and sets isWait; Update clears
 * isWait after a click not taken by UI, or after 2×GameFPS frames in auto mode. TextAnalysis
 * replaces \V[n] with variable n, then runs SReplay.textAnalysis, then turns character code 200
 * into newlines.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 文本框
/// </summary>
public class CMessage
{
    /// <summary>隐藏前文本框是否显示</summary>
    public bool isShowMessageBox;
    /// <summary>等待点击（或自动播放）</summary>
    public bool isWait;
    private GameObject msgBox;
    private Text text;
    private int autoWait;

    public CMessage()
    {
        DMessageBox data = OVal.data.system.MessageBox;
        msgBox = UCanvas.CreateObject("MessageBox", UCanvas.UIRoot);
        RawImage bg = msgBox.AddComponent<RawImage>();
        bg.texture = OBitmap.LoadBitmap("Game/Graphics/UI/" + data.backImage.strName);
        UCanvas.SetLocation(msgBox, data.x, data.y);
        UCanvas.SetSize(msgBox, bg.texture.width, bg.texture.height);
        GameObject textObject = UCanvas.CreateObject("Text", msgBox);
        UCanvas.SetLocation(textObject, data.textX, data.textY);
        // The text area runs from textY down to the bottom of the box; a 200-high texture with
        // textY 20 gives height 180.
        UCanvas.SetSize(textObject, data.textWidth, bg.texture.height - data.textY);
        text = textObject.AddComponent<Text>();
        text.fontSize = UFont.fontSize;
        text.color = data.fontColor.GetUnityColor();
        msgBox.SetActive(false);
    }

    /// <summary>
    /// 显示文本并等待；isLog 时把显示的文本（已经过 SReplay.textAnalysis）记入回顾
    /// </summary>
    public void ShowText(string str, bool isLog)
    {
        text.text = TextAnalysis(str);
        msgBox.SetActive(true);
        isWait = true;
        // Resets the auto counter so each new message gets the full wait.
        autoWait = 0;
        if (isLog)
        {
            // Logs the analysed text, exactly as shown, not the raw string.
            OVal.system.replay.replay.Add(text.text);
        }
    }

    public void Update()
    {
        if (!isWait)
        {
            return;
        }
        // The counter only advances while autoRun is on, because of the short-circuit. At 60 FPS
        // the message advances after 120 frames.
        if (OVal.system.autoRun && ++autoWait >= OVal.GameFPS * 2)
        {
            isWait = false;
        }
        // 没有按钮接住的点击
        if (!EventSystem.current.IsPointerOverGameObject() && OInput.OnTouchClick())
        {
            isWait = false;
        }
    }

    public void MsgboxHide()
    {
        // Records whether the box was visible before hiding it.
        isShowMessageBox = msgBox.activeSelf;
        msgBox.SetActive(false);
    }

    public void MsgboxFadeIn()
    {
        msgBox.SetActive(true);
        UCanvas.FadeInit(new List<GameObject> { msgBox }, 0, 255, 10);
    }

    /// <summary>
    /// 文本的分析：\V[n] 换成变量 n 的值，其他控制码去掉
    /// </summary>
    public static string TextAnalysis(string text)
    {
        // Both \V[12] and \v[12] become the value of variable 12; an index above 99 throws in
        // GetVar.
        text = Regex.Replace(text, @"\\[Vv]\[([0-9]+)]", m => OVal.system.vars.GetVar(int.Parse(m.Groups[1].Value)).ToString());
        SReplay.textAnalysis(ref text);
        return text.Replace(CharToASCII(200), "\n");
    }

    public static string CharToASCII(int code)
    {
        return ((char)code).ToString();
    }
}
