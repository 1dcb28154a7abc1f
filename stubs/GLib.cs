// Stand-in for the maker's outside helper library GLib, which can't be had here: only the members
// this project calls, each doing the real work through System.IO and the console.
using System;
using System.IO;

namespace GLib
{
    public static class PathStrExts
    {
        public static string NameWithoutExt(this string name) => Path.GetFileNameWithoutExtension(name);
        public static string Sub(this string folder, string name) => Path.Combine(folder, name);
    }
    public static class FileWriteExts
    {
        public static void WriteAllText(string path, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }
    }
    public static class PlatformAware
    {
        public static string TempFolder => Path.GetTempPath();
    }
    public static class Mini
    {
        public static void Error(string format, params object[] args) => Console.Error.WriteLine(format, args);
    }
}
