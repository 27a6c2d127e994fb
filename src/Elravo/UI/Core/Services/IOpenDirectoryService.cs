/*
 * Declares opening a folder by its path; Open returns a bool result for the caller to check.
 */
using System;
using System.Diagnostics;
using Elravo.Common.Error;
using Elravo.Common.Log;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// フォルダを開く
    /// </summary>
    public interface IOpenDirectoryService
    {
        bool Open(string path);
    }
}
