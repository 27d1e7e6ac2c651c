/*
 * Adds a child Text in UFont.fontSize to the image button, so the button can show a label, a
 * background or both. SetSizeFitText sizes the button and its text to the widest line and gives
 * each line one fontHeight. IsClickEffective accepts a touch only where the shown texture is
 * opaque, and always accepts it when there is no texture.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 可带图片的文字按钮
/// </summary>
public class UButtonFont : UButton
{
    public Dictionary<string, object> tag;
    private Text text;

    public UButtonFont(GameObject parent) : base(parent)
    {
        text = UCanvas.CreateObject("Text", btn.gameObject).AddComponent<Text>();
        text.fontSize = UFont.fontSize;
    }

    public void SetBG(Texture2D[] textures)
    {
        SetBtnBG(textures);
    }

    public void SetText(string str, OColor color)
    {
        text.text = str;
        text.color = color.GetUnityColor();
    }

    /// <summary>
    /// 按钮大小适应文字
    /// </summary>
    public void SetSizeFitText()
    {
        float width = UFont.GetTextWidth(text.text);
        float height = UFont.fontHeight * text.text.Split('\n').Length;
        UCanvas.SetSize(btn.gameObject, width, height);
        UCanvas.SetSize(text.gameObject, width, height);
    }

    public void SetLocation(int x, int y)
    {
        SetBtnLocation(x, y);
    }

    /// <summary>
    /// 点击是否有效：图片按钮只在触摸处不透明时有效，文字按钮总是有效
    /// </summary>
    public bool IsClickEffective()
    {
        Texture2D tex = image.texture as Texture2D;
        if (tex == null)
        {
            return true;
        }
        Vector2 p = UCanvas.GetGamePoint(btn.gameObject);
        // The touch is taken relative to the button's top-left game point. For example, a button
        // at (100, 50) touched at (110, 60) samples x 10, y 10. Texture rows count from the
        // bottom, hence tex.height - 1 - y.
        int x = (int)(OInput.TouchX - p.x);
        int y = (int)(OInput.TouchY - p.y);
        if (x < 0 || y < 0 || x >= tex.width || y >= tex.height)
        {
            return false;
        }
        return tex.GetPixel(x, tex.height - 1 - y).a > 0;
    }
}
