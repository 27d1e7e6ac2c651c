/*
 * Plays background music (BGM), looping background sounds (BGS), one-shot effects (SE) and voice
 * lines through four Unity AudioSources attached to the main camera, loading clips with
 * Resources.Load under a language-prefixed audio folder. InitAudioSource must run first, because
 * the other methods use the sources it creates. Update drives the BGM and BGS fade-outs frame by
 * frame from counters that BgmFade and BgsFade set. SaveMusic and ReadMusic copy the track names,
 * volumes and fade counters to and from a DMusic record so playback can be restored. Volumes are
 * kept as 0–100 integers and divided by 100 for AudioSource.volume.
 */
using System;
using UnityEngine;
using System.Runtime.InteropServices;

using Assets.A.Module.Cloud;
using Assets.A;
using System.IO;

public class OAudio
{
    /// <summary>
    /// Fade state: while a flag is set, each Update call lowers its counter; the Time fields count
    /// the remaining frames and the Max fields hold the starting count, which is used as the
    /// divisor.
    /// </summary>
    private static bool BGMFade = false;
    private static bool BGSFade = false;
    private static int BGMFadeTime = 0;
    private static int BGMFadeTimeMax = 0;
    private static int BGSFadeTime = 0;
    private static int BGSFadeTimeMax = 0;

    static AudioSource audioBGM;	//背景音樂撥放器
    static AudioSource audioSE;		//效果音撥放器 
    static AudioSource audioBGS;	//背景音效撥放器
    static AudioSource audioVoice;	//語音撥放器

    /// <summary>
    /// Per-channel volumes in percent (0–100); BgmV also feeds GetBGMVolume and BgsV feeds
    /// GetBGSVolume.
    /// </summary>
    public static int SeV = 100;
    public static int BgmV = 100;
    public static int BgsV = 100;
    public static int VoiceV = 100;

    [DllImport("__Internal")]
    //播放音樂、語音檔、效果音檔種類
    //type(BGM,BGS,SE,Voice)
    //path 檔案路徑
    //volume 音量大小
    //Loop 是否循環撥放(0 不循環，1 循環)
    private static extern void playAudio(string type, string path, float volume, int loop);

    [DllImport("__Internal")]
    //原生端控制音量大小
    private static extern void setVolume(string type, float volume);

    [DllImport("__Internal")]
    //原生端停止播放音樂
    private static extern void endAudio(string type);

    /// <summary>
    /// Names last passed to StartBGM and StartBGS, compared before reloading so that a repeated
    /// request for a track that is still playing does not restart it.
    /// </summary>
    private static string PlayBGM = string.Empty;
    private static string PlayBGS = string.Empty;

    private static string endIndex = "0";

    /// <summary>
    /// Resource folder relative to Resources; InitAudioSource prefixes it with OVal.Language, so
    /// after init it reads like "&lt;Language&gt;/Game/Audio/".
    /// </summary>
    private static string s_AudioPath = "Game/Audio/";

    /** 初始化 接口 */
    public static void InitAudioSource()
    {
        // Four separate sources let music, ambience, effects and voice play at once; only BGM and
        // BGS loop. Calling this twice would attach four more sources and add the language prefix
        // a second time.
        audioBGM = Camera.main.gameObject.AddComponent<AudioSource>();  //background music
        audioBGM.loop = true;
        audioSE = Camera.main.gameObject.AddComponent<AudioSource>();   //soundeffects
        audioVoice = Camera.main.gameObject.AddComponent<AudioSource>(); //voiceEffects
        audioBGS = Camera.main.gameObject.AddComponent<AudioSource>();  //backgroundSoundEffects
        audioBGS.loop = true;

        s_AudioPath = OVal.Language + "/" + s_AudioPath;
    }

    /// <summary>
    /// 声音的总开关
    /// </summary>
    public static void AudioStop()
    {
        UnitySelfAudioStop();
    }

