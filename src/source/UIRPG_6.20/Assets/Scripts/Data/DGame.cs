/*
 * Maps the game definition and save data to XML. DGame is the root read from game.xml. DSystem
 * holds per-screen layouts whose DImageButton entries point into DSystem.Buttons by iIndex, while
 * stories and custom UI items carry DEvent lists for the interpreter. DSave bundles a GSystem with
 * the story id, event position and DMusic for one save slot.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// 游戏数据：StreamingAssets/语言/game.xml
/// </summary>
[XmlRoot("Game")]
public class DGame
{
    /// <summary>数据版本（104 起有浮动按钮）</summary>
    public int version;
    public DSystem system;
    [XmlArrayItem("group")]
    public DFloatButtonData[] flaotButtonDatas = new DFloatButtonData[0];
    /// <summary>
    /// Each story is a direct child element of Game, with no wrapping list element.
    /// </summary>
    [XmlElement("story")]
    public DStory[] stories;
    [XmlElement("customUi")]
    public DCustomUI[] customUis;

    public DStory FindStory(int id)
    {
        // Returns null when no story has the id; if several share it, the first in document order
        // wins.
        return Array.Find(stories, s => s.id == id);
    }
}

/// <summary>
/// 系统设定：各界面的数据
/// </summary>
public class DSystem
{
    public bool SkipTitle;
    public int StartStoryId;
    public OColor FontUiColor;
    /// <summary>按钮图像（各界面按编号引用）</summary>
    [XmlElement("Button")]
    public DButton[] Buttons;
    public DTitle Title;
    public DGameMenu GameMenu;
    public DReplay Replay;
    public DFile File;
    public DSetting Setting;
    public DMessageBox MessageBox;
    /// <summary>游戏画面的菜单按钮</summary>
    public DImageButton MenuButton;
}

public class DImage
{
    [XmlAttribute]
    public string strName;

    public bool IsNull()
    {
        // A null or empty name both count as "no image".
        return string.IsNullOrEmpty(strName);
    }
}

public class DButton
{
    public DImage dfnBtnNormal;
    public DImage dfnBtnHover;
}

/// <summary>
/// 界面上的按钮：Buttons 的编号与位置
/// </summary>
public class DImageButton
{
    /// <summary>
    /// iIndex indexes DSystem.Buttons; x and y are passed straight to SetLocation by the screens.
    /// </summary>
    [XmlAttribute]
    public int iIndex;
    [XmlAttribute]
    public int x;
    [XmlAttribute]
    public int y;
}

public class DRect
{
    [XmlAttribute]
    public int x, y, width, height;
}

public class DTitle
{
    public DImage backImage;
    public string bgm;
    /// <summary>开始、读档、设置</summary>
    [XmlElement("button")]
    public DImageButton[] buttons;
}

public class DGameMenu
{
    public DImage backImage;
    /// <summary>存档、读档、回顾、自动、设置、返回</summary>
    [XmlElement("button")]
    public DImageButton[] buttons;
}

public class DReplay
{
    public DImage backImage;
    public DImageButton closeButton;
    public DRect viewport;
}

public class DFile
{
    public DImage backImage;
    public DImageButton closeButton;
    [XmlElement("slot")]
    public DImageButton[] slots;
}

public class DSetting
{
    public DImage backImage;
    public DImageButton closeButton;
    public DSlider bgmSlider;
    public DSlider bgsSlider;
}

public class DSlider
{
    [XmlAttribute]
    public int x, y;
    public DImage back;
    public DImage bar;
}

public class DMessageBox
{
    public DImage backImage;
    [XmlAttribute]
    public int x, y;
    [XmlAttribute]
    public int textX, textY, textWidth;
    public OColor fontColor;
}

/// <summary>
/// 事件：code 见 IMain
/// </summary>
public class DEvent
{
    [XmlAttribute]
    public int code;
    /// <summary>
    /// Each a child becomes one argument, in order. For a choice, CTextChoice reads them as
    /// text/story pairs.
    /// </summary>
    [XmlElement("a")]
    public string[] argv;
}

public class DStory
{
    [XmlAttribute]
    public int id;
    [XmlElement("e")]
    public List<DEvent> events;
}

public class DCustomUI
{
    public DImage backImage;
    [XmlElement("item")]
    public DCustomUiItem[] items;
}

/// <summary>
/// 自定义界面的项：按钮与点击后执行的事件
/// </summary>
public class DCustomUiItem : DImageButton
{
    [XmlElement("e")]
    public List<DEvent> events;
}

public class DFloatButtonData
{
    [XmlAttribute]
    public int x, y;
    /// <summary>
    /// Unlike the XmlElement lists, these are wrapped: an elementList element containing element
    /// children.
    /// </summary>
    [XmlArrayItem("element")]
    public List<DFloatButtonElementData> elementList;
    [XmlArrayItem("e")]
    public List<DEvent> eventList;
}

/// <summary>
/// 浮动按钮的元素：0 图片 1 文字 2 数值 3 滑动条
/// </summary>
public class DFloatButtonElementData
{
    [XmlAttribute]
    public int type;
    [XmlAttribute]
    public int x, y;
    /// <summary>
    /// Empty-string defaults keep missing attributes from reading back as null.
    /// </summary>
    [XmlAttribute]
    public string image = string.Empty;
    [XmlAttribute]
    public string image1 = string.Empty;
    [XmlAttribute]
    public bool isUserString;
    [XmlAttribute]
    public int indexOfStr;
    [XmlAttribute]
    public int stringIndex;
    [XmlAttribute]
    public int varIndex;
    public OColor fontColor;
}

/// <summary>
/// 音乐播放状态（存档用）
/// </summary>
public class DMusic
{
    /// <summary>
    /// SFile fills this with OAudio.SaveMusic when saving and hands it to OAudio.ReadMusic when
    /// loading.
    /// </summary>
    public string BGM = string.Empty;
    public string BGS = string.Empty;
    public int SystemBGMV, SystemBGSV;
    public int BGMV, BGSV;
    public bool BGMFade, BGSFade;
    public int BGMFadeTime, BGMFadeTimeMax;
    public int BGSFadeTime, BGSFadeTimeMax;
    public int SEV, VoiceV;
}

/// <summary>
/// 存档：进度、剧情位置、音乐
/// </summary>
public class DSave
{
    /// <summary>
    /// Saved whole except XmlIgnore members, so the loaded GSystem has default GOther volumes until
    /// SFile reattaches the current one.
    /// </summary>
    public GSystem system;
    public int storyId;
    public int pos;
    public DMusic music;
}
