/*
 * Removes a dark fringe from textures: every pixel that is not fully opaque and whose r+g+b is
 * below 0.3 becomes fully transparent black. The pixels are then written back and uploaded with
 * Apply.
 */
using UnityEngine;

namespace Assets.A
{
    public class ImageHelper
    {
        /// <summary>
        /// 去掉半透明边缘的黑边：偏黑的半透明像素改为全透明
        /// </summary>
        public static void EraseBlackEdge(Texture2D tex)
        {
            Color[] pixels = tex.GetPixels();
            for (int i = 0; i < pixels.Length; i++)
            {
                Color c = pixels[i];
                if (c.a < 1 && c.r + c.g + c.b < 0.3f)
                {
                    pixels[i] = new Color(0, 0, 0, 0);
                }
            }
            tex.SetPixels(pixels);
            tex.Apply();
        }
    }
}
