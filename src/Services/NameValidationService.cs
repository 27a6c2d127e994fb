/*
 * Checks a file name in order for emptiness, a 100-character limit, and characters the platform
 * forbids in file names plus any the caller adds. It returns the first failing check as a
 * FileNameError, or None.
 */
using System.Collections.Generic;
using System.IO;
using System;
using System.Linq;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;

namespace Elravo.UI.Wpf.Services
{
    public class NameValidationService : INameValidationService
    {
        public FileNameError ValidateFileName(string name, Func<char[]> additionalInvalidChars = null, bool shouldConvertMacro = false)
        {
            if (string.IsNullOrEmpty(name) || name.Length == 0)
            {
                return FileNameError.EmptyFileName;
            }

            // A name of exactly 100 characters passes; 101 characters fails.
            if (name.Length > 100)
            {
                return FileNameError.FileNameTooLong;
            }

            var invalidChars = new List<char>();
            invalidChars.AddRange(Path.GetInvalidFileNameChars());

            if (additionalInvalidChars != null)
            {
                // The delegate is invoked on every validation, so the extra characters can change
                // between calls.
                invalidChars.AddRange(additionalInvalidChars());
            }

            if (name.IndexOfAny(invalidChars.Distinct().ToArray()) >= 0)
            {
                return FileNameError.UnusableCharacter;
            }

            return FileNameError.None;
        }
    }
}
