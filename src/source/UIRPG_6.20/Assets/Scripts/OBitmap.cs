/*
 * Loads images as Unity Texture2D objects, either from a packed resource archive or through
 * Resources.Load. Paths under game/graphics/ are looked up in OVal.hashResources, whose entries
 * give a byte offset, a length and an archive number. Archive number 0 or less reads from the
 * already open OVal.fileResources stream; a higher number opens a separate update file beside
 * OVal.ResourcesPath. Other paths go to Resources.Load with the image extension removed.
 * LoadBitmapByte returns the raw archive bytes instead of a texture.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using UnityEngine;
using Assets.A;
using System.IO;

public class OBitmap
{
    private static string endIndex = "0";

    /// <summary>
    /// Shared 5 MB read buffer, reused for archive entries up to this size; larger entries get
    /// their own array. Because it is shared, its contents last only until the next load.
    /// </summary>
    private const int BUFLEN = 1024 * 1024 * 5;

    private static byte[] s_buffer = new byte[BUFLEN];

    /** 計算圖片的缩放值 */
    public static int computeSampleSize(int minSideLength, int maxNumOfPixels)
    {
        int initialSize = 0;
        int roundedSize;
        if (initialSize <= 8)
        {
            roundedSize = 1;
            while (roundedSize < initialSize)
            {
                roundedSize <<= 1;
            }
        }
        else
        {
            roundedSize = (initialSize + 7) / 8 * 8;
        }
        return roundedSize;
    }

    /** 計算圖片的缩放值 */
    private static int computeInitialSampleSize(int minSideLength, int maxNumOfPixels)
    {
        int lowerBound = 0;
        int upperBound = 0;

        if (upperBound < lowerBound)
        {
            // return the larger one when there is no overlapping zone.
            return lowerBound;
        }

        if ((maxNumOfPixels == -1) && (minSideLength == -1))
        {
            return 1;
        }
        else if (minSideLength == -1)
        {
            return lowerBound;
        }
        else
        {
            return upperBound;
        }
    }

    public static System.Drawing.Bitmap LoadBitmapAssets(Resources res, String filename)
    {
        return null;
    }

    public static System.Drawing.Bitmap LoadBitmap(byte[] data)
    {
        return null;
    }

    public static System.Drawing.Bitmap LoadBitmap(Resources res, int resId)
    {
        return null;
    }

    public static Texture2D LoadBitmapFromResource(string fileName)
    {
        // Resources.Load wants paths without extensions, so .png and .jpg are removed and the name
        // is lowercased: "UI/Title.png" loads "ui/title".
        if (fileName.Contains(".png"))
        {
            fileName = fileName.Replace(".png", string.Empty);
        }
        if (fileName.Contains(".jpg"))
        {
            fileName = fileName.Replace(".jpg", string.Empty);
        }
        fileName = fileName.ToLower();

        Texture2D t = Resources.Load(fileName) as Texture2D;
        if (t != null)
        {
            // Clamp keeps the edge pixels from wrapping when the texture is sampled at its
            // borders.
            t.wrapMode = TextureWrapMode.Clamp;
            t.filterMode = FilterMode.Bilinear;
        }

        return t;
    }

    public static Texture2D LoadBitmap(string fileName)
    {
        Texture2D tex = null;
        // Backslashes become slashes, double slashes collapse, and everything is lowercased, so
        // Game\Graphics\Face\half_a.png becomes "game/graphics/face/half_a.png".
        fileName = fileName.Replace("\\", "/");
        fileName = fileName.Replace("//", "/");
        fileName = fileName.ToLower();

        // The extension picks the pixel format: ARGB32 for PNG keeps alpha, RGB24 is used for JPG.
        // Any other name returns a 1×1 texture named OVal.faultTolerantTexture at once, so a bad
        // name never yields null.
        if (fileName.Contains(".png"))
        {
            tex = new Texture2D(0, 0, TextureFormat.ARGB32, false);
        }
        else if (fileName.Contains(".jpg"))
        {
            tex = new Texture2D(0, 0, TextureFormat.RGB24, false);
        }
        else
        {
            OVal.print(">>> OBitmap：loadbitmap>>>filename has problem>>>" + fileName);
            tex = new Texture2D(1, 1, TextureFormat.RGB24, false);
            tex.name = OVal.faultTolerantTexture;
            return tex;
        }

        bool isCodeInBig = false;
        // Paths containing "other" go to Resources.Load unless OVal.bOtherFilesLoadByBit is set,
        // in which case they are read from the archive too.
        if (!OVal.bOtherFilesLoadByBit)
        {
            isCodeInBig = fileName.Contains("game/graphics/") && !fileName.Contains("other");
        }
        else
        {
            isCodeInBig = fileName.Contains("game/graphics/");
        }

        if (isCodeInBig)
        {
            // Removes the 13-character "game/graphics" so the key keeps its leading slash: the
            // example path above becomes "/face/half_a.png".
            fileName = fileName.Remove(fileName.IndexOf("game/graphics"), 13);
            int[] pos = new int[2];
            pos[0] = -1;
            pos[1] = -1;

            if (OVal.hashResources.Contains(fileName))
            {
                pos = (int[])OVal.hashResources[fileName];
                int filePos = pos[2];

                // Archive number 0 or less means the main resource file, read through the shared
                // OVal.fileResources stream, whose position this moves.
                if (filePos <= 0)
                {
                    if (System.IO.File.Exists(OVal.ResourcesPath))
                    {
                        if (OVal.fileResources.CanRead)
                        {
                            OVal.fileResources.Seek(pos[0], System.IO.SeekOrigin.Begin);
                            int len = (int)OVal.fileResources.Length;

                            // Offset plus length must stay within the file; otherwise a message is
                            // printed and the empty texture is returned.
                            if ((pos[0] + pos[1]) <= len)
                            {
                                int length = pos[1];
                                byte[] bytes = null;

                                if (length > BUFLEN)
                                {
                                    bytes = new byte[length];
                                }
                                else
                                {
                                    bytes = s_buffer;
                                }

                                OVal.fileResources.Read(bytes, 0, pos[1]);

                                // LoadImage resizes the texture to fit the decoded image; images
                                // both wider and taller than 1500 pixels are compressed to save
                                // memory.
                                tex.LoadImage(bytes);
                                if (tex.width > 1500 && tex.height > 1500)
                                {
                                    tex.Compress(false);
                                    tex.Apply();
                                }
                            }
                            else
                            {
                                OVal.print(">>> OBitmap：Out of File Range!" + fileName);
                            }
                        }
                        else
                        {
                            OVal.print(">>> OBitmap：File Cannot be Read!" + fileName);
                        }
                    }
                }
                else
                {
                    // A positive archive number selects an update file in the same folder as
                    // OVal.ResourcesPath, its name built from "UpdateResources+", the number and
                    // ".oge". It is opened read-only for this one read and closed by the using
                    // block.
                    string filePath = Path.GetDirectoryName(OVal.ResourcesPath);
                    string resPath = filePath + "/UpdateResources+" + filePos  + ".oge";

                    if (System.IO.File.Exists(resPath))
                    {
                        using (FileStream fs = new FileStream(resPath, FileMode.Open, FileAccess.Read, FileShare.Read))
                        {
                            fs.Seek(pos[0], SeekOrigin.Begin);
                            int resLength = (int)fs.Length;

                            if (pos[0] + pos[1] <= resLength)
                            {
                                byte[] buff = new byte[pos[1]];
                                fs.Read(buff, 0, pos[1]);

                                tex.LoadImage(buff);
                                if (tex.width > 1500 && tex.height > 1500)
                                {
                                    tex.Compress(false);
                                    tex.Apply();
                                }
                            }
                            else
                            {
                                OVal.print(">>> OBitmap：Out of File Range!" + fileName);
                            }
                        }
                    }

                }
            }
            else
            {
                // A name missing from the index still returns the empty 0×0 texture made above,
                // not null.
                OVal.print(">>> OBitmap：No Such File in Resources.org! <" + fileName + ">");
            }
        }
        else
        {
            if (fileName.Contains(".png"))
            {
                fileName = fileName.Replace(".png", string.Empty);
            }
            if (fileName.Contains(".jpg"))
            {
                fileName = fileName.Replace(".jpg", string.Empty);
            }

            // Here the texture comes from Resources.Load and is null when the asset does not
            // exist.
            tex = Resources.Load<Texture2D>(fileName);
        }

        if (tex != null)
        {
            // Black edges are erased only on archive textures whose key contains both "half" and
            // "face".
            if (isCodeInBig && fileName.IndexOf("half") > -1
                && fileName.IndexOf("face") > -1)
            {
                ImageHelper.EraseBlackEdge(tex);
            }
            tex.wrapMode = TextureWrapMode.Clamp;
            tex.filterMode = FilterMode.Bilinear;
        }

        return tex;
    }

    /// <summary>
    /// 按文件名加载资源文件
    /// 针对效果器
    /// </summary>
    public static byte[] LoadBitmapByte(string fileName)
    {
        byte[] bytes = null;

        // Unlike LoadBitmap, this match is case-sensitive and ignores the archive number: every
        // indexed entry is read from the main stream into a new array. Null is returned when the
        // name is missing, unreadable or out of range.
        if (fileName.Contains("Game/Graphics/"))
        {
            fileName = fileName.Remove(fileName.IndexOf("Game/Graphics"), 13);
            int[] pos = new int[2];
            pos[0] = -1;
            pos[1] = -1;

            if (OVal.hashResources.Contains(fileName))
            {
                pos = (int[])OVal.hashResources[fileName];

                if (OVal.fileResources.CanRead)
                {
                    OVal.fileResources.Seek(pos[0], System.IO.SeekOrigin.Begin);
                    int len = (int)OVal.fileResources.Length;

                    if ((pos[0] + pos[1]) <= len)
                    {
                        bytes = new byte[pos[1]];
                        OVal.fileResources.Read(bytes, 0, pos[1]);

                        return bytes;
                    }
                    else
                    {
                        OVal.print(">>> OBitmap：Out of File Range!");
                    }
                }
                else
                {
                    OVal.print(">>> OBitmap：File Cannot be Read!");
                }
                FileStream fs = new FileStream(OVal.ResourcesPath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
            }
        }
        else
        {
            if (fileName.Contains(".png"))
            {
                fileName = fileName.Replace(".png", string.Empty);
            }
            if (fileName.Contains(".jpg"))
            {
                fileName = fileName.Replace(".jpg", string.Empty);
            }
        }

        return bytes;
    }

    public static void FindBitmapPos(string strFileName)
    {
    }

    public static System.Drawing.Bitmap LoadBitmapAllPath(string fileName)
    {
        return null;
    }

    public static System.Drawing.Bitmap Zoom(System.Drawing.Bitmap bitmap)
    {
        if (bitmap == null)
        {
            return null;
        }

        return null;
    }

    public static System.Drawing.Bitmap Zoom(System.Drawing.Bitmap bitmap, float w, float h)
    {
        return bitmap;
    }

    public static void saveBmp(String path, Texture2D bmp)
    {
    }
}