    /// <summary>
    /// 声音的总开关
    /// </summary>
    public static void UnitySelfAudioStop()
    {
        // Each Stop sits in its own try so that one failing source, for example a null one before
        // InitAudioSource, does not keep the others from stopping.
        try
        {
            audioSE.Stop();
        }
        catch (System.Exception e)
        {
            LogUtils.GetInstance().WriteLog(e.Message);
        }


        try
        {
            audioBGM.Stop();
        }
        catch (System.Exception e)
        {
            LogUtils.GetInstance().WriteLog(e.Message);
        }


        try
        {
            audioVoice.Stop();
        }
        catch (System.Exception e)
        {
            LogUtils.GetInstance().WriteLog(e.Message);
        }


        try
        {
            audioBGS.Stop();
        }
        catch (System.Exception e)
        {
            LogUtils.GetInstance().WriteLog(e.Message);
        }


    }

    /// <summary> 开始播放指定音频，循环 </summary>
    public static void StartBGM(string fileName, int Volume)
    {
        // The percent is stored before the empty-name check, so even an empty call changes BgmV
        // and with it the fade level from GetBGMVolume.
        BgmV = Volume;
        if (fileName.Equals(string.Empty))
        {
            return;
        }
        // If the same track is still playing, only the volume changes, set straight from Volume;
        // the fresh-start path below scales it by the system BGM setting instead.
        if (PlayBGM == fileName && audioBGM.isPlaying)
        {
            SetBgmVolumeGame(Volume);
            return;
        }

        PlayBGM = fileName;
        // The name as passed in is remembered in OVal.system.BgmP, which SaveMusic stores and
        // ReadMusic replays.
        OVal.system.BgmP = fileName;
        try
        {
            audioBGM.Stop();
            // A leading "BGM/" means the folder is already given, so Path.GetFileName keeps only
            // the last segment and drops any subfolders; other names keep their subfolders. Either
            // way the result sits under s_AudioPath + "BGM/". Example: "BGM/town.mp3" becomes
            // "<Language>/Game/Audio/BGM/town.mp3", then "<Language>/Game/Audio/BGM/town" once the
            // extension is removed, since Resources.Load takes paths without extensions.
            if (fileName.IndexOf("BGM/") == 0)
            {
                fileName = Path.GetFileName(fileName);

                fileName = s_AudioPath + "BGM/" + fileName;
            }
            else
            {
                fileName = s_AudioPath + "BGM/" + fileName;
            }
            if (fileName.Contains(".mp3"))
            {
                fileName = fileName.Replace(".mp3", string.Empty);
            }
            else if (fileName.Contains(".wav"))
            {
                fileName = fileName.Replace(".wav", string.Empty);
            }

            // Starting a new track cancels any running fade so that Update does not lower or stop
            // the new clip.
            BGMFade = false;
            audioBGM.clip = Resources.Load(fileName) as AudioClip;
            // The effective volume is the system percent times the track percent: system BgmV 80
            // and Volume 50 give GetCurrentVoice 40, so AudioSource.volume becomes 0.4.
            SetBgmVolumeGame(GetCurrentVoice(OVal.system.BgmV, Volume));
            audioBGM.Play();
        }
        catch (System.Exception e)
        {
            LogUtils.GetInstance().WriteLog(e.Message);
        }

    }

    public static void StartVideo( string fileName, bool isFullScreen, int x, int y, int width, int height, bool isCanSkip)
    {
        try
        {
        }
        catch (System.Exception)
        {
        }
    }

    /// <summary>
    /// 停止播放背景音樂
    /// </summary>
    public static void StopBGM()
    {
        UnityStopBGM();
    }

    /// <summary>
    /// 停止播放背景音樂
    /// </summary>
    public static void UnityStopBGM()
    {
        try
        {
            audioBGM.Stop();
        }
        catch (System.Exception e)
        {
            OVal.print(">>>OAudio : StartBGM Err e =" + e.ToString());
        }
    }

