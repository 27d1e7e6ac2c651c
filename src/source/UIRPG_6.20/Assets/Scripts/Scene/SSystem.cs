/*
 * Settings screen with BGM and BGS volume sliders. They start from OVal.system, and each touch
 * writes the value back and applies it to audio. Closing saves the volumes to other.xml, fades out
 * and sets isExit; update then disposes and returns to the title or SGame. GetSsystemButtons
 * exposes only the close button for input handling.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 设置界面：背景音乐与背景音效的音量
/// </summary>
public class SSystem : SBase
{
    private DSetting data;
    /// <summary>从标题打开（关闭时回到标题）</summary>
    private bool isFromTitle;
    private UButton btnClose;
    private USlider sliderBgm;
    private USlider sliderBgs;
    /// <summary>淡出图像后是否退出本场景</summary>
    private bool isExit;

    public SSystem(bool isFromTitle) : base(isFromTitle)
    { }
    public override void build(object o)
    {
        isFromTitle = (bool)o;
        base.build(o);
    }
    public override void Init()
    {
        data = OVal.data.system.Setting;
        UCanvas.SetBackground(OBitmap.LoadBitmap("Game/Graphics/UI/" + data.backImage.strName));
        btnClose = new UButton(UCanvas.UIRoot, data.closeButton);
        // Reads through GSystem's forwarding properties, so the values come from GOther.
        sliderBgm = CreateSlider(data.bgmSlider, OVal.system.BgmV);
        sliderBgs = CreateSlider(data.bgsSlider, OVal.system.BgsV);
        UCanvas.FadeInit(new List<GameObject> { UCanvas.sceneBG.gameObject, btnClose.btn.gameObject }, 0, 255, 5);
    }

    private USlider CreateSlider(DSlider d, int value)
    {
        USlider slider = new USlider(UCanvas.UIRoot);
        slider.SetLocation(d.x, d.y);
        slider.SetSliderPic(OBitmap.LoadBitmap("Game/Graphics/UI/" + d.back.strName), OBitmap.LoadBitmap("Game/Graphics/UI/" + d.bar.strName));
        slider.SetValue(value, 100, 0);
        slider.SetEnable(true);
        return slider;
    }

    /// <summary>
    /// 界面上的按钮（只有关闭按钮）
    /// </summary>
    public List<UButton> GetSsystemButtons()
    {
        return new List<UButton> { btnClose };
    }

    public void ButtonClick(string cmd)
    {
        if (cmd == "cmdClose")
        {
            // Saved before the fade starts, so the new volumes persist however the exit goes.
            OVal.system.other.SaveData();
            UCanvas.FadeInit(new List<GameObject> { UCanvas.sceneBG.gameObject, btnClose.btn.gameObject }, 255, 0, 5);
            isExit = true;
        }
    }

    public override void update()
    {
        if (isExit && !UCanvas.isFade)
        {
            dispose();
            if (isFromTitle)
                OVal.scene = new STitle(true);
            else
                OVal.scene = new SGame();
            // Returns so the sliders are not touched after dispose.
            return;
        }
        if (sliderBgm.UpdateTouch())
        {
            OVal.system.BgmV = sliderBgm.value;
            // BGM is combined with OAudio.BgmV through GetCurrentVoice, while BGS volume is
            // applied as the raw slider value.
            OAudio.SetBgmVolumeGame(OAudio.GetCurrentVoice(OVal.system.BgmV, OAudio.BgmV));
        }
        if (sliderBgs.UpdateTouch())
        {
            OVal.system.BgsV = sliderBgs.value;
            OAudio.SetBgsVolumeGame(OVal.system.BgsV);
        }
    }

    public override void dispose()
    {
        btnClose.DestroyBtn();
        // Both sliders and the button are destroyed before UCanvas.UIInit resets the UI.
        sliderBgm.DestroySlider();
        sliderBgs.DestroySlider();
        UCanvas.UIInit();
    }
}
