/*
 * Stores screenshots as PNG files in persistentDataPath. `TakeScreenshot` writes a capture to a
 * fixed temporary file and reloads it as `Screenshot`. `ChangeScreenshotName` copies that
 * temporary file to a per-save name, and load and delete work on "<fileName>.png".
 */
using System.IO;
using UnityEngine;

public static class Screenshoter
{
    private static Texture2D tex;
    private static string nameOfTheSS = "screenshot_temp.png";
    private static string ssPath = Application.persistentDataPath + "/" + nameOfTheSS;
    
    private static Texture2D screenshot;
    public static Texture2D Screenshot => screenshot;
    public static string SsPath => ssPath;
    public static string NameOfTheSS => nameOfTheSS;

    /// <summary>
    /// Returns null when the written file cannot be decoded again.
    /// </summary>
    public static Texture2D TakeScreenshot(Texture2D texture)
    {
        tex = texture;
        SaveAsFile();
        if (HasSaved())
            return Screenshot;
        return null;
    }

    public static bool ChangeScreenshotName(string newFileName)
    {
        string path = Application.persistentDataPath + "/" + newFileName + ".png"; 
        // Deletes any existing target first, because File.Copy without overwrite throws when the
        // target exists.
        if (File.Exists(path))
            File.Delete(path);
        
        if (File.Exists(ssPath))
        {
            File.Copy(ssPath, path);
            return true;
        }

        // False when no temporary screenshot exists, in which case nothing is copied.
        return false;
    }

    public static Texture2D LoadImageForSave(string fileName)
    {
        // The starting size is replaced by the image's own size when LoadImage succeeds.
        Texture2D screenshot = new Texture2D(Screen.width,Screen.height);
        string path = Application.persistentDataPath + "/" + fileName + ".png";

        if (File.Exists(path))
        {
            if (screenshot.LoadImage(File.ReadAllBytes(path)))
            {
                return screenshot;
            }
        }
        // Returns null for a missing file or data that cannot be decoded.
        return null;
    }

    public static bool DeleteImageFromSave(string fileName)
    {
        string path = Application.persistentDataPath + "/" + fileName + ".png";

        if (File.Exists(path))
        {
            File.Delete(path);
            return true;
        }
        return false;
    }

    private static void SaveAsFile()
    {
        var fileData = tex.EncodeToPNG();
        File.WriteAllBytes(ssPath, fileData);
    }

    private static bool HasSaved()
    {
        // The texture is recreated on each capture, and LoadImage resizes it to the PNG's
        // dimensions.
        screenshot = new Texture2D((int)(Screen.width * 0.85), (int)(Screen.height*0.85));

        return screenshot.LoadImage(File.ReadAllBytes(ssPath));
    }
}
