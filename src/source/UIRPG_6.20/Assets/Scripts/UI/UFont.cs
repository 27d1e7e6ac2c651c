/*
 * Measures text with a fixed width per character and lays replay text into UCanvas.viewContent as
 * one Text object per line. SetReplayFont breaks lines at a newline, at character 200, or where
 * the next character would pass the content width. Callers pass writePoint and the name index by
 * reference, so a following text continues where the previous one ended.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 文字：宽度计算与回顾界面的排版
/// </summary>
public class UFont
{
    public static int fontSize = 24;
    public static float fontHeight = 32;

    /// <summary>
    /// 文字宽度：半角字占半个字号，全角字占一个字号
    /// </summary>
    public static float GetTextWidth(string str)
    {
        float width = 0;
        float line = 0;
        foreach (char c in str)
        {
            // Characters below 128 count half the font size and all others a full size, while a
            // newline restarts the count. With size 24, "a中\nb" gives max(36, 12) = 36.
            line = c == '\n' ? 0 : line + (c < 128 ? fontSize / 2f : fontSize);
            width = System.Math.Max(width, line);
        }
        return width;
    }

    /// <summary>
    /// 从 writePoint 开始把文本排进回顾视口，超过视口宽度就换行，writePoint 随之移动
    /// </summary>
    public static void SetReplayFont(string text, OColor color, ref int index, ref Vector2 writePoint)
    {
        float width = ((RectTransform)UCanvas.viewContent.transform).sizeDelta.x;
        StringBuilder line = new StringBuilder();
        foreach (char c in text)
        {
            bool isNewLine = c == '\n' || c == (char)200;
            // A break writes the pending line and moves writePoint down one fontHeight to x 0. A
            // newline or character 200 is dropped, but an overflowing character begins the next
            // line.
            if (isNewLine || writePoint.x + GetTextWidth(line.ToString() + c) > width)
            {
                WriteLine(line, color, ref index, ref writePoint);
                writePoint.x = 0;
                writePoint.y -= fontHeight;
            }
            if (!isNewLine)
            {
                line.Append(c);
            }
        }
        WriteLine(line, color, ref index, ref writePoint);
    }

    private static void WriteLine(StringBuilder line, OColor color, ref int index, ref Vector2 writePoint)
    {
        // An empty line creates no object, so a blank line only moves writePoint.
        if (line.Length == 0)
        {
            return;
        }
        GameObject go = UCanvas.CreateObject("ReplayFont" + index++, UCanvas.viewContent);
        Text t = go.AddComponent<Text>();
        t.text = line.ToString();
        t.fontSize = fontSize;
        t.color = color.GetUnityColor();
        float w = GetTextWidth(t.text);
        ((RectTransform)go.transform).anchoredPosition = writePoint;
        UCanvas.SetSize(go, w, fontHeight);
        writePoint.x += w;
        line.Clear();
    }

    /// <summary>
    /// 清除回顾的文字，isShow 为 false 时同时隐藏视口
    /// </summary>
    public static void ClearReplayFont(bool isShow)
    {
        for (int i = UCanvas.viewContent.transform.childCount - 1; i >= 0; i--)
        {
            Object.Destroy(UCanvas.viewContent.transform.GetChild(i).gameObject);
        }
        UCanvas.viewport.SetActive(isShow);
    }
}
