/*
 * Static helpers that write, read and delete UTF-8 text files in the app's persistent data folder,
 * logging any exception instead of throwing it.
 */
using UnityEngine;
using System.IO;
using System;
using System.Text;

public class FileManager
{
    // 写文件
    public static bool WriteFile(string FileName, string Text)
    {
        try
        {
            // File.Create empties an existing file, so each write replaces the whole content.
            using (FileStream fs = File.Create(Application.persistentDataPath + "//" + FileName))
            {
                using (StreamWriter sw = new StreamWriter(fs, Encoding.UTF8))
                {
                    sw.Write(Text);
                    sw.Flush();
                }
            }
        }
        catch (Exception err)
        {
            Debug.LogError(err + "");
            // False tells the caller the write failed, since the exception itself is only logged.
            return false;
        }
        return true;
    }

    // 读文件
    public static string ReadFile(string FileName)
    {
        string path = Application.persistentDataPath + "//" + FileName;
        // A missing file returns an empty string, the same value as a read error or an empty file,
        // so callers cannot tell these cases apart.
        if (!File.Exists(path))
        {
            return string.Empty;
        }
        string str = string.Empty;
        try
        {
            using (FileStream fs = File.Open(path, FileMode.OpenOrCreate, FileAccess.Read))
            {
                using (StreamReader sr = new StreamReader(fs, Encoding.UTF8))
                {
                    str = sr.ReadToEnd();
                }
            }
        }
        catch (Exception err)
        {
            Debug.LogError(err + "");
            return string.Empty;
        }
        return str;
    }

    // 删除文件
    public static void DeleteFile(string FileName)
    {
        string path = Application.persistentDataPath + "/" + FileName;
        if (!File.Exists(path))
        {
            // Deleting a file that does not exist does nothing and logs nothing.
            return;
        }
        try
        {
            File.Delete(path);
        }
        catch (Exception err)
        {
            Debug.LogError(err + "");
        }
    }
}
