/*
 * Holds per-playthrough state that goes into saves: 100 integer variables, 100 strings, the replay
 * log, the auto-run flag and the current sound names. GOther keeps the volumes outside saves, in
 * other.xml. BgmV and BgsV just forward to GOther and are XmlIgnore'd, so a save never carries
 * volumes.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// 游戏进度：随存档保存
/// </summary>
public class GSystem
{
    public GVars vars = new GVars();
    public GStrings strGame = new GStrings();
    public GReplay replay = new GReplay();
    public bool autoRun;
    /// <summary>正在播放的背景音乐、背景音效</summary>
    public string BgmP = string.Empty;
    public string BgsP = string.Empty;
    /// <summary>跨存档保留的设定</summary>
    [XmlIgnore]
    public GOther other = new GOther();

    [XmlIgnore]
    public int BgmV
    {
        get { return other.BgmV; }
        set { other.BgmV = value; }
    }
    [XmlIgnore]
    public int BgsV
    {
        get { return other.BgsV; }
        set { other.BgsV = value; }
    }
}

public class GVars
{
    public int[] vars = new int[100];

    public int GetVar(int index)
    {
        // Indexes outside 0..99 throw; there is no bounds check.
        return vars[index];
    }
    public void SetVar(int index, int value)
    {
        vars[index] = value;
    }
}

public class GStrings
{
    public string[] strs = new string[100];

    public string GetString(int index)
    {
        // Unset slots are null and read back as an empty string.
        return strs[index] ?? string.Empty;
    }
    public void SetString(int index, string value)
    {
        strs[index] = value;
    }
}

/// <summary>
/// 回顾：显示过的文本
/// </summary>
public class GReplay
{
    public List<string> replay = new List<string>();
}

/// <summary>
/// 设定（音量），保存在 persistentDataPath/other.xml
/// </summary>
public class GOther
{
    public int BgmV = 100;
    public int BgsV = 100;

    private static string FilePath
    {
        get { return Path.Combine(Application.persistentDataPath, "other.xml"); }
    }

    public void LoadData()
    {
        // A missing file leaves the defaults of 100. Only the two values are copied, so this
        // instance, which GSystem references, stays in use.
        if (File.Exists(FilePath))
        {
            using (FileStream fs = File.OpenRead(FilePath))
            {
                GOther o = (GOther)new XmlSerializer(typeof(GOther)).Deserialize(fs);
                BgmV = o.BgmV;
                BgsV = o.BgsV;
            }
        }
    }

    public void SaveData()
    {
        // File.Create overwrites any earlier other.xml.
        using (FileStream fs = File.Create(FilePath))
        {
            new XmlSerializer(typeof(GOther)).Serialize(fs, this);
        }
    }
}
