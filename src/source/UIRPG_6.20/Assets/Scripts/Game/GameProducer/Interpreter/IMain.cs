/*
 * Runs a list of events in order, with pos as the index of the next one. Update keeps running
 * events until one reports it is not finished, so a single call may run many instant events. Text
 * (101) and choice (102) events start once, set isRun, and then return false while they wait.
 * Jumping swaps the list and resets pos and isRun. Restore jumps, then moves pos and marks the
 * next shown text so it is not recorded in the backlog. When the instance held in OVal.logic runs
 * out of events, the game ends and the title scene is set.
 */
using System.Collections.Generic;

/// <summary>
/// 剧情解释器：逐条执行事件
/// 101 文本  102 选项  103 变量  104 字符串  105 跳转  106 自定义界面  107 浮动按钮
/// </summary>
public class IMain
{
    /// <summary>当前剧情编号（事件列表时为 -1）</summary>
    public int storyId = -1;
    /// <summary>当前事件的位置</summary>
    public int pos;
    private List<DEvent> events;
    /// <summary>当前事件已开始，等待它结束</summary>
    private bool isRun;
    /// <summary>读档后重新显示的文本不再记入回顾</summary>
    private bool isRestore;

    public void JumpStory(int story)
    {
        JumpStory(OVal.data.FindStory(story).events);
        // This is set after the list overload, because that overload resets storyId to -1.
        storyId = story;
    }

    public void JumpStory(List<DEvent> eventList)
    {
        events = eventList;
        storyId = -1;
        pos = 0;
        isRun = false;
    }

    /// <summary>
    /// 读档：回到存档时的剧情位置
    /// </summary>
    public void Restore(int story, int position)
    {
        JumpStory(story);
        pos = position;
        isRestore = true;
    }

    public bool IsFinish()
    {
        // A null list counts as finished, so Update does nothing before the first jump or after
        // the game has ended.
        return events == null || pos >= events.Count;
    }

    public void Update()
    {
        while (!IsFinish())
        {
            DEvent e = events[pos];
            if (!RunEvent(e))
            {
                return;
            }
            pos++;
            // The custom UI event has already finished and pos has moved past it, but the loop
            // stops anyway. Later events wait for the next Update.
            if (e.code == 106)
            {
                return;
            }
        }
        // 主剧情执行完毕，游戏结束，回到标题
        if (this == OVal.logic && events != null)
        {
            events = null;
            OVal.isEnd = true;
            OVal.canvas.HideGameUI();
            OVal.scene = new STitle(true);
        }
    }

    /// <summary>
    /// 执行事件，结束时返回 true
    /// </summary>
    private bool RunEvent(DEvent e)
    {
        string[] argv = e.argv;
        switch (e.code)
        {
            case 101:
                if (!isRun)
                {
                    OVal.canvas.message.ShowText(argv[0], !isRestore);
                    isRestore = false;
                    isRun = true;
                    return false;
                }
                // This stays false while the message box waits; CMain.SfbtUneffectClick is one
                // place that clears isWait.
                if (OVal.canvas.message.isWait)
                {
                    return false;
                }
                isRun = false;
                return true;
            case 102:
                if (!isRun)
                {
                    OVal.canvas.TextChoice.Show(this, argv);
                    isRestore = false;
                    isRun = true;
                }
                // A choice always returns false, so this method itself never advances pos past a
                // choice.
                return false;
            case 103:
                int index = int.Parse(argv[0]);
                int value = int.Parse(argv[2]);
                int old = OVal.system.vars.GetVar(index);
                // For example, argv {"3","+","5"} with variable 3 at 2 stores 7. Any operator
                // other than "+" or "-" simply assigns 5.
                OVal.system.vars.SetVar(index, argv[1] == "+" ? old + value : argv[1] == "-" ? old - value : value);
                return true;
            case 104:
                OVal.system.strGame.SetString(int.Parse(argv[0]), argv[1]);
                return true;
            case 105:
                JumpStory(int.Parse(argv[0]));
                // Returning false stops the loop before pos++, which keeps pos at 0 for the new
                // list. Its first event then runs on the next Update.
                return false;
            case 106:
                OVal.canvas.HideGameUI();
                OVal.scene = new SCUI(int.Parse(argv[0]));
                return true;
            case 107:
                OVal.canvas.sFloatButton.isVisible = argv[0] == "1";
                OVal.canvas.sFloatButton.SetDisplay(OVal.canvas.sFloatButton.isVisible);
                return true;
        }
        return true;
    }
}
