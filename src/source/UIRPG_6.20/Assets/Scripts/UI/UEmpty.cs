/*
 * Creates one empty UI object under a parent to group controls, so they can be moved, shown,
 * hidden or destroyed together.
 */
using UnityEngine;

/// <summary>
/// 空对象，用作控件组的父对象
/// </summary>
public class UEmpty
{
    public GameObject empty;

    public UEmpty(GameObject parent)
    {
        empty = UCanvas.CreateObject("UEmpty", parent);
    }

    public void SetName(string name)
    {
        empty.name = name;
    }

    public void SetLocation(int x, int y)
    {
        UCanvas.SetLocation(empty, x, y);
    }

    public void SetDisplay(bool b)
    {
        empty.SetActive(b);
    }

    public void DestroyEmpty()
    {
        Object.Destroy(empty);
    }
}
