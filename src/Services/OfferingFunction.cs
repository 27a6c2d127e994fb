/*
 * Reads and writes INI-style values by scanning the file's lines itself, opening the file again on
 * each call and keeping no state between calls. Both readers go through Read, which walks the
 * lines top to bottom, tracks whether the latest header matches the section, and returns the first
 * matching key's value. A write loads every line, edits the list in place (drop a section, drop,
 * replace or insert a key, or append a new section), then rewrites the whole file. Section and key
 * names match without regard to case.
 */
namespace Elravo.UI.Wpf.Services
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// オファリングファイル(INI 形式: [セクション] と キー=値 の行)を読み書きする
    /// </summary>
    public static class OfferingFunction
    {
        /// <summary>
        /// セクションのキーの値を読む。ファイル、セクション、キーがなければ既定値。size - 1 文字までを返し、返した文字数を返す
        /// </summary>
        public static int GetPrivateProfileString(string section, string key, string defaultValue, StringBuilder returnedString, int size, string filePath)
        {
            // A missing value falls back to defaultValue, and to an empty string when that is null
            // too.
            var value = Read(section, key, filePath) ?? defaultValue ?? string.Empty;
            // size reserves room for a terminator, so at most size - 1 characters are kept. For
            // example, "abcdef" with size 4 becomes "abc" and 3 is returned.
            if (value.Length > size - 1)
            {
                // Math.Max makes a size of 0 or less give an empty string rather than a negative
                // length.
                value = value.Substring(0, Math.Max(0, size - 1));
            }
            returnedString.Clear().Append(value);
            return value.Length;
        }

        /// <summary>
        /// セクションのキーの値を整数で読む。キーがなければ既定値、数で始まらなければ 0
        /// </summary>
        public static int GetPrivateProfileInt(string section, string key, int defaultValue, string filePath)
        {
            var value = Read(section, key, filePath);
            if (value == null)
            {
                return defaultValue;
            }
            // Only the leading run of digits after an optional minus is parsed: "42px" gives 42,
            // while "abc", a lone "-" or a number too large for int fails TryParse and gives 0.
            var length = value.StartsWith("-") ? 1 : 0;
            while (length < value.Length && char.IsDigit(value[length]))
            {
                length++;
            }
            return int.TryParse(value.Substring(0, length), out var result) ? result : 0;
        }

        /// <summary>
        /// セクションのキーに値を書く(なければ加える)。キーが null ならセクションを、値が null ならキーを消す
        /// </summary>
        public static bool WritePrivateProfileString(string section, string key, string value, string filePath)
        {
            try
            {
                // A missing file starts as an empty list, so the first successful write creates
                // it.
                var lines = File.Exists(filePath) ? File.ReadAllLines(filePath).ToList() : new List<string>();
                // start is the header's index. end is the next header, or the list's end, so
                // [start, end) covers the section together with its header.
                var start = lines.FindIndex(l => IsSection(l, section));
                var end = start < 0 ? -1 : lines.FindIndex(start + 1, l => l.TrimStart().StartsWith("["));
                end = end < 0 ? lines.Count : end;
                if (key == null)
                {
                    if (start >= 0)
                    {
                        // Removes the header and every line up to the next header, including blank
                        // lines.
                        lines.RemoveRange(start, end - start);
                    }
                }
                else if (start < 0)
                {
                    // Deleting a key from an absent section changes nothing. Otherwise the new
                    // section and its key are appended after all existing lines.
                    if (value != null)
                    {
                        lines.Add("[" + section + "]");
                        lines.Add(key + "=" + value);
                    }
                }
                else
                {
                    // The search covers only the lines between the header and end.
                    var index = lines.FindIndex(start + 1, end - start - 1, l => IsKey(l, key));
                    if (value == null)
                    {
                        if (index >= 0)
                        {
                            lines.RemoveAt(index);
                        }
                    }
                    else if (index >= 0)
                    {
                        // The whole line is rewritten as key=value, so the old spacing or quotes
                        // around the value are not kept.
                        lines[index] = key + "=" + value;
                    }
                    else
                    {
                        // 空行の前、セクションの最後のキーのあとに加える
                        var last = end;
                        // For example, with lines "[S]", "a=1", "", "[T]", end is 3; last steps
                        // back to 2, so the new key lands right after a=1. The start + 1 bound
                        // keeps it below the header.
                        while (last > start + 1 && string.IsNullOrWhiteSpace(lines[last - 1]))
                        {
                            last--;
                        }
                        lines.Insert(last, key + "=" + value);
                    }
                }
                // Lines are joined with CRLF and end with one; an emptied list writes an empty
                // file instead of deleting it.
                File.WriteAllText(filePath, lines.Any() ? string.Join("\r\n", lines) + "\r\n" : string.Empty, new UTF8Encoding(false));
                return true;
            }
            catch (Exception)
            {
                // Any exception while reading or writing turns into false instead of propagating.
                return false;
            }
        }

        private static string Read(string section, string key, string filePath)
        {
            if (!File.Exists(filePath))
            {
                return null;
            }
            var inSection = false;
            foreach (var line in File.ReadAllLines(filePath))
            {
                // Any line that starts with '[' after leading spaces resets the match, so keys
                // above the first header are never found.
                if (line.TrimStart().StartsWith("["))
                {
                    inSection = IsSection(line, section);
                }
                else if (inSection && IsKey(line, key))
                {
                    // Everything after the first '=' is the value, so the value may itself contain
                    // '='.
                    var value = line.Substring(line.IndexOf('=') + 1).Trim();
                    // One pair of surrounding double quotes is stripped, so "\"a b\"" gives a b. A
                    // lone quote is kept because the length must be at least 2.
                    return value.Length >= 2 && value.StartsWith("\"") && value.EndsWith("\"") ? value.Substring(1, value.Length - 2) : value;
                }
            }
            return null;
        }

        private static bool IsSection(string line, string section)
        {
            var trimmed = line.Trim();
            // Spaces inside the brackets are trimmed, so "[ Main ]" matches section Main.
            return trimmed.StartsWith("[") && trimmed.EndsWith("]") && string.Equals(trimmed.Substring(1, trimmed.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsKey(string line, string key)
        {
            var separator = line.IndexOf('=');
            // separator > 0 rejects lines without '=' and lines that start with '=', since neither
            // has a key name.
            return separator > 0 && string.Equals(line.Substring(0, separator).Trim(), key, StringComparison.OrdinalIgnoreCase);
        }
    }
}
