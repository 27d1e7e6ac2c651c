/*
 * Guide screen that shows a start picture, fades it in over 40 frames and waits for a tap. After
 * the tap it fades the picture out, and then either shows another page or moves to the game or
 * title scene. m_iWait counts down frames so that taps are ignored while a fade runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 指导界面
/// </summary>
public class SGM : SBase
{
    int m_iWait = 0;
    /// <summary>
    /// Page limit; with m_iIndex starting at 1, the first tap raises the index to 2, so after that
    /// fade-out the scene leaves.
    /// </summary>
    private static int m_iIndexMax = 2;
    private int m_iIndex = 1;
    private bool bFadeIn = true;
    private List<GameObject> fadeList;

    public SGM()
    { }
    public override void Init()
    {
        OVal.print(">>> SGM : 指导界面初始化");
        if (OVal.isEnglishGame == 2)
            UCanvas.SetBackground(OBitmap.LoadBitmap("GameStart3_en.jpg"));
        else
            UCanvas.SetBackground(OBitmap.LoadBitmap("GameStart3.jpg"));

        // On screens wider than 960 the background is scaled by 960/720 (about 1.33) on both axes.
        // Widths of exactly 800 and 540 replace the picture instead, and the 800 picture does not
        // depend on the language flag.
        if (OVal.GameWidth > 960)
            UCanvas.sceneBG.gameObject.GetComponent<RectTransform>().localScale = new Vector3(960f / 720, 960f / 720, 1);
        else if (OVal.GameWidth == 800)
        {
            OVal.print("800*600分辨率测试");
            UCanvas.SetBackground(OBitmap.LoadBitmap("GameStart8.jpg"));
        }
        else if (OVal.GameWidth == 540)
            UCanvas.SetBackground(OBitmap.LoadBitmap("GameStart4.png"));


        m_iWait = 40;
        FadeScene(0, 255, m_iWait);
        bFadeIn = true;
    }

    public override void update()
    {
        // Counts down the 40 frames passed to FadeScene, so input is handled only after the
        // current fade has finished.
        if (m_iWait > 0)
        {
            m_iWait--;
        }
        else
        {
            m_iWait = 0;
            if (bFadeIn)
            {
                if (OInput.OnTouchClick())
                {
                    // A tap counts only when a background texture is loaded.
                    if (UCanvas.sceneBG.texture != null)
                    {
                        bFadeIn = false;
                        m_iWait = 40;
                        FadeScene(255, 0, m_iWait);
                        if (m_iIndex < m_iIndexMax)
                            m_iIndex++;
                    }
                }
            }
            else
            {
                // Reached after a fade-out has finished. With SkipTitle the start story is jumped
                // to before the game scene is set; otherwise a title scene is created.
                if (m_iIndex >= m_iIndexMax)
                {
                    dispose();
                    if (OVal.data.system.SkipTitle)
                    {
                        OVal.logic.JumpStory( OVal.data.system.StartStoryId);
                        OVal.scene = new SGame();
                    }
                    else
                        OVal.scene = new STitle(true);
                }
                else
                {
                    bFadeIn = true;


                    if (OVal.GameWidth == 540)
                        UCanvas.SetBackground(OBitmap.LoadBitmap("GameStart4.png"));
                    else if (OVal.isEnglishGame == 2)
                        UCanvas.SetBackground(OBitmap.LoadBitmap("GameStart3_en.jpg"));
                    else
                        UCanvas.SetBackground(OBitmap.LoadBitmap("GameStart3.jpg"));

                    m_iWait = 40;
                    FadeScene(0, 255, m_iWait);
                }
            }
        }
    }

    public void FadeScene(int start, int end, int frames)
    {
        fadeList = new List<GameObject>();
        fadeList.Add(UCanvas.sceneBG.gameObject);
        UCanvas.FadeInit(fadeList, start, end, frames);
    }

    /// <summary>
    /// Destory However DATA
    /// </summary>
    public override void dispose()
    {
        // Resets the canvas UI before the next scene builds its own.
        UCanvas.UIInit();
    }
}
