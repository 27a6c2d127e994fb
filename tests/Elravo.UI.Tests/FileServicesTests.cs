/*
 * Tests the file and folder services on a per-test temp folder. Copy and move return a result
 * holding a Value and a FileSystemError instead of throwing. The visit service lists folders and
 * files newest first by last write time, and reports a missing folder as an error with an empty
 * list.
 */
using System;
using System.IO;
using System.Linq;
using Elravo.UI.Core.Services;
using Elravo.UI.Wpf.Services;
using MvvmCross.Platform;
using Xunit;

namespace Elravo.UI.Tests
{
    public class FileServicesTests : IDisposable
    {
        /// <summary>
        /// A GUID-named folder per instance, which Dispose deletes recursively.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "elravo-files-" + Guid.NewGuid().ToString("N"));

        public FileServicesTests()
        {
            Directory.CreateDirectory(folder);
            Mvx.Initialize();
            Mvx.RegisterType<IFileService, FileService>();
            Mvx.RegisterType<IFileVisitService, FileVisitService>();
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void FilesAreCopiedAndMovedAndFailuresAreNamed()
        {
            var files = Mvx.Resolve<IFileService>();
            var source = Path.Combine(folder, "scan.pdf");
            File.WriteAllText(source, "page");

            var copy = files.Copy(source, Path.Combine(folder, "copy.pdf"), false);
            Assert.True(copy.Value);
            Assert.Equal("page", File.ReadAllText(Path.Combine(folder, "copy.pdf")));
            // Copying onto an existing file with overwrite false fails with FileSystemError.IO.
            Assert.Equal(FileSystemError.IO, files.Copy(source, Path.Combine(folder, "copy.pdf"), false).Error);

            var moved = files.Move(source, Path.Combine(folder, "moved.pdf"));
            Assert.True(moved.Value);
            Assert.False(File.Exists(source));

            // The source was moved away, so even with overwrite true the copy fails with
            // FileNotFound.
            var missing = files.Copy(source, Path.Combine(folder, "again.pdf"), true);
            Assert.False(missing.Value);
            Assert.Equal(FileSystemError.FileNotFound, missing.Error);
        }

        [Fact]
        public void FoldersAndFilesAreListedNewestFirst()
        {
            var older = Directory.CreateDirectory(Path.Combine(folder, "older"));
            var newer = Directory.CreateDirectory(Path.Combine(folder, "newer"));
            // Explicit write times fix the order: older is two days back and newer one, so newest
            // first gives newer, then older.
            older.LastWriteTime = DateTime.Now.AddDays(-2);
            newer.LastWriteTime = DateTime.Now.AddDays(-1);
            File.WriteAllText(Path.Combine(folder, "a.txt"), "a");
            File.WriteAllText(Path.Combine(folder, "b.txt"), "b");
            // a.txt is backdated an hour, so b.txt, written just now, comes first.
            File.SetLastWriteTime(Path.Combine(folder, "a.txt"), DateTime.Now.AddHours(-1));
            var visit = Mvx.Resolve<IFileVisitService>();
            var root = new DirectoryImpl(new DirectoryInfo(folder));

            var directories = visit.GetDirectories(root);
            Assert.Equal(FileSystemError.None, directories.Error);
            Assert.Equal(new[] { "newer", "older" }, directories.Value.Select(d => d.Name).ToArray());
            Assert.Equal(new[] { "b.txt", "a.txt" }, visit.GetFiles(root).Value.Select(f => f.Name).ToArray());

            // A folder that was never created gives DirectoryNotFound with an empty, non-null
            // Value.
            var gone = visit.EnumerateDirectories(new DirectoryImpl(new DirectoryInfo(Path.Combine(folder, "gone"))));
            Assert.Equal(FileSystemError.DirectoryNotFound, gone.Error);
            Assert.Empty(gone.Value);
        }
    }
}
