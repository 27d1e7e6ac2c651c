/*
 * Shows a bar over a background image, with the bar's width set by where the value lies between
 * min and max. Once enabled, a touch on the slider sets the value. SetSliderPic sizes the slider
 * to the background texture and reapplies the stored value. Because of this, the bar width is
 * right whichever of SetSliderPic and SetValue runs first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 滑动条：底图与按比例显示的条
/// </summary>
public class USlider
{
    public Dictionary<string, object> tag;
    public int value;
    private GameObject slider;
    private RawImage back;
    private RawImage bar;
    private int max = 100;
    private int min;
    private bool isEnable;

    public USlider(GameObject parent)
    {
        slider = UCanvas.CreateObject("USlider", parent);
        back = slider.AddComponent<RawImage>();
        bar = UCanvas.CreateObject("Bar", slider).AddComponent<RawImage>();
    }

    public void SetLocation(int x, int y)
    {
        UCanvas.SetLocation(slider, x, y);
    }

    public void SetSliderPic(Texture2D backTex, Texture2D barTex)
    {
        back.texture = backTex;
        bar.texture = barTex;
        if (backTex != null)
        {
            UCanvas.SetSize(slider, backTex.width, backTex.height);
        }
        SetValue(value, max, min);
    }

    public void SetValue(int value, int max, int min)
    {
        this.value = value;
        this.max = max;
        this.min = min;
        Vector2 size = ((RectTransform)slider.transform).sizeDelta;
        // The share is clamped to 0..1 and is 0 when max is not above min. Value 30 with range
        // 0..100 on a 200-wide slider gives a 60-wide bar.
        float share = max > min ? Math.Clamp((float)(value - min) / (max - min), 0, 1) : 0;
        UCanvas.SetSize(bar.gameObject, size.x * share, size.y);
    }

    /// <summary>
    /// 启用后按住滑动条即可设定数值
    /// </summary>
    public void SetEnable(bool b)
    {
        isEnable = b;
    }

    /// <summary>
    /// 按触摸位置设定数值，数值改变时返回 true
    /// </summary>
    public bool UpdateTouch()
    {
        if (!isEnable || !OInput.OnTouchDown || !UCanvas.IsTouchIn(slider))
        {
            return false;
        }
        float width = ((RectTransform)slider.transform).sizeDelta.x;
        // A touch 50 units into a 200-wide slider with range 0..100 gives 0 + round(50 / 200 *
        // 100) = 25.
        int v = min + (int)Math.Round((OInput.TouchX - UCanvas.GetGamePoint(slider).x) / width * (max - min));
        if (v == value)
        {
            return false;
        }
        SetValue(v, max, min);
        return true;
    }

    public void DestroySlider()
    {
        UnityEngine.Object.Destroy(slider);
    }
}