    /** 背景音樂淡出 */
    public static void BgmFade(int time)
    {
        // The fade length is converted from seconds into frames because Update counts it down once
        // per call: time 2 at GameFPS 30 gives 60 frames.
        BGMFadeTime = BGMFadeTimeMax = time * OVal.GameFPS;
        BGMFade = true;
    }

    /// <summary>
    /// 背景音樂淡出
    /// </summary>
    private static void FadeBGM()
    {
        UnityFadeBGM();
    }

    /// <summary>
    /// 背景音樂淡出
    /// </summary>
    private static void UnityFadeBGM()
    {
        if (!BGMFade)
        {
            return;
        }

        BGMFadeTime--;
        // Volume falls linearly from GetBGMVolume to zero: with 60 frames in total, after 15 calls
        // the counter is 45 and f is 0.75. The stop check comes before the volume write, so a time
        // of 0 (Max 0) stops playback on the next Update without using the division result.
        float f = (float)BGMFadeTime / BGMFadeTimeMax;
        float v = GetBGMVolume() * f;
        if (BGMFadeTime <= 0)
        {
            BGMFadeTime = 0;
            BGMFade = false;
            audioBGM.Stop();
            return;
        }
        audioBGM.volume = v;
    }

    /** 調整遊戲中的音量 */
    public static void SetBgmVolumeGame(int v)
    {
        UnitySetBgmVolumeGame(v);
    }

    // 改变背景音量
    public static void UnitySetBgmVolumeGame(int v)
    {
        // Guards against calls made before InitAudioSource.
        if (audioBGM == null)
        {
            return;
        }

        float volume = v / 100f;
        audioBGM.volume = volume;
    }

    /// <summary>
    /// 调整当前声音百分比
    /// </summary>
    public static int GetCurrentVoice(int per, int volume)
    {
        // Scales a 0–100 volume by a 0–100 percent and truncates the result: per 75 and volume 50
        // give 37.
        float currVoiceVolume = per / 100f;

        return (int)(currVoiceVolume * volume);
    }

    private static float GetBGMVolume()
    {
        // Product of the system BGM setting and the track volume, each as a 0–1 fraction: 80 and
        // 50 give 0.4.
        return (OVal.system.BgmV * .01f) * (BgmV * .01f);
    }


    //-------------背景音效部分---------------

    /** 開始撥放背景音效,循環
     * fileName 為檔名 如 Aduio/BGS/sen2.mp3*/
    public static void StartBGS(string fileName, int Volume)
    {

        if (fileName.Equals(string.Empty))
        {
            return;
        }

        // Unlike StartBGM, a repeat of the playing track returns without touching the volume, and
        // BgsV is not updated here; Volume goes straight to the source as a fraction.
        if (PlayBGS == fileName && audioBGS.isPlaying)
        {
            return;
        }

        PlayBGS = fileName;
        OVal.system.BgsP = fileName;
        try
        {
            audioBGS.Stop();

            // Same path rules as StartBGM, but under "BGS/": a leading "BGS/" is reduced to the
            // bare file name, other names keep their subfolders, and .mp3 or .wav is removed.
            if (fileName.IndexOf("BGS/") == 0)
            {
                fileName = Path.GetFileName(fileName);

                fileName = s_AudioPath + "BGS/" + fileName;
            }
            else
            {
                fileName = s_AudioPath + "BGS/" + fileName;
            }

            if (fileName.Contains(".mp3"))
            {
                fileName = fileName.Replace(".mp3", string.Empty);
            }
            else if (fileName.Contains(".wav"))
            {
                fileName = fileName.Replace(".wav", string.Empty);
            }

            BGSFade = false;
            audioBGS.clip = Resources.Load(fileName) as AudioClip;
            audioBGS.volume = Volume / 100f;
            audioBGS.Play();
        }
        catch (System.Exception e)
        {
            OVal.print(">>>OAudio : StartBGS Err  e =" + e.ToString());
        }
    }

