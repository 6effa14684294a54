using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Keeps the posters of the catalogue in a cache under persistentDataPath, so tiles show them
/// without fetching again.
/// </summary>
public class ImageLoader
{
    private static ImageLoader instance;

    public static ImageLoader getInstance()
    {
        if (instance == null)
        {
            instance = new ImageLoader();
        }
        return instance;
    }

    private static string getCacheDir()
    {
        return Path.Combine(Application.persistentDataPath, "ImageCache");
    }

    private static string getCachePath(string url)
    {
        byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(url));
        StringBuilder sb = new StringBuilder();
        foreach (byte b in hash)
        {
            sb.Append(b.ToString("x2"));
        }
        return Path.Combine(getCacheDir(), sb.ToString());
    }

    /// <summary>
    /// Downloads the posters of data[start] up to data[end - 1] not cached yet: vertical ones for
    /// a vertical page, else horizontal.
    /// </summary>
    public IEnumerator ImageLoad(List<MovieVo> data, string template, int start, int end)
    {
        Directory.CreateDirectory(getCacheDir());
        for (int i = start; i < end && i < data.Count; i++)
        {
            string url = template == SystemConfig.STPage ? data[i].verticalPic : data[i].horizontalPic;
            // Only web pictures are cached; local ones are read where they are.
            if (string.IsNullOrEmpty(url) || !url.StartsWith("http") || File.Exists(getCachePath(url)))
            {
                continue;
            }
            WWW www = new WWW(url);
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                File.WriteAllBytes(getCachePath(url), www.bytes);
            }
        }
    }

    /// <summary>
    /// The cached file as a URL WWW reads, else the picture's own URL.
    /// </summary>
    public string GetImageFilePath(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            return url;
        }
        string path = getCachePath(url);
        if (File.Exists(path))
        {
            return "file://" + path;
        }
        return url;
    }
}
