/*
 * Declares opening the help at a given section.
 */
using Elravo.Common.Log;
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// ヘルプ
    /// </summary>
    public interface IHelpFileService
    {
        /// <summary>
        /// sectionID chooses the help section to open.
        /// </summary>
        void OpenHelpFile(string sectionID);
    }
}
