/*
 * Wraps one clickable image under a parent. The first constructor creates the object with a
 * RawImage and a Button, and the data constructor also places it and loads its normal and hover
 * textures from the system button table. SetBtnBG displays only the first texture and sizes the
 * object to it. It keeps the array so DestroyBtn can count those textures as unused.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 图片按钮
/// </summary>
public class UButton
{
    public Button btn;
    protected RawImage image;
    private Texture2D[] bgs;

    public UButton(GameObject parent)
    {
        GameObject go = UCanvas.CreateObject(GetType().Name, parent);
        image = go.AddComponent<RawImage>();
        btn = go.AddComponent<Button>();
    }

    /// <summary>
    /// 按数据创建：Buttons 中的图像与位置
    /// </summary>
    public UButton(GameObject parent, DImageButton data) : this(parent)
    {
        DButton b = OVal.data.system.Buttons[data.iIndex];
        SetBtnLocation(data.x, data.y);
        SetBtnBG(new Texture2D[] {
            OBitmap.LoadBitmap("Game/Graphics/Button/" + b.dfnBtnNormal.strName),
            OBitmap.LoadBitmap("Game/Graphics/Button/" + b.dfnBtnHover.strName)
        });
    }

    public void SetBtnLocation(int x, int y)
    {
        UCanvas.SetLocation(btn.gameObject, x, y);
    }

    /// <summary>
    /// 设置普通与按下的图像，大小取图像的大小
    /// </summary>
    public void SetBtnBG(Texture2D[] textures)
    {
        bgs = textures;
        image.texture = textures[0];
        if (textures[0] != null)
        {
            UCanvas.SetSize(btn.gameObject, textures[0].width, textures[0].height);
        }
    }

    public void SetDisplay(bool b)
    {
        btn.gameObject.SetActive(b);
    }

    public void DestroyBtn()
    {
        if (bgs != null)
        {
            // Every entry of the array is counted, including a null one.
            OVal.unusedTexNum += bgs.Length;
        }
        Object.Destroy(btn.gameObject);
    }

    public bool isInRange()
    {
        return UCanvas.IsTouchIn(btn.gameObject);
    }
}
