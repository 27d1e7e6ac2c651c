/*
 * Turns Unity mouse input, which also covers a single touch, into static touch flags and
 * coordinates in game-canvas units. InputProcess is called once per frame to refresh them, and on
 * release it also triggers close or scene buttons under the pointer. OnTouchClick lets game code
 * consume that release once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using System.Runtime.InteropServices;

public class OInput
{
    /* 用鼠标模拟屏幕的触摸操作 */
    public static bool OnTouchDown;
    public static bool OnTouchLong;
    public static bool OnTouchMove;
    public static bool OnTouchUp;
    public static float TouchX;
    public static float TouchLDX;
    public static float TouchRDX;
    public static float TouchY;
    public static float TouchDY;
    public static int iSliceDistance = 150;   //向左右侧滑的判定长度

    /// <summary>
    /// Number of frames the button has been held; reset on release.
    /// </summary>
    public static int mouseHoldDownFrame = 0;

    //android 返回键
    public static bool BackButton = false;

    public static bool HomeButton = false;

    // 菜单按钮
    public static bool MenuButton = false;

    public static bool OnPressing;//表示按住不动状态（非move,非long）
    public static int iTouchNum;//手指数量，多点触控匹配用

    [DllImport("__Internal")]
    public static extern void IsValidClick();

    public static void SendValidClickToIOS()
    {
        try
        {
            IsValidClick();
        }
        catch (System.Exception ex)
        {
            OVal.print(ex.Message);
        }
    }

    /// <summary>
    /// 抬起即为点击
    /// </summary>
    public static bool OnTouchClick()
	{
		if (OnTouchUp)
		{
			// Consumes the release so only the first caller in a frame sees the click, and moves
			// the position off-canvas to -1.
			TouchX = -1;
			TouchY = -1;
			OnTouchUp = false;
			return true;
		}
		return false;
	}

    /// <summary>
    /// 輸入處理
    /// </summary>
    public static void InputProcess(ref bool isSkipFrame)
    {
        float gameCanvasZoom = OVal.GameCanvasZoom;
        float x = Input.mousePosition.x / gameCanvasZoom;
        // Unity's mouse origin is bottom-left, so y is flipped against Screen.height, the margin
        // is removed and both axes are divided by the canvas zoom: height 1080, mouse y 1000,
        // margin 60 and zoom 1.5 give y 13.3.
        float y = (Screen.height - Input.mousePosition.y - OVal.marginTB2 ) / gameCanvasZoom;

        TouchX = x;
        TouchY = y;
        // Cleared every frame so that a release counts only in the frame it happens.
        OnTouchUp = false;

        if (Input.GetMouseButtonDown(0))
        {
            isSkipFrame = false;

            OnTouchUp = false;
            OnTouchDown = true;
            TouchRDX = x;
            TouchLDX = x;
            TouchX = x;
            TouchY = TouchDY = y;
            OnTouchMove = true;

            if (Application.platform != RuntimePlatform.IPhonePlayer)
            {
                iTouchNum = 1;
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            isSkipFrame = false;

            OnTouchUp = true;
            OnTouchDown = false;
            OnTouchMove = false;

            mouseHoldDownFrame = 0;
            OnPressing = false;

            if (Application.platform != RuntimePlatform.IPhonePlayer)
            {
                iTouchNum = 0;
            }

            // Checked before OnTouchLong is cleared below, so releasing a long press ends event
            // recording and saves it.
            if (OnTouchLong && OVal.bStartEventRecord)
            {
                OVal.bStartEventRecord = false;
                OVal.SaveEventTimeRecord();
            }

            OnTouchLong = false;

            if (OVal.scene != null)
            {
                if (OVal.scene is SCUI)
                {
                    SCUI scui = OVal.scene as SCUI;
                    DCustomUiItem[] items = scui.GetScuiItems();
                    if (items.Length > 0)
                    {
                        List<UButton> buttons = scui.GetScuiButtons();
                        // Buttons are scanned from last to first and the loop stops at the first
                        // hit, so the last-added overlapping button wins; on SSystem any hit
                        // button runs "cmdClose".
                        for (int i = buttons.Count - 1; i >= 0; i--)
                        {
                            if (buttons[i].isInRange())
                            {
                                scui.cmdButton(buttons[i]);
                                break;
                            }
                        }
                    }
                }
                else if (OVal.scene is SSystem)
                {
                    SSystem ssystem = OVal.scene as SSystem;
                    List<UButton> ssystemButtons = ssystem.GetSsystemButtons();
                    for (int i = ssystemButtons.Count - 1; i >= 0; i--)
                    {
                        if (ssystemButtons[i].isInRange())
                        {
                            ssystem.ButtonClick("cmdClose");
                            break;
                        }
                    }
                }
                else if (OVal.scene is SFile)
                {
                    SFile sfile = OVal.scene as SFile;
                    if (sfile.BtnClose.isInRange())
                    {
                        sfile.CloseBtnClick();
                    }
                }
                else if (OVal.scene is SReplay)
                {
                    SReplay sreplay = OVal.scene as SReplay;
                    if (sreplay.BtnClose.isInRange())
                    {
                        sreplay.CloseBtnClick();
                    }
                }
            }

        }

        //多点触控 begin
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            int iTemp = iTouchNum;
            iTouchNum = Input.touchCount;
            // When the finger count changes between two non-zero counts, TouchLDX is reset to 0.
            if (iTemp != iTouchNum && iTemp != 0 && iTouchNum != 0)
            {
                TouchLDX = 0;
            }
        }
        //多点触控 end
        if (Input.GetMouseButton(0))
        {
            isSkipFrame = false;

            mouseHoldDownFrame++;

            // Thresholds are in frames: at GameFPS 60, OnPressing starts once the count passes 6
            // and OnTouchLong once it passes 48; the press frame already counts as one.
            if (mouseHoldDownFrame > OVal.GameFPS * 0.1f)//GameFPS长按的判定
            {
                OnPressing = true;
            }

            if (mouseHoldDownFrame > OVal.GameFPS * 0.8f)
            {
                OnTouchLong = true;
            }
        }
    }
}
