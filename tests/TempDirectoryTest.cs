using System;
using System.IO;

namespace Tests
{
    /// <summary>
    /// Gives each test a new folder of its own, deleted after the test.
    /// </summary>
    public abstract class TempDirectoryTest : IDisposable
    {
        protected readonly string dir_ = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        public void Dispose()
        {
            Directory.Delete(dir_, true);
        }

        protected string Write(string name, string text)
        {
            string path = Path.Combine(dir_, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }
    }
}
