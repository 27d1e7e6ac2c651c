/*
 * Holds an RGBA color as four 0–255 integers and converts it to a packed ARGB integer, an RRGGBBAA
 * hex string or a Unity Color.
 */
using System;

public class OColor
{
    public int R;
    public int G;
    public int B;
    public int A;

    public OColor() : this(0, 0, 0)
    { }
    public OColor(int r, int g, int b, int a)
    {
        R = r;
        G = g;
        B = b;
        A = a;
    }
    public OColor(int r, int g, int b)
    {
        R = r;
        G = g;
        B = b;
        A = 255;
    }

    /// <summary>
    /// Accepts "r,g,b" (alpha 255) or "r,g,b,a"; other part counts give opaque black, and int.Parse
    /// throws on non-numeric parts.
    /// </summary>
    public OColor(string s)
    {
        string[] ss = s.Split(',');
        if (ss.Length == 3)
        {
            R = int.Parse(ss[0]);
            G = int.Parse(ss[1]);
            B = int.Parse(ss[2]);
            A = 255;
        }
        else if (ss.Length == 4)
        {
            R = int.Parse(ss[0]);
            G = int.Parse(ss[1]);
            B = int.Parse(ss[2]);
            A = int.Parse(ss[3]);
        }
        else
        {
            R = 0;
            G = 0;
            B = 0;
            A = 255;
        }
    }

    public int GetColor()
    {
        return System.Drawing.Color.FromArgb(A, R, G, B).ToArgb();
    }

    public string GetHtmlColor()
    {
        // Each channel is written as 8 hex digits and only the last two are kept: 255,128,0,255
        // gives "ff8000ff".
        return R.ToString("x8").Substring(6) + G.ToString("x8").Substring(6) + B.ToString("x8").Substring(6) + A.ToString("x8").Substring(6);
    }

    public UnityEngine.Color GetUnityColor()
    {
        return new UnityEngine.Color((float)R / 255, (float)G / 255, (float)B / 255, (float)A / 255);
    }
}
