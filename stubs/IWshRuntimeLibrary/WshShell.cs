// Stand-in for the Windows Script Host object model (IWshRuntimeLibrary): the shell object that
// opens a shortcut (.lnk) and the target path the shortcut points to, read from the shell link
// file format.
using System;
using System.IO;
using System.Text;

namespace IWshRuntimeLibrary
{
    public class IWshShell_Class
    {
        /// <summary>Opens the shortcut at the path (its target is read when the file exists).</summary>
        public object CreateShortcut(string pathLink)
        {
            return new IWshShortcut_Class(pathLink);
        }
    }

    public class IWshShortcut_Class
    {
        private const int HeaderSize = 0x4C;
        private const int HasLinkTargetIdList = 0x1;
        private const int HasLinkInfo = 0x2;
        private const int VolumeIdAndLocalBasePath = 0x1;

        internal IWshShortcut_Class(string fullName)
        {
            FullName = fullName;
            if (File.Exists(fullName))
            {
                TargetPath = ReadTargetPath(File.ReadAllBytes(fullName));
            }
        }

        public string FullName { get; }

        /// <summary>The local path the shortcut points to; empty when it has none.</summary>
        public string TargetPath { get; } = string.Empty;

        private static string ReadTargetPath(byte[] link)
        {
            if (link.Length < HeaderSize || BitConverter.ToInt32(link, 0) != HeaderSize)
            {
                return string.Empty;
            }
            var flags = BitConverter.ToInt32(link, 0x14);
            var offset = HeaderSize;
            if ((flags & HasLinkTargetIdList) != 0)
            {
                offset += 2 + BitConverter.ToUInt16(link, offset);
            }
            if ((flags & HasLinkInfo) == 0)
            {
                return string.Empty;
            }
            var linkInfoFlags = BitConverter.ToInt32(link, offset + 8);
            if ((linkInfoFlags & VolumeIdAndLocalBasePath) == 0)
            {
                return string.Empty;
            }
            var basePath = ReadAnsiString(link, offset + BitConverter.ToInt32(link, offset + 16));
            var suffix = ReadAnsiString(link, offset + BitConverter.ToInt32(link, offset + 24));
            return basePath + suffix;
        }

        private static string ReadAnsiString(byte[] data, int start)
        {
            var end = start;
            while (end < data.Length && data[end] != 0)
            {
                end++;
            }
            return Encoding.Default.GetString(data, start, end - start);
        }
    }
}
