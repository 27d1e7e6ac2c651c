/*
 * Replay log scene. Init draws every stored replay line into a scrolling viewport and adds a close
 * button. Closing fades the background, text and button out, and dispose then returns to the
 * custom UI screen or the game. makeText and textAnalysis are text helpers that work on the same
 * replay strings.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 查看回顾界面
/// </summary>
public class SReplay : SBase
{
    private DReplay data;
    private List<string> str;

    private UButton btnClose;
    private Texture2D[] bmpsClose;

    /// <summary>
    /// 淡出图像后是否退出本场景
    /// </summary>
    private bool isExit;

    /// <summary>
    /// 显示用的淡入图像的链表
    /// </summary>
    private List<GameObject> fadeList;

    private int index;

    private float fontWidth = 1;
    private float fontHeight = 1;

    private Vector2 writePoint = Vector2.zero;

    #region 属性
    public UButton BtnClose
    {
        get { return btnClose; }
        set { btnClose = value; }
    }
    #endregion

    public SReplay()
    { }

    public override void Init()
    {
        OVal.print(">>> SReplay : 回顾剧情界面初始化");
        data = OVal.data.system.Replay;
        UCanvas.SetBackground(OBitmap.LoadBitmap("Game/Graphics/UI/" + data.backImage.strName));
        DButton but = OVal.data.system.Buttons[data.closeButton.iIndex];
        bmpsClose = new Texture2D[] {
            OBitmap.LoadBitmap("Game/Graphics/Button/" + but.dfnBtnNormal.strName),
            OBitmap.LoadBitmap("Game/Graphics/Button/" + but.dfnBtnHover.strName)
        };
        btnClose = new UButton(UCanvas.UIRoot);
        btnClose.SetBtnLocation(data.closeButton.x, data.closeButton.y);
        btnClose.SetBtnBG(bmpsClose);
        btnClose.btn.onClick.AddListener(delegate { CloseBtnClick(); });

        UCanvas.SetViewport(data.viewport.x, data.viewport.y, data.viewport.width, data.viewport.height);
        str = OVal.system.replay.replay;

        for (int i = 0; i < str.Count; i++)
        {
            // SetReplayFont writes the line from writePoint and advances index and writePoint
            // through ref. After each line, y drops by one font height and x returns to 0, so the
            // next line starts lower.
            UFont.SetReplayFont(str[i], OVal.data.system.FontUiColor, ref index, ref writePoint);
            writePoint.y -= UFont.fontHeight;
            writePoint.x = 0;
        }

        // Example: 30 lines with a font height of 20 leave writePoint.y at -600, so the content
        // height is 600.
        float contentHeight = -writePoint.y;

        UCanvas.SetViewContentHeight(contentHeight);
        if (contentHeight > data.viewport.height){
            // With that 600 and a viewport height of 400, the view start is set to the overflow,
            // 200; content that fits leaves the start unchanged.
            UCanvas.SetViewStart(contentHeight - data.viewport.height);
        }
        FadeScene(0, 255, false);
    }

    private List<string> makeText()
    {
        List<string> strs = OVal.system.replay.replay;
        if (strs.Count <= 0)
            return new List<string>();
        List<string> strList = new List<string>();
        for (int i = 0; i < strs.Count; i++)
        {
            StringBuilder sb = new StringBuilder(strs[i]);
            // Characters per row are the viewport width divided by fontWidth, which is 1 in this
            // class.
            int wordNum = (int)(data.viewport.width / fontWidth);
            for (int j = 0; j < sb.Length; j++)
            {
                if (j % wordNum == 0)
                {
                    // Inserts the two-character marker backslash-n wherever the index is a
                    // multiple of wordNum. The insertions lengthen the builder, so later positions
                    // count the inserted markers too.
                    sb.Insert(j, "\\n");
                }
            }
            string strTemp = sb.ToString();
            // Splits on the literal backslash-n marker. The check below drops an empty piece that
            // follows another empty piece, so runs of markers do not produce several blank lines.
            string[] strsTemp = Regex.Split(strTemp, @"\\n", RegexOptions.IgnoreCase);
            for (int j = 0; j < strsTemp.Length; j++)
            {
                if (strsTemp[j].Length == 0 && j > 0 && strsTemp[j - 1].Length == 0)
                    continue;
                strList.Add(strsTemp[j]);
            }

        }
        return strList;
    }

    /// <summary>
    /// 文本的分析
    /// </summary>
    /// <param name="text">文本</param>
    public static void textAnalysis(ref string text)
    {
        /* 更换换行的字符显示料 */
        text = Regex.Replace(text, @"\\n", CMessage.CharToASCII(200));
        text = Regex.Replace(text, @"\\[Vv]\[[0-9]+]", string.Empty);
        text = Regex.Replace(text, @"\\[Xx]\[[0-9]+]", string.Empty);
        text = Regex.Replace(text, @"\\[Tt]\[[0-9]+]", string.Empty);
        text = Regex.Replace(text, @"\\[Ww]\[(?<1>([0-9]+))]", string.Empty);
        text = Regex.Replace(text, @"\\[Cc]\[(?<1>([0-9]+,[0-9]+,[0-9]+))]", string.Empty);
        text = Regex.Replace(text, @"\\[Ss]\[(?<1>([0-9]+))]", string.Empty);
        text = Regex.Replace(text, @"\\\|", string.Empty);
        text = Regex.Replace(text, @"\\\.", string.Empty);
        text = Regex.Replace(text, @"\\\>", string.Empty);
        // Runs after the first replacement, so the backslash-n pairs it produces from \= stay as
        // two plain characters and are not converted to that character.
        text = Regex.Replace(text, @"\\\=", @"\n");
    }

    public override void update()
    {
        // dispose runs only after the fade-out started by CloseBtnClick has finished.
        if (isExit && !UCanvas.isFade)
        {
            dispose();
            return;
        }
        updateKey();
    }
    private bool updateKey()
    {
        // The back button clears OInput.TouchLDX and then closes the scene the same way as the
        // close button.
        if (OInput.BackButton)
        {
            OInput.TouchLDX = 0;
            CloseBtnClick();
            return true;
        }
        return false;
    }

    public void CloseBtnClick()
    {
        FadeScene(255, 0, true);
    }

    public void FadeScene(int start, int end, bool isExit)
    {
        fadeList = new List<GameObject>();
        fadeList.Add(UCanvas.sceneBG.gameObject);
        // Every child of the view content, meaning the drawn replay lines, fades with the
        // background and the close button.
        for (int i = 0; i < UCanvas.viewContent.transform.childCount; i++)
        {
            fadeList.Add(UCanvas.viewContent.transform.GetChild(i).gameObject);
        }
        fadeList.Add(btnClose.btn.gameObject);
        UCanvas.FadeInit(fadeList, start, end, 5);

        this.isExit = isExit;
    }

    public override void dispose()
    {
        btnClose.DestroyBtn();
        UFont.ClearReplayFont(false);
        // Resets the write position and index so the next Init draws from the top.
        writePoint = Vector2.zero;
        index = 0;
        UCanvas.UIInit();
        // When OVal.isEnd is set no scene is chosen here. Otherwise the scene returns to the
        // custom UI screen it was opened from, or to the game when CUIFromIndex is -1, and unused
        // resources are then released.
        if (!OVal.isEnd)
        {
            if (OVal.CUIFromIndex != -1)
            {
                OVal.scene = new SCUI(OVal.CUIFromIndex);
            }
            else
                OVal.scene = new SGame();
            OVal.ReleaseUnusedResource();
        }
    }

}
