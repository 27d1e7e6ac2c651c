/*
 * Unity component that boots the game and drives every frame. StartGame parses launch parameters,
 * computes the fit scale and letterbox margins, and loads game.xml for OVal.Language and the
 * Resources.org index. It then creates a fresh GSystem and the start scene. Update does nothing
 * until a scene exists; after that, each frame reads input, updates the scene, advances fades and
 * updates audio.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// 播放器主体：启动游戏并驱动每一帧
/// </summary>
public class OMain : MonoBehaviour
{
    private static OMain instance;

    public static OMain GetInstance()
    {
        if (instance == null)
        {
            // The first call creates a new GameObject carrying OMain; later calls reuse it.
            instance = new GameObject("OMain").AddComponent<OMain>();
        }
        return instance;
    }

    /// <summary>
    /// 启动游戏：param 以 | 分隔，[7] 游戏宽 [8] 游戏高 [11] 英文游戏(2)
    /// </summary>
    public void StartGame(string param)
    {
        // Only fields 7, 8 and 11 are read; fewer than 12 fields throws.
        string[] p = param.Split('|');
        OVal.GameWidth = int.Parse(p[7]);
        OVal.GameHeight = int.Parse(p[8]);
        OVal.isEnglishGame = int.Parse(p[11]);

        OVal.ScreenWidth = Screen.width;
        OVal.ScreenHeight = Screen.height;
        // The smaller ratio makes the whole game fit. A 1920x1200 screen with a 960x540 game gives
        // min(2, 2.22) = 2.
        OVal.GameCanvasZoom = Math.Min((float)OVal.ScreenWidth / OVal.GameWidth, (float)OVal.ScreenHeight / OVal.GameHeight);
        OVal.ratioRoom = OVal.GameCanvasZoom;
        // Only vertical bars are computed. In that example (1200 - 1080) / 2 = 60 screen pixels,
        // which is 30 game units in marginTB.
        OVal.marginTB2 = (OVal.ScreenHeight - OVal.GameHeight * OVal.GameCanvasZoom) / 2;
        OVal.marginTB = OVal.marginTB2 / OVal.GameCanvasZoom;

        UCanvas.Init();
        OAudio.InitAudioSource();

        string dir = Path.Combine(Application.streamingAssetsPath, OVal.Language);
        using (FileStream fs = File.OpenRead(Path.Combine(dir, "game.xml")))
        {
            OVal.data = (DGame)new XmlSerializer(typeof(DGame)).Deserialize(fs);
        }
        OVal.DataVersion = OVal.data.version;
        LoadResourcesIndex(Path.Combine(dir, "Resources.org"));

        OVal.system = new GSystem();
        OVal.scene = new SStart();
    }

    /// <summary>
    /// 读取资源包的索引：个数，然后每项 名字、偏移、长度、包号
    /// </summary>
    private void LoadResourcesIndex(string path)
    {
        OVal.ResourcesPath = path;
        OVal.hashResources = new Hashtable();
        // The stream stays open in OVal.fileResources for later reads, shared for reading.
        OVal.fileResources = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
        BinaryReader br = new BinaryReader(OVal.fileResources);
        // The layout is an int32 count, then per entry a length-prefixed name and three int32
        // values. A repeated name overwrites the earlier entry.
        int count = br.ReadInt32();
        for (int i = 0; i < count; i++)
        {
            string name = br.ReadString();
            OVal.hashResources[name] = new int[] { br.ReadInt32(), br.ReadInt32(), br.ReadInt32() };
        }
    }

    void Update()
    {
        if (OVal.scene == null)
        {
            return;
        }
        // Escape is sampled fresh every frame, before input processing and the scene update.
        OInput.BackButton = Input.GetKeyDown(KeyCode.Escape);
        bool isSkipFrame = true;
        OInput.InputProcess(ref isSkipFrame);
        OVal.scene.update();
        UCanvas.UpdateFade();
        OAudio.Update();
    }
}
