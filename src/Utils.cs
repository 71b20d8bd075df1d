using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class Utils
{
    public enum LogType
    {
        DEBUG,
        WARNING,
        ERROR
    }

    /// <summary>
    /// With onlyInDebugBuild set, the message is written only in a debug build.
    /// </summary>
    public static void Log(string msg, LogType type = LogType.DEBUG, bool onlyInDebugBuild = true)
    {
        if (onlyInDebugBuild && !Debug.isDebugBuild)
        {
            return;
        }
        switch (type)
        {
            case LogType.ERROR:
                Debug.LogError(msg);
                break;
            case LogType.WARNING:
                Debug.LogWarning(msg);
                break;
            default:
                Debug.Log(msg);
                break;
        }
    }

    public static void LogError(string msg, bool onlyInDebugBuild = true)
    {
        Log(msg, LogType.ERROR, onlyInDebugBuild);
    }

    public static void LogWarning(string msg, bool onlyInDebugBuild = true)
    {
        Log(msg, LogType.WARNING, onlyInDebugBuild);
    }

    /// <summary>
    /// Calls SetActive only when the state changes.
    /// </summary>
    public static void Active(this GameObject go, bool value)
    {
        if (go.activeSelf != value)
        {
            go.SetActive(value);
        }
    }

    /// <summary>
    /// One-way: the SHA-256 hash of the UTF-8 text as lowercase hex.
    /// </summary>
    public static string EncryptString(string text)
    {
        byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(text));
        StringBuilder sb = new StringBuilder(hash.Length * 2);
        foreach (byte b in hash)
        {
            sb.Append(b.ToString("x2"));
        }
        return sb.ToString();
    }

    /// <summary>
    /// Bounds enclosing every Renderer at or below root; a zero-size box at root when there is none.
    /// </summary>
    public static Bounds CalculateBounds(Transform root)
    {
        Renderer[] renderers = root.GetComponentsInChildren<Renderer>();
        if (renderers.Length == 0)
        {
            return new Bounds(root.position, Vector3.zero);
        }
        Bounds bounds = renderers[0].bounds;
        for (int i = 1; i < renderers.Length; i++)
        {
            bounds.Encapsulate(renderers[i].bounds);
        }
        return bounds;
    }
}