    /// <summary> 开始播放指定音频 </summary>
    public static void UnityStartBGS(string fileName, int Volume)
    {
        try
        {
            // Path.GetFileNameWithoutExtension drops both the folders and the extension, so
            // "Audio/BGS/rain.mp3" loads "<Language>/Game/Audio/BGS/rain". There is no same-track
            // check here, so the clip always restarts, and SetBgsVolumeGame also stores Volume
            // into BgsV.
            fileName = Path.GetFileNameWithoutExtension(fileName);
            fileName = s_AudioPath + "BGS/" + fileName;
            BGSFade = false;
            audioBGS.clip = Resources.Load(fileName) as AudioClip;
            SetBgsVolumeGame(Volume);
            audioBGS.Play();
            audioBGS.loop = true;
        }
        catch (System.Exception e)
        {
            OVal.print(">>>OAudio : StartBGS Err  e =" + e.ToString());
        }
    }

    /** 結束撥放背景音效 */
    public static void StopBGS()
    {
        UnitySelfStopBGS();
    }

    /** 結束撥放背景音效 */
    public static void UnitySelfStopBGS()
    {
        OVal.print("停止背景音效");
        audioBGS.Stop();
        // Clears the fade flag so that a pending fade stops counting down.
        BGSFade = false;
    }

    /** 背景音效淡出 */
    public static void BgsFade(int time)
    {
        // Same seconds-to-frames conversion as BgmFade.
        BGSFadeTime = BGSFadeTimeMax = time * OVal.GameFPS;
        BGSFade = true;
    }

    /** 背景音效淡出 */
    private static void FadeBGS()
    {
        UnityFadeBGS();
    }

    /** 背景音效淡出 */
    private static void UnityFadeBGS()
    {
        if (!BGSFade)
        {
            return;
        }

        BGSFadeTime--;
        // Same linear fade as UnityFadeBGM, but the starting level comes from GetBGSVolume, which
        // uses only BgsV and not the system BGS setting.
        float f = (float)BGSFadeTime / BGSFadeTimeMax;
        float v = GetBGSVolume() * f;

        if (BGSFadeTime <= 0)
        {
            BGSFadeTime = 0;
            BGSFade = false;
            audioBGS.Stop();
            return;
        }
        audioBGS.volume = v;
    }

    /** 調整遊戲背景音效中的音量 */
    public static void SetBgsVolumeGame(int v)
    {
        float volume = v / 100f;
        // Stored so that GetBGSVolume, SaveMusic and later fades use this level.
        BgsV = v;
        audioBGS.volume = volume;
    }

    private static float GetBGSVolume()
    {
        return (BgsV / 100f);
    }


    /** 撥放效果音 SE  只撥放一次 */
    public static void PlayerSE(string fileName, int Volume)
    {
        if (fileName.Equals(string.Empty))
        {
            return;
        }

        UnitySelfPlayerSE(fileName, Volume);
    }

    public static void UnitySelfPlayerSE(string fileName, int Volume)
    {
        try
        {
            //如果已經被撥放了就停止再撥一次
            audioSE.Stop();

            // Same path rules as StartBGM, but under "SE/".
            if (fileName.IndexOf("SE/") == 0)
            {
                fileName = Path.GetFileName(fileName);

                fileName = s_AudioPath + "SE/" + fileName;
            }
            else
            {
                fileName = s_AudioPath + "SE/" + fileName;
            }

            if (fileName.Contains(".mp3"))
            {
                fileName = fileName.Replace(".mp3", string.Empty);
            }
            else if (fileName.Contains(".wav"))
            {
                fileName = fileName.Replace(".wav", string.Empty);
            }

            audioSE.clip = Resources.Load(fileName) as AudioClip;
            audioSE.Play();
        }
        catch (System.Exception e)
        {
            OVal.print(">>>OAudio : PlayerSE Err  e =" + e.ToString());
        }

    }

