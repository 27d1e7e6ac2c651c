/*
 * Holds the shared UI root, a full-size background, a hidden scrollable viewport and the state of
 * a single fade. Init must run first, because the other members use the UIRoot, sceneBG and
 * viewport objects it creates. Positions are in game units with y growing downward. SetLocation
 * stores the negated y, and GetGamePoint sums the offsets and negates them back, stopping at
 * UIRoot. FadeInit prepares a fade, and each UpdateFade call advances it by one frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 画布：场景的根、背景、淡入淡出与回顾用的视口（游戏坐标，左上角为原点）
/// </summary>
public static class UCanvas
{
    /// <summary>场景控件的父对象</summary>
    public static GameObject UIRoot;
    /// <summary>全屏背景</summary>
    public static RawImage sceneBG;
    public static GameObject viewport;
    /// <summary>视口中滚动的内容</summary>
    public static GameObject viewContent;

    public static bool isFade;
    private static List<GameObject> fadeList;
    private static int fadeStart, fadeEnd, fadeFrames, fadeNow;

    public static void Init()
    {
        GameObject canvas = new GameObject("GameCanvas", typeof(Canvas), typeof(GraphicRaycaster));
        canvas.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
        UIRoot = CreateObject("UIRoot", canvas);
        RectTransform root = (RectTransform)UIRoot.transform;
        // The root is shifted down by OVal.marginTB2 and scaled by OVal.GameCanvasZoom, so its
        // children work in unscaled units of OVal.GameWidth by OVal.GameHeight.
        root.anchoredPosition = new Vector2(0, -OVal.marginTB2);
        root.localScale = new Vector3(OVal.GameCanvasZoom, OVal.GameCanvasZoom, 1);
        root.sizeDelta = new Vector2(OVal.GameWidth, OVal.GameHeight);
        sceneBG = CreateObject("SceneBG", UIRoot).AddComponent<RawImage>();
        ((RectTransform)sceneBG.transform).sizeDelta = root.sizeDelta;
        viewport = CreateObject("Viewport", UIRoot);
        viewContent = CreateObject("ViewContent", viewport);
        viewport.SetActive(false);
    }

    /// <summary>
    /// 在 parent 下创建对象
    /// </summary>
    public static GameObject CreateObject(string name, GameObject parent)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    public static void SetLocation(GameObject go, float x, float y)
    {
        ((RectTransform)go.transform).anchoredPosition = new Vector2(x, -y);
    }

    public static void SetSize(GameObject go, float width, float height)
    {
        ((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
    }

    /// <summary>
    /// 对象在游戏坐标中的左上角
    /// </summary>
    public static Vector2 GetGamePoint(GameObject go)
    {
        Vector2 p = Vector2.zero;
        // UIRoot's own offset is left out. A parent at anchoredPosition (100, -40) holding a child
        // at (10, -5) gives the game point (110, 45).
        for (Transform t = go.transform; t != null && t != UIRoot.transform; t = t.parent)
        {
            p.x += ((RectTransform)t).anchoredPosition.x;
            p.y -= ((RectTransform)t).anchoredPosition.y;
        }
        return p;
    }

    /// <summary>
    /// 触摸点是否在对象的矩形内
    /// </summary>
    public static bool IsTouchIn(GameObject go)
    {
        Vector2 p = GetGamePoint(go);
        Vector2 size = ((RectTransform)go.transform).sizeDelta;
        // The left and top edges count as inside, but the right and bottom edges do not. An object
        // hidden by itself or by a parent never counts.
        return go.activeInHierarchy && OInput.TouchX >= p.x && OInput.TouchX < p.x + size.x
            && OInput.TouchY >= p.y && OInput.TouchY < p.y + size.y;
    }

    /// <summary>
    /// 设置背景，换下的图像计入待释放
    /// </summary>
    public static void SetBackground(Texture2D tex)
    {
        if (sceneBG.texture != null)
        {
            // Replacing any existing texture, even with null, adds one to the unused count.
            OVal.unusedTexNum++;
        }
        sceneBG.texture = tex;
    }

    /// <summary>
    /// 淡入淡出：frames 帧内把对象的透明度从 start 变到 end（0..255）
    /// </summary>
    public static void FadeInit(List<GameObject> objects, int start, int end, int frames)
    {
        fadeList = objects;
        fadeStart = start;
        fadeEnd = end;
        fadeFrames = frames;
        fadeNow = 0;
        isFade = true;
        SetAlpha(start);
    }

    /// <summary>
    /// 每帧的淡入淡出
    /// </summary>
    public static void UpdateFade()
    {
        if (!isFade)
        {
            return;
        }
        fadeNow++;
        // This uses integer arithmetic. Fading 0 to 255 over 10 frames gives 25 after the first
        // call, 51 after the second and exactly 255 on the tenth, when isFade turns off.
        SetAlpha(fadeStart + (fadeEnd - fadeStart) * fadeNow / fadeFrames);
        if (fadeNow >= fadeFrames)
        {
            isFade = false;
        }
    }

    private static void SetAlpha(int alpha)
    {
        foreach (GameObject go in fadeList)
        {
            if (go == null)
            {
                continue;
            }
            // Every Graphic under each listed object gets the same alpha, inactive ones included,
            // and keeps its colour channels. Destroyed or null entries are skipped.
            foreach (Graphic g in go.GetComponentsInChildren<Graphic>(true))
            {
                Color c = g.color;
                c.a = alpha / 255f;
                g.color = c;
            }
        }
    }

    /// <summary>
    /// 回到空画布：没有背景和视口，游戏画面的控件保留
    /// </summary>
    public static void UIInit()
    {
        SetBackground(null);
        sceneBG.color = Color.white;
        viewport.SetActive(false);
    }

    public static void SetViewport(int x, int y, int width, int height)
    {
        viewport.SetActive(true);
        SetLocation(viewport, x, y);
        SetSize(viewport, width, height);
        SetLocation(viewContent, 0, 0);
        // The content restarts at the viewport's top-left with zero height. SetViewContentHeight
        // and SetViewStart then size and scroll it.
        SetSize(viewContent, width, 0);
    }

    public static void SetViewContentHeight(float height)
    {
        SetSize(viewContent, ((RectTransform)viewContent.transform).sizeDelta.x, height);
    }

    /// <summary>
    /// 把内容向上滚动到 y
    /// </summary>
    public static void SetViewStart(float y)
    {
        // Because SetLocation negates y, a start of 100 puts anchoredPosition.y at 100. This
        // raises the content so that its row 100 meets the viewport top.
        SetLocation(viewContent, 0, -y);
    }
}
