/*
 * Command-line driver that passes a command word and its arguments to the ElnoTia.Common and
 * StatEntry_GameClock helpers or to the PortalServiceContract types. Main calls Run, which matches
 * the first argument together with the exact count of the rest. If no command and count match, Run
 * returns false and Main prints the usage text. Results go to the console. The exit code is 0 on
 * success, 2 for bad usage and 1 when any call throws.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using PortalServiceContract;
using StatEntry_GameClock;

namespace Example
{
    /// <summary>
    /// Runs one job of the three libraries a command, the way a caller does.
    /// </summary>
    public static class Program
    {
        private const string Usage = @"usage: Example.exe <command> ...
  backup <appDir> <backupDir>
  restore <backupDir> <appDir>
  download <url> <file>
  running <name>
  start <path> [args...]
  clock <port>
  getxml <file> <xpath>
  setxml <file> <xpath> <value>
  zip <out.zip> <file>...
  games <response.xml>";

        public static int Main(string[] args)
        {
            // Any exception from a helper is reduced to its message and exit code 1, so no stack
            // trace reaches the console.
            try
            {
                if (Run(args)) return 0;
                Console.WriteLine(Usage);
                return 2;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return 1;
            }
        }

        private static bool Run(string[] args)
        {
            // With no arguments the command is empty and count is -1, so no branch matches and the
            // usage text is shown.
            string command = args.Length > 0 ? args[0] : "";
            int count = args.Length - 1;
            // Both libraries expose a class named Utils, so each call is written with its
            // namespace to pick the right one.
            if (command == "backup" && count == 2) ElnoTia.Common.Utils.BackupFiles(args[1], args[2]);
            else if (command == "restore" && count == 2) ElnoTia.Common.Utils.RestoreFiles(args[1], args[2]);
            else if (command == "download" && count == 2) ElnoTia.Common.Utils.DownloadFile(args[1], args[2]);
            else if (command == "running" && count == 1) Console.WriteLine(ElnoTia.Common.Utils.AppRunning(args[1]));
            else if (command == "start" && count >= 1) ElnoTia.Common.Utils.StartApp(args[1], string.Join(" ", args.Skip(2)));
            else if (command == "clock" && count == 1) Clock(int.Parse(args[1]));
            else if (command == "getxml" && count == 2) Console.WriteLine(StatEntry_GameClock.Utils.GetXMLValue(args[1], args[2]));
            else if (command == "setxml" && count == 3) StatEntry_GameClock.Utils.SetXMLValue(args[1], args[2], args[3]);
            else if (command == "zip" && count >= 2) File.WriteAllBytes(args[1], StatEntry_GameClock.Utils.AddFilesToZipFromMemory(args.Skip(2).ToArray()));
            else if (command == "games" && count == 1) Games(args[1]);
            else return false;
            return true;
        }

        private static void Clock(int port)
        {
            UDP udp = null;
            // The variable is declared first so the handler lambda can read GameClock from the
            // same instance that the using statement creates and later disposes.
            using (udp = new UDP(port, () => Console.WriteLine("GameClock: " + udp.GameClock)))
            {
                Console.WriteLine("Listening on port {0}; Enter stops.", port);
                Console.ReadLine();
            }
        }

        private static void Games(string path)
        {
            GameServerResponse response;
            using (var reader = File.OpenText(path))
                response = (GameServerResponse)new XmlSerializer(typeof(GameServerResponse)).Deserialize(reader);
            Console.WriteLine("Success: {0}, Description: {1}", response.Success, response.Description);
            Console.WriteLine("DeviceFound: {0}", response.DeviceFound);
            StadiumDevice device = response.StadiumDevice;
            // StadiumDevice may be missing from the response. GameServers may also be absent, in
            // which case the loop runs over an empty sequence.
            if (device != null)
                Console.WriteLine("StadiumDevice: {0} {1} {2}", device.DeviceToken, device.AppFunction, device.DeviceStatus);
            // A Game left at defaults prints its placeholder label.
            Console.WriteLine(new Game());
            foreach (GameServer server in response.GameServers ?? Enumerable.Empty<GameServer>())
                Console.WriteLine("{0} [{1}]", server, server.Host);
        }
    }
}