    public static void StopSE()
    {
        audioSE.Stop();
    }

    /// <summary>
    /// 設置音效音量
    /// </summary>
    public static void SetSeVolumeGame(int v)
    {
        float volume = v / 100f;
        audioSE.volume = volume;
    }



    /// <summary>
    /// 播放人物说话声音
    /// </summary>
    public static void PlayerVoice(string fileName, int Volume)
    {
        if (fileName.Equals(string.Empty))
        {
            return;
        }

        try
        {
            //如果已經被撥放了就停止再撥一次
            audioVoice.Stop();

            // Same path rules as StartBGM, but under "Voice/"; the final path is lowercased before
            // loading.
            if (fileName.IndexOf("Voice/") == 0)
            {
                fileName = Path.GetFileName(fileName);

                fileName = s_AudioPath + "Voice/" + fileName;
            }
            else
            {
                fileName = s_AudioPath + "Voice/" + fileName;
            }

            if (fileName.Contains(".mp3"))
            {
                fileName = fileName.Replace(".mp3", string.Empty);
            }
            else if (fileName.Contains(".wav"))
            {
                fileName = fileName.Replace(".wav", string.Empty);
            }

            audioVoice.clip = Resources.Load(fileName.ToLower()) as AudioClip;
            audioVoice.Play();
        }
        catch (System.Exception e)
        {
            OVal.print(">>>OAudio : PlayerSE Err  e =" + e.ToString());
        }
    }

    public static void PlayerVoiceDuLiBao(string fileName, int Volume)
    {
        try
        {
            ////先停
            StopVoice();

            // Folders and extension are dropped, the name is placed under "Voice/" and lowercased,
            // and the given Volume is applied to the voice source as a fraction.
            fileName = Path.GetFileNameWithoutExtension(fileName);
            fileName = s_AudioPath + "Voice/" + fileName;

            audioVoice.clip = Resources.Load(fileName.ToLower()) as AudioClip;
            audioVoice.volume = Volume / 100f;
            audioVoice.Play();
        }
        catch (System.Exception e)
        {
            OVal.print(">>>OAudio : PlayerSE Err  e =" + e.ToString());
        }
    }

    public static void StopVoice()
    {
        audioVoice.Stop();
    }

    /// <summary>
    /// 設置語音音量
    /// </summary>
    public static void SetVoiceVolumeGame(int v)
    {
        float volume = v / 100f;
        audioVoice.volume = volume;
    }

    /// <summary>
    /// Must be called once per frame; fades advance one frame per call, so their length in seconds
    /// holds only when this runs GameFPS times per second.
    /// </summary>
    public static void Update()
    {
        FadeBGM();
        FadeBGS();
    }

    /// <summary>
    /// /初始化一下音量
    /// </summary>
    public static void InitVolume()
    {
        audioBGM.volume = 1f;
    }

    public static byte[] XOR(byte[] p, byte[] bb, byte[] key, int leng)
    {
        // Len is p.Length rounded down to a multiple of leng. Each full block of leng bytes is
        // XORed with key[0..leng-1], and the remaining bytes with the start of the key. Example:
        // p.Length 10 and leng 4 give Len 8, blocks at 0 and 4, and bytes 8 and 9 use key[0] and
        // key[1]. bb must hold at least p.Length bytes and key at least leng bytes; errors in the
        // block loop are caught and skipped, errors in the tail loop are not. The result is
        // written into bb, which is also returned.
        int Len = p.Length - (p.Length % leng);

        for (int i = 0; i < Len; i += leng)
        {
            for (int j = 0; j < leng; j++)
            {
                try
                {
                    bb[i + j] = (byte)(p[i + j] ^ key[j]);
                }
                catch (System.Exception)
                {
                }
            }

        }
        for (int i = 1; i <= p.Length - Len; i++)
        {
            bb[Len + i - 1] = (byte)(p[Len + i - 1] ^ key[i - 1]);

        }
        return bb;
    }

