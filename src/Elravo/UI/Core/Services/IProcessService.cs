/*
 * Declares starting a process from a file path and an argument string, returning a bool result.
 */
using System;
using System.Diagnostics;
using Elravo.Common.Error;
using Elravo.Common.Log;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// プロセスの起動
    /// </summary>
    public interface IProcessService
    {
        bool Start(string filePath, string arguments);
    }
}
