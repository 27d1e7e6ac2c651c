// 宿主：扮演 Unity 播放器。搭好 SLoad 查找的场景对象，加上 SLoad，然后逐帧运行，
// 从标准输入读命令：wait N、click X Y（游戏坐标，左上角为原点）、back、show。
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class GameHost
{
    /// <summary>
    /// 游戏读取的 Unity 工程目录（Resources 与 StreamingAssets 所在）
    /// </summary>
    public static string AssetsFolder()
    {
        // Walks up from the executable's folder through each parent until one contains the
        // relative assets path, so the host finds it however deep the build output sits. If it
        // reaches the filesystem root without a match, it throws.
        for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
        {
            string assets = Path.Combine(d.FullName, "src/source/UIRPG_6.20/Assets");
            if (Directory.Exists(assets))
                return assets;
        }
        throw new DirectoryNotFoundException("src/source/UIRPG_6.20/Assets");
    }

    /// <summary>
    /// 搭建 SLoad 的场景：Canvas/Choose/LogoUI、Canvas/Choose/ChooseUI 及两个语言按钮
    /// </summary>
    public static void Setup(string persistentDataPath)
    {
        // Screen size and all Application paths are set before any object is created, and the
        // persistent folder is created up front so later file writes into it have a directory.
        Player.Reset();
        Screen.width = 960;
        Screen.height = 540;
        Application.dataPath = AssetsFolder();
        Application.streamingAssetsPath = Path.Combine(Application.dataPath, "StreamingAssets");
        Application.persistentDataPath = persistentDataPath;
        Directory.CreateDirectory(persistentDataPath);
        new GameObject("Main Camera").AddComponent<Camera>();

        // Every child below is placed in game coordinates on a 960x540 canvas: Choose, LogoUI and
        // ChooseUI cover the whole screen, and the two buttons sit side by side at y 300.
        GameObject canvas = new GameObject("Canvas", typeof(Canvas), typeof(GraphicRaycaster));
        GameObject choose = Child("Choose", canvas, 0, 0, 960, 540, false);
        Child("LogoUI", choose, 0, 0, 960, 540, false);
        GameObject chooseUI = Child("ChooseUI", choose, 0, 0, 960, 540, false);
        Child("BtnChinese", chooseUI, 280, 300, 160, 60, true);
        Child("BtnEglish", chooseUI, 520, 300, 160, 60, true);
        // SLoad is attached last, after the whole Choose hierarchy under Canvas already exists.
        choose.AddComponent<SLoad>();
    }

    static GameObject Child(string name, GameObject parent, float x, float y, float w, float h, bool isButton)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent.transform, false);
        RectTransform rt = (RectTransform)go.transform;
        // y is given with the origin at the top left, but anchoredPosition grows upward, so it is
        // negated; y 300 becomes -300.
        rt.anchoredPosition = new Vector2(x, -y);
        rt.sizeDelta = new Vector2(w, h);
        // Choose gets no Image, so Show, which skips objects without a Graphic, never lists it.
        // Every other child gets an Image.
        if (name != "Choose")
            go.AddComponent<Image>();
        if (isButton)
            go.AddComponent<Button>();
        return go;
    }

    /// <summary>
    /// 执行一条命令，返回要显示的文字
    /// </summary>
    public static string Run(string line)
    {
        // Runs of spaces collapse, so a blank line yields no parts and falls into the empty case.
        string[] a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (a.Length > 0 ? a[0] : "")
        {
            case "wait":
                // A missing count throws, and "wait 0" runs no frame.
                for (int i = 0; i < int.Parse(a[1]); i++)
                    Player.Frame();
                return "";
            case "click":
                // Game y counts from the top and mouse y from the bottom: "click 360 330" on a
                // 540-high screen puts the mouse at (360, 210). The press takes two frames, down
                // and held first, then released.
                Input.mousePosition = new Vector3(float.Parse(a[1]), Screen.height - float.Parse(a[2]), 0);
                Input.mouseDown = Input.mouseHeld = true;
                Player.Frame();
                Input.mouseHeld = false;
                Input.mouseUp = true;
                Player.Frame();
                return "";
            case "back":
                Input.escapeDown = true;
                Player.Frame();
                return "";
            case "show":
                return Show();
            case "":
                return "";
        }
        // The message ends in a newline, like the output of show.
        return "unknown command: " + line + "\n";
    }

    /// <summary>
    /// 列出看得见的界面：路径、矩形（游戏坐标）、图像大小、文字与透明度
    /// </summary>
    public static string Show()
    {
        StringBuilder sb = new StringBuilder();
        foreach (GameObject go in Player.Active())
        {
            Graphic g = go.GetComponent<Graphic>();
            RawImage raw = g as RawImage;
            Text text = g as Text;
            // Objects with nothing visible are skipped: no Graphic, a RawImage without a texture,
            // or a Text with an empty string.
            if (g == null || (raw != null && raw.texture == null) || (text != null && text.text == ""))
                continue;
            string path = go.name;
            // Prepends each ancestor's name up to the root, for example
            // Canvas/Choose/ChooseUI/BtnChinese.
            for (Transform t = go.transform.parent; t != null; t = t.parent)
                path = t.gameObject.name + "/" + path;
            Rect r = ((RectTransform)go.transform).screenRect;
            // screenRect y is the bottom edge measured from below, so the top-left y is height - y
            // - rectHeight; y 180 and height 60 on 540 give 300.
            sb.Append($"{path} [{r.x:0},{Screen.height - r.y - r.height:0} {r.width:0}x{r.height:0}] alpha {g.color.a:0.00}");
            if (raw != null)
                sb.Append($" image {raw.texture.name} {raw.texture.width}x{raw.texture.height}");
            if (text != null)
                sb.Append(" text \"" + text.text.Replace("\n", "\\n") + "\"");
            sb.Append('\n');
        }
        return sb.ToString();
    }

    public static void Main()
    {
        // Uses a UIRPG folder under local application data, creating the base folder if needed. It
        // then runs one command per stdin line until end of input.
        Setup(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "UIRPG"));
        string line;
        while ((line = Console.ReadLine()) != null)
            Console.Write(Run(line));
    }
}