    #region 音乐状态保存

    /// <summary>
    /// 保存音乐播放状态
    /// </summary>
    public static void SaveMusic(DMusic dMusic)
    {
        // Copies the track names, the system and per-track volumes, the fade flags and counters,
        // and the SE and voice percents.
        dMusic.BGM = OVal.system.BgmP;
        dMusic.SystemBGMV = OVal.system.BgmV;
        dMusic.BGS = OVal.system.BgsP;
        dMusic.SystemBGSV = OVal.system.BgsV;
        dMusic.BGMV = BgmV;
        dMusic.BGSV = BgsV;
        dMusic.BGMFade = BGMFade;
        dMusic.BGMFadeTime = BGMFadeTime;
        dMusic.BGMFadeTimeMax = BGMFadeTimeMax;
        dMusic.BGSFade = BGSFade;
        dMusic.BGSFadeTime = BGSFadeTime;
        dMusic.BGSFadeTimeMax = BGSFadeTimeMax;
        dMusic.SEV = SeV;
        dMusic.VoiceV = VoiceV;
    }

    /// <summary>
    /// 读取音乐播放状态
    /// </summary>
    public static void ReadMusic(DMusic dMusic)
    {
        // Restores the same fields that SaveMusic writes, then restarts both tracks.
        OVal.system.BgmP = dMusic.BGM;
        OVal.system.BgmV = dMusic.SystemBGMV;
        OVal.system.BgsP = dMusic.BGS;
        OVal.system.BgsV = dMusic.SystemBGSV;
        BgmV = dMusic.BGMV;
        BgsV = dMusic.BGSV;
        BGMFade = dMusic.BGMFade;
        BGMFadeTime = dMusic.BGMFadeTime;
        BGMFadeTimeMax = dMusic.BGMFadeTimeMax;
        BGSFade = dMusic.BGSFade;
        BGSFadeTime = dMusic.BGSFadeTime;
        BGSFadeTimeMax = dMusic.BGSFadeTimeMax;
        SeV = dMusic.SEV;
        VoiceV = dMusic.VoiceV;

        // StartBGM and StartBGS clear their fade flag only when they reload a track. A restored
        // fade therefore survives only when the saved name is empty or that track is already
        // playing; an empty name leaves whatever is playing untouched.
        StartBGM(dMusic.BGM, dMusic.BGMV);
        StartBGS(dMusic.BGS, dMusic.BGSV);
    }

    #endregion

    #region 旧的音频资源的加载

    /// <summary>
    /// 根据索引加载音频资源
    /// </summary>
    public static byte[] getAudioDataFromResource(string fileName)
    {
        // Looks up fileName in OVal.hashResources, whose entries are read as offset [0], length
        // [1] and archive number [2]. Only archive number 0 or less, the main file
        // OVal.fileResources, is read here. The shared stream is seeked and read, so its position
        // moves. Null is returned when the name is missing, the file or stream is unavailable, or
        // offset plus length would pass the end.
        byte[] bytes = null;
        int[] pos = new int[2];
        pos[0] = -1;
        pos[1] = -1;

        if (OVal.hashResources.Contains(fileName))
        {
            pos = (int[])OVal.hashResources[fileName];
            int filePos = pos[2];

            if (filePos <= 0)
            {
                if (System.IO.File.Exists(OVal.ResourcesPath))
                {
                    if (OVal.fileResources.CanRead)
                    {
                        OVal.fileResources.Seek(pos[0], System.IO.SeekOrigin.Begin);
                        int len = (int)OVal.fileResources.Length;

                        if ((pos[0] + pos[1]) <= len)
                        {
                            int length = pos[1];

                            bytes = new byte[length];

                            OVal.fileResources.Read(bytes, 0, pos[1]);
                        }
                    }
                }
            }
        }
        return bytes;
    }
    #endregion
}
