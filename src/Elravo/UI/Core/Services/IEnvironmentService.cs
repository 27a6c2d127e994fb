/*
 * Declares queries about the running system (proxy, OS version numbers, client or server edition,
 * bitness and user name), with two enums for the edition and bitness answers.
 */
using System;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 動いている環境
    /// </summary>
    public interface IEnvironmentService
    {
        IWebProxy GetWebProxy();
        /// <summary>
        /// Major and minor versions come from separate calls, so a version check has to compare
        /// both.
        /// </summary>
        int GetPlatformMajorVersion();
        int GetPlatformMinorVersion();
        PlatformType GetPlatformType();
        ArchitectureType GetArchitectureType();
        string GetUserName();
    }

    /// <summary> OS の種類 </summary>
    public enum PlatformType
    {
        CLIENT,
        SERVER,
    }

    /// <summary> OS のビット数 </summary>
    public enum ArchitectureType
    {
        OS32BIT,
        OS64BIT,
    }
}
