/*
 * Static helpers copy the top-level files of one directory into another, download a file with the
 * current user's default credentials, check whether a process with a given name is running, and
 * launch an executable. Each method logs at debug level on entry. On failure it logs the exception
 * and throws it again. Subdirectories are not copied, and existing target files are overwritten.
 * The logger is the only shared state.
 */
using System;
using System.IO;
using System.Net;
using System.Diagnostics;
using System.Windows.Forms;

namespace ElnoTia.Common {
	public class Utils {
		private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

		public static void BackupFiles(string appPath, string backupPath) {
			try {
				// Files in base dir
				logger.Debug("Backing up files from {0} to {1}", appPath, backupPath);
				// Creates the target first so the copies have somewhere to go. If the directory
				// already exists, this does nothing.
				Directory.CreateDirectory(backupPath);
				DirectoryInfo dirInfo = new DirectoryInfo(appPath);
				foreach (FileInfo oFile in dirInfo.GetFiles()) {
					logger.Debug("Copying " + oFile.Name);
					File.Copy(oFile.FullName, Path.Combine(backupPath, oFile.Name), true);
				}
			}
			catch (Exception ex) { 
				logger.Error(ex); 
				throw ex; 
			}
		}

		/// <summary>
		/// Unlike BackupFiles, this does not create the destination, so a missing destination makes
		/// the copy throw.
		/// </summary>
		public static void RestoreFiles(string source, string destination) {
			try {
				logger.Debug("Restoring files from {0} to {1}", source, destination);
				foreach (string file in Directory.GetFiles(source))
					File.Copy(file, Path.Combine(destination, Path.GetFileName(file)), true);
			}
			catch (Exception ex) { 
				logger.Error(ex); 
				throw ex; 
			}
		}

		public static void DownloadFile(string url, string destination) {
			try {
				logger.Debug("Downloading from '{0}' to '{1}'", url, destination);
				using (WebClient client = new WebClient()) {
					client.Credentials = CredentialCache.DefaultCredentials;
					client.DownloadFile(url, destination);
				}
			}
			catch (Exception ex) { 
				logger.Error(ex);
				// Only the message survives, with the URL appended in parentheses. The original
				// exception type and stack trace are lost.
				throw new Exception(string.Format("{0} ({1})", ex.Message, url)); 
			}
		}

		public static bool AppRunning(string exeName) {
			try {
				logger.Debug("AppRunning {0}", exeName);
				foreach (Process clsProcess in Process.GetProcesses())
					try {
						// Only the process name is lowercased, so exeName must be lowercase to
						// match. ProcessName omits the ".exe" extension, so exeName should omit it
						// too.
						if (clsProcess.ProcessName.ToLower() == exeName)
							return true;
					}
					catch (InvalidOperationException) {
						// Exited since GetProcesses: Mono reads the name only here.
					}
				return false;
			}
			catch (Exception ex) { 
				logger.Error(ex); 
				throw ex; 
			}
		}

		public static void StartApp(string appFullPath, string args = "") {
			try {
				logger.Debug("StartApp {0}", appFullPath);
				ProcessStartInfo processInfo = new ProcessStartInfo(appFullPath);
				processInfo.WindowStyle = ProcessWindowStyle.Normal;
				processInfo.Arguments = args;
				Process.Start(processInfo);
			}
			catch (Exception ex) { 
				logger.Error(ex); 
				throw ex; 
			}
		}
	}
}
