/*
 * Exercises the ElnoTia.Common.Utils file, download and process helpers, each test in a fresh
 * temporary folder. Downloads are served by a local HttpListener. The process test starts a real
 * /bin/sleep and reads /proc, so it needs a Linux system.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using ElnoTia.Common;
using Xunit;

namespace Tests
{
    public class ElnoTiaCommonTests : TempDirectoryTest
    {
        [Fact]
        public void BackupFiles_CopiesTopLevelFilesAndOverwritesOlderCopy()
        {
            Write("app/a.txt", "old");
            Write("app/sub/b.txt", "nested");
            string backup = Path.Combine(dir_, "backup");
            Utils.BackupFiles(Path.Combine(dir_, "app"), backup);
            Write("app/a.txt", "new");
            Utils.BackupFiles(Path.Combine(dir_, "app"), backup);

            Assert.Equal("new", File.ReadAllText(Path.Combine(backup, "a.txt")));
            // Only a.txt appears in the backup, so files in subfolders such as sub/b.txt are not
            // copied.
            Assert.Equal(new[] { "a.txt" }, Directory.GetFileSystemEntries(backup).Select(Path.GetFileName));
        }

        [Fact]
        public void RestoreFiles_OverwritesInExistingFolderAndThrowsForMissingOne()
        {
            Write("backup/a.txt", "saved");
            Write("app/a.txt", "changed");
            Utils.RestoreFiles(Path.Combine(dir_, "backup"), Path.Combine(dir_, "app"));

            Assert.Equal("saved", File.ReadAllText(Path.Combine(dir_, "app/a.txt")));
            // Restoring into a folder that does not exist must raise an IOException or a subclass
            // of it rather than create the folder.
            Assert.ThrowsAny<IOException>(() => Utils.RestoreFiles(Path.Combine(dir_, "backup"), Path.Combine(dir_, "none")));
        }

        [Fact]
        public async Task DownloadFile_SavesBodyAndNamesUrlOnFailure()
        {
            // Byte values above 127 show that the body is saved as raw bytes, not decoded as text.
            byte[] body = { 0, 1, 2, 200, 255 };
            string prefix = "http://127.0.0.1:47621/";
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(prefix);
                listener.Start();
                Task server = Task.Run(() =>
                {
                    // The server answers exactly two requests, one for each DownloadFile call
                    // below. /file returns the body and any other path gets a 404.
                    for (int i = 0; i < 2; i++)
                    {
                        HttpListenerContext context = listener.GetContext();
                        if (context.Request.Url.AbsolutePath == "/file")
                            context.Response.OutputStream.Write(body, 0, body.Length);
                        else
                            context.Response.StatusCode = 404;
                        context.Response.Close();
                    }
                });
                string destination = Path.Combine(dir_, "file.bin");
                Utils.DownloadFile(prefix + "file", destination);
                Exception ex = Assert.ThrowsAny<Exception>(() => Utils.DownloadFile(prefix + "missing", Path.Combine(dir_, "missing")));
                // Awaiting the server makes sure both requests were handled before the listener is
                // disposed.
                await server;

                Assert.Equal(body, File.ReadAllBytes(destination));
                Assert.EndsWith(" (" + prefix + "missing)", ex.Message);
            }
        }

        [Fact]
        public void StartApp_PassesArguments_AndAppRunningMatchesLowercaseNameOnly()
        {
            Utils.StartApp("/bin/sleep", "5");
            Thread.Sleep(500);

            // /proc cmdline holds each argument ended by a NUL byte, so this proves the argument
            // string reached the process as one argument.
            Assert.Contains(Process.GetProcessesByName("sleep"), p => File.ReadAllText("/proc/" + p.Id + "/cmdline") == "/bin/sleep\05\0");
            Assert.True(Utils.AppRunning("sleep"));
            // AppRunning is case-sensitive and expects the bare process name with no extension.
            Assert.False(Utils.AppRunning("Sleep"));
            Assert.False(Utils.AppRunning("sleep.exe"));
        }
    }
}
