/*
 * Checks the resource, sound, input and colour helpers after a normal StartGame. Bitmaps are
 * loaded from the pack, the update pack and built-in resources. The four camera audio sources go
 * through play, volume, save, fade and restore. The per-frame touch state is stepped frame by
 * frame, and OColor parsing and conversion are checked.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// 资源包、声音、输入与颜色
/// </summary>
public class ResourceTests
{
    [Fact]
    public void LoadBitmapReadsPackUpdatePackAndResources()
    {
        Play.StartGame();
        Texture2D t = OBitmap.LoadBitmap("Game/Graphics/Button/Start.png");
        Assert.Equal((200, 50), (t.width, t.height));
        // Backslash separators load the same as forward slashes.
        t = OBitmap.LoadBitmap("Game\\Graphics\\UI\\update.png");
        Assert.Equal((30, 20), (t.width, t.height));
        t = OBitmap.LoadBitmap("Game/Graphics/Other/float.png");
        Assert.Equal(("float", 100), (t.name, t.width));
        // A name without an extension yields a 1-pixel fallback texture named by
        // OVal.faultTolerantTexture.
        t = OBitmap.LoadBitmap("Game/Graphics/UI/title");
        Assert.Equal((OVal.faultTolerantTexture, 1), (t.name, t.width));
        // A missing file gives a zero-width texture instead of throwing.
        Assert.Equal(0, OBitmap.LoadBitmap("Game/Graphics/UI/none.png").width);
        t = OBitmap.LoadBitmap("Game/Graphics/Half/Face1.png");
        Assert.Equal(0f, t.GetPixel(0, 0).a);
        Assert.Equal(1f, t.GetPixel(10, 10).a);
        // A lower-case path still matches. The hashResources entry is keyed by the part after
        // "Game/Graphics" and holds the byte length at index 1. 0x89 is the first byte of the PNG
        // signature.
        byte[] bytes = OBitmap.LoadBitmapByte("Game/Graphics/button/start.png");
        Assert.Equal(((int[])OVal.hashResources["/button/start.png"])[1], bytes.Length);
        Assert.Equal(0x89, bytes[0]);
        Assert.Equal(960, OBitmap.LoadBitmapFromResource("GameStart3.jpg").width);
    }

    [Fact]
    public void AudioPlaysStopsFadesAndKeepsItsState()
    {
        Play.StartGame();
        AudioSource[] s = Camera.main.gameObject.GetComponentsInChildren<AudioSource>();
        // The AudioSource children are taken in the order BGM, SE, voice, BGS.
        AudioSource bgm = s[0], se = s[1], voice = s[2], bgs = s[3];
        // Volumes are given on a 0 to 100 scale and stored divided by 100, so 80 becomes 0.8.
        OAudio.StartBGM("BGM/title.mp3", 80);
        Assert.Equal(("title", true, 0.8f), (bgm.clip.name, bgm.isPlaying, bgm.volume));
        OAudio.StartBGS("rain", 60);
        OAudio.PlayerSE("SE/click.wav", 100);
        OAudio.PlayerVoice("Voice/VOICE1.wav", 100);
        Assert.Equal(("rain", 0.6f, true), (bgs.clip.name, bgs.volume, bgs.loop));
        Assert.True(se.isPlaying && voice.isPlaying && bgs.isPlaying);
        // An empty SE name leaves the previous clip in place.
        OAudio.PlayerSE("", 100);
        Assert.Equal("click", se.clip.name);
        OAudio.StopSE();
        OAudio.StopVoice();
        Assert.False(se.isPlaying || voice.isPlaying);

        OAudio.SetSeVolumeGame(40);
        OAudio.SetVoiceVolumeGame(30);
        OAudio.SetBgsVolumeGame(20);
        Assert.Equal((0.4f, 0.3f, 0.2f, 20), (se.volume, voice.volume, bgs.volume, OAudio.BgsV));
        // 50 with 80 gives 40, which matches 50 × 80 / 100.
        Assert.Equal(40, OAudio.GetCurrentVoice(50, 80));

        DMusic music = new DMusic();
        OAudio.SaveMusic(music);
        // BgmFade(1) takes 60 Update calls. After 59 the volume is under 0.05 but still playing,
        // and the 60th call stops it.
        OAudio.BgmFade(1);
        for (int i = 0; i < 59; i++)
            OAudio.Update();
        Assert.True(bgm.isPlaying && bgm.volume < 0.05f);
        OAudio.Update();
        Assert.False(bgm.isPlaying);
        OAudio.StopBGS();
        Assert.False(bgs.isPlaying);
        // Restores from the DMusic saved before the fade and the BGS stop, so both play again with
        // BGM volume back at 80.
        OAudio.ReadMusic(music);
        Assert.True(bgm.isPlaying && bgs.isPlaying);
        Assert.Equal(80, OAudio.BgmV);

        byte[] data = { 1, 2, 3, 4, 5 }, key = { 1, 2 };
        // Key bytes repeat in order: 1^1=0, 2^2=0, 3^1=2, 4^2=6, 5^1=4. Applying XOR a second time
        // returns the input.
        byte[] xor = OAudio.XOR(data, new byte[5], key, 2);
        Assert.Equal(new byte[] { 0, 0, 2, 6, 4 }, xor);
        Assert.Equal(data, OAudio.XOR(xor, new byte[5], key, 2));
        Assert.Equal(((int[])OVal.hashResources["/ui/msgbox.png"])[1], OAudio.getAudioDataFromResource("/ui/msgbox.png").Length);
    }

    [Fact]
    public void InputGivesDownLongUpAndOneClick()
    {
        Play.StartGame();
        bool isSkipFrame = true;
        // Mouse y 440 is reported as TouchY 100, so the y axis is flipped.
        Input.mousePosition = new Vector3(100, 440, 0);
        Input.mouseDown = Input.mouseHeld = true;
        OInput.InputProcess(ref isSkipFrame);
        Assert.True(OInput.OnTouchDown && !isSkipFrame);
        Assert.Equal((100f, 100f), (OInput.TouchX, OInput.TouchY));
        Input.mouseDown = false;
        // The down frame plus 47 held frames give no long press. The next frame, the 49th, turns
        // it on.
        for (int i = 1; i < 48; i++)
            OInput.InputProcess(ref isSkipFrame);
        Assert.False(OInput.OnTouchLong);
        OInput.InputProcess(ref isSkipFrame);
        Assert.True(OInput.OnTouchLong);
        Input.mouseHeld = false;
        Input.mouseUp = true;
        OInput.InputProcess(ref isSkipFrame);
        Input.mouseUp = false;
        Assert.True(OInput.OnTouchUp && !OInput.OnTouchDown && !OInput.OnTouchLong);
        // OnTouchClick is true once per release and false on the next query.
        Assert.True(OInput.OnTouchClick());
        Assert.False(OInput.OnTouchClick());
    }

    [Fact]
    public void ColorParsesAndConverts()
    {
        // With three parts the alpha defaults to 255. Text that cannot be parsed gives opaque
        // black.
        Assert.Equal(255, new OColor("1,2,3").A);
        OColor c = new OColor("1,2,3,4");
        Assert.Equal((1, 2, 3, 4), (c.R, c.G, c.B, c.A));
        OColor bad = new OColor("red");
        Assert.Equal((0, 0, 0, 255), (bad.R, bad.G, bad.B, bad.A));
        // GetColor packs A, R, G, B as 0x04010203, while GetHtmlColor writes RRGGBBAA.
        Assert.Equal(0x04010203, c.GetColor());
        Assert.Equal("01020304", c.GetHtmlColor());
        Assert.Equal(4 / 255f, c.GetUnityColor().a);
    }
}
