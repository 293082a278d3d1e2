// A helper of the stand-ins (no engine or outside counterpart): reads their settings, and writes
// their files whole through a temporary file, so a killed process leaves the old or the new file.
using System;
using System.IO;
using System.Text;

internal static class StandIn
{
    /// <summary>The setting (environment variable) _name, or _default when it is unset or empty.</summary>
    public static string Setting(string _name, string _default)
    {
        string value = Environment.GetEnvironmentVariable(_name);
        return string.IsNullOrEmpty(value) ? _default : value;
    }

    /// <summary>Writes _text (UTF-8, no BOM) to _path: creates its folder, writes _path.tmp, moves it over _path.</summary>
    public static void WriteWhole(string _path, string _text)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_path)));
        string temp = _path + ".tmp";
        File.WriteAllText(temp, _text, new UTF8Encoding(false));
        File.Move(temp, _path, true);
    }
}
