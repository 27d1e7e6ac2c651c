/*
 * Save and load screen. It builds a close button and one text slot per File.slots entry, labelled
 * with the slot number and file time, and fades them in. Saving writes the current system, story
 * position and music to <Language>_save<n>.xml; loading restores them and closes the screen.
 * Closing fades out and sets isExit; update waits for the fade, then disposes and goes to the
 * title or to SGame.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// 存档、读档界面
/// </summary>
public class SFile : SBase
{
    private DFile data;
    /// <summary>从标题打开（关闭时回到标题）</summary>
    private bool isFromTitle;
    private bool isSave;
    private UButton btnClose;
    private List<UButtonFont> slots;
    /// <summary>淡出图像后是否退出本场景</summary>
    private bool isExit;

    public UButton BtnClose
    {
        get { return btnClose; }
    }

    public SFile(bool isFromTitle, bool isSave) : base(new bool[] { isFromTitle, isSave })
    { }
    public override void build(object o)
    {
        isFromTitle = ((bool[])o)[0];
        isSave = ((bool[])o)[1];
        base.build(o);
    }
    public override void Init()
    {
        data = OVal.data.system.File;
        UCanvas.SetBackground(OBitmap.LoadBitmap("Game/Graphics/UI/" + data.backImage.strName));
        btnClose = new UButton(UCanvas.UIRoot, data.closeButton);
        List<GameObject> fadeList = new List<GameObject> { UCanvas.sceneBG.gameObject, btnClose.btn.gameObject };
        slots = new List<UButtonFont>();
        for (int i = 0; i < data.slots.Length; i++)
        {
            UButtonFont slot = new UButtonFont(UCanvas.UIRoot);
            // A slot uses only the normal image of the button that its iIndex selects.
            DButton b = OVal.data.system.Buttons[data.slots[i].iIndex];
            slot.SetBG(new Texture2D[] { OBitmap.LoadBitmap("Game/Graphics/Button/" + b.dfnBtnNormal.strName) });
            slot.SetLocation(data.slots[i].x, data.slots[i].y);
            // Slots are 1-based; n is copied so each listener keeps its own number.
            int n = i + 1;
            slot.btn.onClick.AddListener(delegate { SlotClick(n); });
            slots.Add(slot);
            ShowSlot(n);
            fadeList.Add(slot.btn.gameObject);
        }
        UCanvas.FadeInit(fadeList, 0, 255, 5);
    }

    private static string SavePath(int n)
    {
        // For example, slot 3 in part1 is part1_save3.xml.
        return Path.Combine(Application.persistentDataPath, OVal.Language + "_save" + n + ".xml");
    }

    /// <summary>
    /// 存档位显示是否有存档
    /// </summary>
    private void ShowSlot(int n)
    {
        string path = SavePath(n);
        // An empty slot reads "3  ----"; a used one shows the file's last write time as
        // year-month-day and 24-hour time.
        string text = n + (File.Exists(path) ? "  " + File.GetLastWriteTime(path).ToString("yyyy-MM-dd HH:mm:ss") : "  ----");
        slots[n - 1].SetText(text, OVal.data.system.FontUiColor);
    }

    private void SlotClick(int n)
    {
        OInput.SendValidClickToIOS();
        XmlSerializer xs = new XmlSerializer(typeof(DSave));
        if (isSave)
        {
            // The live GSystem is referenced, not copied, and is serialized right away.
            DSave save = new DSave { system = OVal.system, storyId = OVal.logic.storyId, pos = OVal.logic.pos, music = new DMusic() };
            OAudio.SaveMusic(save.music);
            using (FileStream fs = File.Create(SavePath(n)))
            {
                xs.Serialize(fs, save);
            }
            // Refreshes the label; the screen stays open after saving.
            ShowSlot(n);
        }
        else if (File.Exists(SavePath(n)))
        {
            DSave save;
            using (FileStream fs = File.OpenRead(SavePath(n)))
            {
                save = (DSave)xs.Deserialize(fs);
            }
            // other is not saved, so the current volumes are reattached to the loaded system.
            save.system.other = OVal.system.other;
            OVal.system = save.system;
            OAudio.ReadMusic(save.music);
            OVal.isEnd = false;
            // Clears any pending choice buttons before the interpreter jumps to the saved
            // position.
            OVal.canvas.TextChoice.Clear();
            OVal.logic.Restore(save.storyId, save.pos);
            // After a load the screen always goes to the game, even when opened from the title.
            isFromTitle = false;
            CloseBtnClick();
        }
    }

    public void CloseBtnClick()
    {
        // Only the background and close button fade; the slot buttons disappear at dispose.
        UCanvas.FadeInit(new List<GameObject> { UCanvas.sceneBG.gameObject, btnClose.btn.gameObject }, 255, 0, 5);
        isExit = true;
    }

    public override void update()
    {
        // Waits for the fade-out to finish before tearing down.
        if (isExit && !UCanvas.isFade)
        {
            dispose();
            if (isFromTitle)
                OVal.scene = new STitle(true);
            else
                OVal.scene = new SGame();
        }
    }

    public override void dispose()
    {
        btnClose.DestroyBtn();
        foreach (UButtonFont s in slots)
        {
            s.DestroyBtn();
        }
        UCanvas.UIInit();
    }
}
