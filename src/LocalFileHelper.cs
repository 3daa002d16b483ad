/*
 * Persists text and two background images under Application.persistentDataPath. A text save
 * deletes the file and writes it anew, so each save replaces the previous content, and a load
 * reads it back line by line. Images are stored as raw texture bytes in the fixed files curBg_h
 * and curBg_v. They are rebuilt into sprites with set sizes of 1024x576 or 576x1024 in ETC2_RGB.
 */
using UnityEngine;
using System;
using System.IO;

public class LocalFileHelper
{
    /// <summary>
    /// Builds a jar:file URL that points inside the archive at Application.dataPath, under its
    /// assets folder.
    /// </summary>
    public static readonly string PathURL =  "jar:file://" + Application.dataPath + "!/assets/";

    /// <summary>
    /// 储存文本
    /// </summary>
    public static void SaveConfig(string fileName, string info)
    {
        // Deleting first matters because CreateFile appends when the file exists; without it each
        // save would add another line after the old content.
        DeleteFile(Application.persistentDataPath, fileName);
        CreateFile(Application.persistentDataPath, fileName, info);
    }

    /// <summary>
    /// 读取文本
    /// </summary>
    public static string LoadConfig(string fileName)
    {
        return LoadFile(Application.persistentDataPath, fileName);
    }

    /// <summary>
    /// 保存背景图片
    /// </summary>
    public static void SaveImage(Sprite spriteH, Sprite spriteV)
    {
        // The raw bytes carry no size or format header; LoadImage supplies both itself when it
        // rebuilds the texture.
        byte[] bytes = spriteH.texture.GetRawTextureData();
        byte[] bytesV = spriteV.texture.GetRawTextureData();
        DeleteFile(Application.persistentDataPath, "curBg_h");
        DeleteFile(Application.persistentDataPath, "curBg_v");
        string filePath = Application.persistentDataPath + @"//curBg_h";
        // The file was just deleted, so OpenOrCreate starts it empty and no tail from a longer old
        // file remains.
        FileStream fs = new FileStream(filePath, FileMode.OpenOrCreate);
        fs.Write(bytes, 0, bytes.Length);
        fs.Close();

        filePath = Application.persistentDataPath + @"//curBg_v";
        fs = new FileStream(filePath, FileMode.OpenOrCreate);
        fs.Write(bytesV, 0, bytesV.Length);
        fs.Close();
        Debug.Log("Save Image Success");
    }

    /// <summary>
    /// 加载背景图片
    /// </summary>
    public static Sprite LoadImage(bool isVertical)
    {
        //准备加载的目标路径
        string path = isVertical?"curBg_v":"curBg_h";
        string filePath = Application.persistentDataPath + @"//" + path;
        // If the file is absent, OpenOrCreate creates it empty and the buffer has zero length; any
        // exception this causes in LoadRawTextureData is logged and yields a null sprite.
        FileStream fs = new FileStream(filePath, FileMode.OpenOrCreate);

        //创建一个缓冲区
        byte[] bytes = new byte[fs.Length];
        //把数据读到数据缓冲区
        fs.Read(bytes, 0, bytes.Length);
        //创建一个Texture
        Texture2D texture=null;
        if (isVertical)
        {
            texture = new Texture2D(576, 1024,TextureFormat.ETC2_RGB,false);
        }
        else
        {
            texture = new Texture2D(1024, 576, TextureFormat.ETC2_RGB, false);
        }

        Sprite sprite;
        try
        { 
            texture.LoadRawTextureData(bytes);
            texture.Apply();

            // A pivot of Vector2.zero puts the sprite's origin at its bottom-left corner.
            sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);

            Debug.Log("Load Image Success: "+sprite);
        }
        catch(Exception e)
        {
            Debug.LogError("load image ERROR: " + e.Message);
            sprite = null;
        }
        finally
        {
            // The stream is closed on both the success and the failure path.
            fs.Close();
        }
        return sprite;
    }

    /// <summary>
    /// 创建文件
    /// </summary>
    public static void CreateFile(string path, string name, string info)
    {
        //文件流信息
        StreamWriter sw;
        // WriteLine adds a line ending after info, and LoadFile appends "\n" after each line, so
        // text saved as "a" loads back as "a\n".
        FileInfo file = new FileInfo(path + "//" + name);
        if (!file.Exists)
        {
            //如果此文件不存在则创建
            sw = file.CreateText();
        }
        else
        {
            //如果此文件存在则打开
            sw = file.AppendText();
        }
        //以行的形式写入信息
        sw.WriteLine(info);
        //关闭流
        sw.Close();
        //销毁流
        sw.Dispose();
    }

    /// <summary>
    /// 读取文件
    /// </summary>
    public static string LoadFile(string path, string name)
    {
        //使用流的形式读取
        StreamReader sr = null;
        try
        {
            // A failure to open, such as a missing file, is logged and returns null; an existing
            // empty file instead returns string.Empty, so callers can tell the two apart.
            sr = File.OpenText(path + "//" + name);
        }
        catch (Exception e)
        {
            //路径与名称未找到文件则直接返回空
            Debug.Log("read file ERROR: " + e.Message);
            return null;
        }
        string line;
        string text = string.Empty;
        // ReadLine strips each line ending, so "x\r\ny" loads back as "x\ny\n".
        while ((line = sr.ReadLine()) != null)
        {
            //一行一行的读取
            text+=line +"\n";
        }
        //关闭流
        sr.Close();
        //销毁流
        sr.Dispose();

        return text;
    }

    /// <summary>
    /// 删除文件
    /// </summary>
    public static void DeleteFile(string path, string name)
    {
        // File.Delete raises no error when the file is absent, so a first save with no earlier
        // file still works.
        File.Delete(path + "//" + name);
    }
}
