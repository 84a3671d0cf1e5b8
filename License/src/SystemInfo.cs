using System;
using System.Security.Cryptography;
using System.Text;

namespace License;

public static class SystemInfo
{
    /// <summary>
    /// This machine's hardware ID for one software: the first 16 hex digits of a hash of the
    /// machine's identifying facts and the software's name.
    /// </summary>
    public static string GetSystemInfo(string name)
    {
        return Hash($"{Environment.MachineName}|{Environment.ProcessorCount}|{Environment.Is64BitOperatingSystem}|{name}").Substring(0, 16);
    }

    internal static string Hash(string text)
    {
        using var sha = SHA256.Create();
        return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", string.Empty);
    }
}
