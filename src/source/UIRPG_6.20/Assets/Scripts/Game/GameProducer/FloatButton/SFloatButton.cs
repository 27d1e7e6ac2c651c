/*
 * Builds the floating overlay controls described by OVal.data.flaotButtonDatas and keeps them in
 * step with game state. Each data group becomes a ControlFather whose container holds one image
 * button, text button, number button or read-only slider per element. Every frame, update advances
 * the event interpreter started by the last accepted click and then refreshes any control whose
 * string, variable or picture changed. Each control's tag dictionary caches the last shown value
 * for that comparison. A click runs its group's event list, and an ineffective click on an image
 * button is offered to earlier image buttons. Init must run before update, SetDisplay or dispose,
 * because it creates controlFathers and btnsTex.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 浮动按钮界面
/// </summary>
public class SFloatButton : SBase {
    /// <summary>
    /// 更新状态
    /// </summary>
    public bool isVisible;
    /// <summary>
    /// 控件的数组
    /// </summary>
    public ControlFather[] controlFathers;

    /// <summary>
    /// Interpreter for the event list of the most recently accepted click. Each accepted click
    /// replaces it, and update advances it until IsFinish reports true.
    /// </summary>
    IMain buttonInter;

    /// <summary>
    /// 用于从非浮动按钮界面跳转回来的，记录储存当前所有文本按钮的列表
    /// </summary>
    List<UButtonFont> btnsTex;

    #region 浮动按钮系统
    /// <summary>
    /// 创建浮动按钮界面
    /// </summary>
    public SFloatButton()
    { }
    public override void build(object o)
    {
        base.build(o);
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init()
    {
        btnsTex = new List<UButtonFont>();

        isVisible = false;

        // One ControlFather per group, at the same index as its data entry, so a group index can
        // select both the controls and flaotButtonDatas[index].eventList.
        controlFathers = new ControlFather[OVal.data.flaotButtonDatas.Length];
        for (int i = 0; i < OVal.data.flaotButtonDatas.Length; i++)
        {
            loadControlsFather(OVal.data.flaotButtonDatas[i], i);
        }
    }
    /// <summary>
    /// 加载控件组
    /// </summary>
    /// <param name="c"></param>
    /// <param name="index"></param>
    private void loadControlsFather(DFloatButtonData c, int index)
    {
        controlFathers[index] = new ControlFather(c, index);
        for (int i = 0; i < c.elementList.Count; i++)
        {
            loadControls(controlFathers[index], c.elementList[i], index);
        }
        // Groups start hidden; SGame.Init later shows or hides them all according to isVisible.
        controlFathers[index].SetDisplay(false);
    }

    /// <summary>
    /// 加载控件
    /// </summary>
    /// <param name="c"></param>
    private void loadControls(ControlFather cFather, DFloatButtonElementData c, int index)
    {
        UButtonFont btn;

        // 0 is an image button, 1 a text button from the string table, 2 a button showing a
        // variable's number, and 3 a disabled slider. Any other type creates nothing.
        switch (c.type)
        {
            case 0:
                btn = new UButtonFont(cFather.father.empty);
                string texName;
                // With isUserString the picture name is read from the string table at indexOfStr,
                // so scripts can change it at run time; otherwise the fixed image name is used.
                if (c.isUserString)
                    texName = OVal.system.strGame.GetString(c.indexOfStr);
                else
                    texName = c.image;
                string picName = "Game/Graphics/Other/" + texName;
                if (!string.IsNullOrEmpty(texName))
                {
                    // Collapses doubled slashes and doubled backslashes into "/". For example,
                    // "ui//ok.png" becomes "Game/Graphics/Other/ui/ok.png". The path is built even
                    // when the name is empty, and it is stored in the tag either way.
                    picName = picName.Replace("//", "/");
                    picName = picName.Replace("\\\\", "/");
                    Texture2D tex = OBitmap.LoadBitmap(picName);
                    btn.SetBG(new Texture2D[] { tex });
                }
                btn.SetDisplay(true);
                int[] point = GetControlPoint(c);
                btn.SetLocation(point[0], point[1]);
                btn.tag = new Dictionary<string, object>();
                btn.tag.Add("tag", c);
                // The normalized path is cached so updateControl reloads the texture only when the
                // computed path differs.
                btn.tag.Add("text", picName);
                // The lambda captures this btn and the group index, so the click goes to this
                // group's event list.
                btn.btn.onClick.AddListener(delegate { cmdButton(btn, index); });
                cFather.btns.Add(btn);
                btnsTex.Add(btn);
                break;
            case 1:
                btn = new UButtonFont(cFather.father.empty);

                OColor color = c.fontColor;
                // The displayed text goes through CMessage.TextAnalysis, but the tag below keeps
                // the raw string, because updateControl compares raw strings.
                string str = CMessage.TextAnalysis(OVal.system.strGame.GetString(c.stringIndex));

                btn.SetText(str, color);
                btn.SetSizeFitText();
                btn.SetDisplay(true);
                point = GetControlPoint(c);
                btn.SetLocation(point[0], point[1]);
                btn.tag = new Dictionary<string, object>();
                btn.tag.Add("tag", c);
                btn.tag.Add("text", OVal.system.strGame.GetString(c.stringIndex));
                btn.btn.onClick.AddListener(delegate { cmdButton(btn, index); });
                cFather.btns.Add(btn);
                break;
            case 2:
                btn = new UButtonFont(cFather.father.empty);
                btn.SetText((OVal.system.vars.GetVar(c.varIndex)).ToString(), c.fontColor);
                btn.SetSizeFitText();
                btn.SetDisplay(true);
                point = GetControlPoint(c);
                btn.SetLocation(point[0], point[1]);
                btn.tag = new Dictionary<string, object>();
                btn.tag.Add("tag", c);
                // Stored as a boxed int; updateControl unboxes it with an (int) cast to compare
                // with the current variable.
                btn.tag.Add("text", OVal.system.vars.GetVar(c.varIndex));
                btn.btn.onClick.AddListener(delegate { cmdButton(btn, index); });
                cFather.btns.Add(btn);
                break;
            case 3:
                // Each image path has doubled and then single backslashes turned into "/". Index 0
                // is built from image and index 1 from image1.
                Texture2D[] sliderTex =
                    {
                        OBitmap.LoadBitmap("Game/Graphics/Other/" + c.image.Replace("\\\\", "/").Replace("\\", "/")),
                        OBitmap.LoadBitmap("Game/Graphics/Other/" + c.image1.Replace("\\\\", "/").Replace("\\", "/")),
                    };
                point = GetControlPoint(c);
                USlider slider = new USlider(cFather.father.empty);
                slider.SetLocation(point[0], point[1]);
                slider.SetSliderPic(sliderTex[0], sliderTex[1]);
                // The current value comes from variable varIndex, and the second argument reads
                // the variable numbered by stringIndex.
                slider.SetValue(OVal.system.vars.GetVar(c.varIndex), OVal.system.vars.GetVar(c.stringIndex), 0);
                // Disabled so the slider only displays the value and takes no input.
                slider.SetEnable(false);
                slider.tag = new Dictionary<string, object>();
                slider.tag.Add("tag", c);
                // Only the image1 path is cached under "text", and "text1" caches the variable
                // value; updateControl checks these two keys.
                slider.tag.Add("text", "Game/Graphics/Other/" + c.image1.Replace("\\\\", "/").Replace("\\", "/"));
                slider.tag.Add("text1", OVal.system.vars.GetVar(c.varIndex));
                cFather.sliders.Add(slider);
                break;
        }
    }
    /// <summary>
    /// 更新控件信息
    /// </summary>
    public void updateControl()
    {
        // Runs every frame through update. Each control is redrawn only when its freshly computed
        // value differs from the cached tag value, but every control's position is reapplied from
        // its element data each time.
        for (int i = 0; i < controlFathers.Length; i++)
        {
            for (int j = 0; j < controlFathers[i].btns.Count; j++)
            {
                DFloatButtonElementData tag = (controlFathers[i].btns[j].tag["tag"] as DFloatButtonElementData);
                if (tag.type == 0)
                {
                    string pic = "Game/Graphics/Other/" + (tag.isUserString ? OVal.system.strGame.GetString(tag.indexOfStr) : tag.image);
                    pic = pic.Replace("//", "/");
                    pic = pic.Replace("\\\\", "/");
                    string oldPic = (string)controlFathers[i].btns[j].tag["text"];
                    if (pic != oldPic)
                    {
                        controlFathers[i].btns[j].SetBG(new Texture2D[] { OBitmap.LoadBitmap(pic) });
                        controlFathers[i].btns[j].tag["text"] = pic;
                    }
                }
                else if (tag.type == 1)
                {
                    string str = OVal.system.strGame.GetString(tag.stringIndex);
                    string oldStr = (string)controlFathers[i].btns[j].tag["text"];
                    if (str != oldStr)
                    {
                        string replacedstr = CMessage.TextAnalysis(str);
                        controlFathers[i].btns[j].SetText(replacedstr, tag.fontColor);
                        controlFathers[i].btns[j].SetSizeFitText();
                        controlFathers[i].btns[j].tag["text"] = str;
                    }
                }
                else if (tag.type == 2)
                {
                    int num = OVal.system.vars.GetVar(tag.varIndex);
                    // Example: the cache holds 5 and the variable is now 7, so the text becomes
                    // "7", the button is resized to fit, and 7 is cached.
                    int oldnum = (int)controlFathers[i].btns[j].tag["text"];
                    if (num != oldnum)
                    {
                        controlFathers[i].btns[j].SetText(num.ToString(), tag.fontColor);
                        controlFathers[i].btns[j].SetSizeFitText();
                        controlFathers[i].btns[j].tag["text"] = num;
                    }
                }
                int[] point = GetControlPoint(tag);
                controlFathers[i].btns[j].SetLocation(point[0], point[1]);
            }
            for (int j = 0; j < controlFathers[i].sliders.Count; j++)
            {
                DFloatButtonElementData tag = (controlFathers[i].sliders[j].tag["tag"] as DFloatButtonElementData);
                int num = OVal.system.vars.GetVar(tag.varIndex);
                int oldnum = (int)controlFathers[i].sliders[j].tag["text1"];
                string picname = "Game/Graphics/Other/" + tag.image1.Replace("\\\\", "/").Replace("\\", "/");
                string oldname = (string)controlFathers[i].sliders[j].tag["text"];
                // The value is reset only when variable varIndex changes; a change in the
                // stringIndex variable alone does not trigger SetValue.
                if (num != oldnum)
                {
                    controlFathers[i].sliders[j].SetValue(num, OVal.system.vars.GetVar(tag.stringIndex), 0);
                    controlFathers[i].sliders[j].tag["text1"] = num;
                }
                // Only a change in the image1 path triggers a reload, and then both textures are
                // reloaded.
                if (picname != oldname)
                {
                    controlFathers[i].sliders[j].SetSliderPic(OBitmap.LoadBitmap("Game/Graphics/Other/" + tag.image.Replace("\\\\", "/").Replace("\\", "/")),
                        OBitmap.LoadBitmap(picname));
                    controlFathers[i].sliders[j].tag["text"] = picname;
                }
                int[] point = GetControlPoint(tag);
                controlFathers[i].sliders[j].SetLocation(point[0], point[1]);
            }
        }
    }
    /// <summary>
    /// 设置控件显示
    /// </summary>
    /// <param name="b"></param>
    public void SetDisplay(bool b)
    {
        for (int i = 0; i < controlFathers.Length; i++)
        {
            controlFathers[i].SetDisplay(b);
        }
    }
    /// <summary>
    /// 获取控件坐标
    /// </summary>
    /// <param name="c"></param>
    /// <returns></returns>
    public int[] GetControlPoint(DFloatButtonElementData c)
    {
        // Returns the element's own x and y as a new two-item array, [x, y].
        int[] point = new int[2];
        point[0] = c.x;
        point[1] = c.y;
        return point;
    }
    /// <summary>
    /// 释放临时创建的控件
    /// </summary>
    public override void dispose()
    {
        // Group disposal clears the lists and destroys each container. Image buttons are then
        // destroyed one by one through btnsTex, and btnsTex becomes null, so Init must run again
        // before this object is used.
        for (int i = 0; i < controlFathers.Length; i++)
        {
            controlFathers[i].Dispose();
        }
        foreach (UButtonFont b in btnsTex)
            b.DestroyBtn();
        btnsTex.Clear();
        btnsTex = null;
    }
    public override void update()
    {
        // The interpreter is advanced before controls are refreshed, so variables or strings
        // changed by the event show up in the same frame.
        if (buttonInter != null && !buttonInter.IsFinish())
        {
            buttonInter.Update();
        }
        updateControl();
    }
    /// <summary>
    /// i is the group index captured when the button was created.
    /// </summary>
    public void cmdButton(UButtonFont fBtn, int i)
    {
        if (fBtn.IsClickEffective())
        {
            OInput.SendValidClickToIOS();
            // A new interpreter is started on the group's event list and updated once right away,
            // so the event begins in the same frame as the click.
            buttonInter = new IMain();
            buttonInter.JumpStory(OVal.data.flaotButtonDatas[i].eventList);
            buttonInter.Update();
            return;
        }
        else
        {
            // Text and number buttons are not in btnsTex, so the index is -1 and the backward loop
            // does not run. Example: with btnsTex [A, B, C] and an ineffective click on C, B and
            // then A are checked for a click in range that counts.
            int btnIndex = btnsTex.FindIndex((j) => j == fBtn);
            for (int btn = btnIndex - 1; btn >= 0; btn--)
            {
                if (btnsTex[btn].isInRange() && btnsTex[btn].IsClickEffective())
                {
                    OInput.SendValidClickToIOS();
                    buttonInter = new IMain();
                    // The accepting button's group is found by searching every group's list for
                    // it; its event list is then run.
                    buttonInter.JumpStory(OVal.data.flaotButtonDatas[Array.FindIndex(controlFathers, f => f.btns.Contains(btnsTex[btn]))].eventList);
                    buttonInter.Update();
                    return;
                }
            }
            // Reached when no button accepted the click.
            OVal.canvas.SfbtUneffectClick();
        }
    }
    #endregion

    /// <summary>
    /// Owns one group's controls under a container named "FloatController" plus the group index.
    /// The container sits under the UI root at the group's x and y, so showing or hiding it affects
    /// every control in the group at once.
    /// </summary>
    public class ControlFather
    {
        public List<UButtonFont> btns;
        public List<USlider> sliders;
        public int x, y;

        public IMain buttonInter;

        public UEmpty father;
        public ControlFather(DFloatButtonData c, int index)
        {
            x = c.x;
            y = c.y;
            father = new UEmpty(UCanvas.UIRoot);
            father.SetName("FloatController" + index);
            father.SetLocation(x, y);
            btns = new List<UButtonFont>();
            sliders = new List<USlider>();
        }
        public void SetDisplay(bool b)
        {
            father.SetDisplay(b);
        }
        public void Dispose()
        {
            // Clears the lists without destroying the buttons; SFloatButton.dispose destroys the
            // image buttons through btnsTex before the container itself is destroyed.
            btns.Clear();
            btns = null;
            sliders.Clear();
            sliders = null;
            father.DestroyEmpty();
        }
    }
}
