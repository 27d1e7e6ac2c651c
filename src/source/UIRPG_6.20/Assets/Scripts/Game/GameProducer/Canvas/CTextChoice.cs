/*
 * Lays out one text button per text/story pair in argv, centred horizontally and stacked 60 units
 * apart from y 150. Clicking any button clears them all and makes inter jump to the paired story.
 */
using System.Collections.Generic;

/// <summary>
/// 选项：文字按钮，点击跳转到对应剧情
/// </summary>
public class CTextChoice
{
    public List<UButtonFont> listUBtn = new List<UButtonFont>();

    /// <summary>
    /// argv：文本1, 剧情1, 文本2, 剧情2 ...
    /// </summary>
    public void Show(IMain inter, string[] argv)
    {
        Clear();
        // Stepping in twos with i + 1 < Length drops a trailing text that has no story.
        for (int i = 0; i + 1 < argv.Length; i += 2)
        {
            UButtonFont btn = new UButtonFont(UCanvas.UIRoot);
            string str = CMessage.TextAnalysis(argv[i]);
            btn.SetText(str, OVal.data.system.FontUiColor);
            btn.SetSizeFitText();
            // Centres using the analysed text's width. Pair k sits at 150 + 60k, so i = 4 (the
            // third pair) lands at y 270.
            btn.SetLocation((int)(OVal.GameWidth - UFont.GetTextWidth(str)) / 2, 150 + i / 2 * 60);
            // Parsed once into a local, so each listener captures its own story id.
            int story = int.Parse(argv[i + 1]);
            btn.btn.onClick.AddListener(delegate
            {
                OInput.SendValidClickToIOS();
                Clear();
                inter.JumpStory(story);
            });
            listUBtn.Add(btn);
        }
    }

    public void Clear()
    {
        foreach (UButtonFont b in listUBtn)
        {
            b.DestroyBtn();
        }
        listUBtn.Clear();
    }
}
