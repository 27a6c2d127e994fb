// Stand-in for the maker's file-name macro service (Elravo.Libraries.Common.Util): replaces the
// macros of a file-name rule ("$yyyy $MM $dd ", "$cc000 ", "$user ", "$$", ...) with the date, the
// counter and the user and PC names.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Elravo.Libraries.Common.Util
{
    public interface IMacroReplaceServiceWrapper
    {
        /// <summary>Prepares the service; dates are written in the invariant culture when asked.</summary>
        void CreateService(bool isInvariantCulture);

        /// <summary>The text with each macro replaced; values name further macros ("$key") and their text.</summary>
        string GetReplacedString(string text, int counter, DateTime dateTime, IDictionary<string, string> values);
    }

    public class MacroReplaceServiceWrapper : IMacroReplaceServiceWrapper
    {
        private static readonly Regex Macro = new Regex(@"\$(\$|cc(0*)|[A-Za-z]+) ?");

        private CultureInfo culture = CultureInfo.CurrentCulture;

        public void CreateService(bool isInvariantCulture)
        {
            culture = isInvariantCulture ? CultureInfo.InvariantCulture : CultureInfo.CurrentCulture;
        }

        public string GetReplacedString(string text, int counter, DateTime dateTime, IDictionary<string, string> values)
        {
            return Macro.Replace(text ?? string.Empty, match =>
            {
                var name = match.Groups[1].Value;
                if (name == "$")
                {
                    return "$";
                }
                if (match.Groups[2].Success)
                {
                    return counter.ToString(new string('0', Math.Max(1, match.Groups[2].Length)));
                }
                if (values != null && values.TryGetValue(name, out var value))
                {
                    return value;
                }
                switch (name)
                {
                    case "user":
                        return Environment.UserName;
                    case "pc":
                        return Environment.MachineName;
                }
                // 日付の書式の文字だけからなるマクロ(yyyy, MM, dd, HH, mm, ss, g, ...)は日付に置き換える
                return Regex.IsMatch(name, "^(y+|M+|d+|H+|h+|m+|s+|g+)$") ? dateTime.ToString(name.Length == 1 ? "%" + name : name, culture) : match.Value;
            });
        }
    }
}
