/*
 * Static state shared by every scene: the current scene, canvas, interpreter, game data and
 * progress, screen geometry, language, resource index and status flags. Scenes switch by assigning
 * scene, which OMain.Update calls each frame. The launch count is stored as plain integer text in
 * gamedtime.txt.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// 全局变量与公共方法
/// </summary>
public class OVal
{
    #region 场景与逻辑
    public static SBase scene;
    public static CMain canvas;
    public static IMain logic;
    /// <summary>游戏数据（game.xml）</summary>
    public static DGame data;
    /// <summary>游戏进度（变量、字符串、回顾）</summary>
    public static GSystem system;
    #endregion

    #region 屏幕
    public static int GameWidth = 960;
    public static int GameHeight = 540;
    public static int ScreenWidth;
    public static int ScreenHeight;
    public static float GameCanvasZoom = 1;
    /// <summary>上下黑边（游戏坐标）</summary>
    public static float marginTB;
    /// <summary>上下黑边（屏幕像素）</summary>
    public static float marginTB2;
    public static float ratioRoom = 1;
    public static int GameFPS = 60;
    #endregion

    #region 语言与版本
    /// <summary>
    /// The folder name under StreamingAssets; it is also the prefix of save file names.
    /// </summary>
    public static string Language = "part1";
    /// <summary>2 为英文游戏</summary>
    public static int isEnglishGame = -1;
    public static int DataVersion;
    #endregion

    #region 资源包
    /// <summary>文件名 -> int[3] {偏移, 长度, 包号}</summary>
    public static Hashtable hashResources = new Hashtable();
    public static FileStream fileResources;
    public static string ResourcesPath;
    public static bool bOtherFilesLoadByBit = false;
    public const string faultTolerantTexture = "faultTolerantTexture";
    #endregion

    #region 状态
    public static bool isFirst = true;
    public static bool isMall;
    public static int CUIFromIndex = -1;
    public static bool bIsNeedPicPause;
    /// <summary>平台游戏（本独立版不是）</summary>
    public static bool isNormalGame = false;
    /// <summary>游戏已结束</summary>
    public static bool isEnd;
    /// <summary>待释放的图像数量</summary>
    public static int unusedTexNum;
    public static bool bStartEventRecord;
    #endregion

    public static void print(string msg)
    {
        Debug.Log(msg);
    }

    private static string GamedTimePath
    {
        get { return Path.Combine(Application.persistentDataPath, "gamedtime.txt"); }
    }

    /// <summary>
    /// 记录启动次数
    /// </summary>
    public static void writeGamedTime()
    {
        // Reads, increments and rewrites the count, so the first launch writes 1.
        File.WriteAllText(GamedTimePath, (checkGamedTime() + 1).ToString());
    }

    /// <summary>
    /// 读取启动次数
    /// </summary>
    public static int checkGamedTime()
    {
        int n;
        // A missing file or non-numeric content counts as 0.
        return File.Exists(GamedTimePath) && int.TryParse(File.ReadAllText(GamedTimePath), out n) ? n : 0;
    }

    /// <summary>
    /// 释放不用的图像资源
    /// </summary>
    public static void ReleaseUnusedResource()
    {
        // Resets the counter before unloading assets and forcing a collection.
        unusedTexNum = 0;
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    /// <summary>
    /// 长按事件的时间记录（没有事件开启记录）
    /// </summary>
    public static void SaveEventTimeRecord()
    { }
}
