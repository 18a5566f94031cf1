/*
 * Builds a throwaway server for one test: a GUID-named folder under the temp path holding a
 * recursive copy of the repository's stubs/server tree as the remote root, plus an empty local
 * root. The constructor then writes the preferences file named by the preferencesFile config
 * setting so that it points at both roots. It saves the file and sets XT_REMOTE_ROOT to the remote
 * root, so code reading either sees this copy. Dispose deletes the whole folder.
 */
using System;
using System.IO;
using GenericUtilities;

namespace XtracerConsole.Tests
{
    /// <summary>
    /// A copy of the stand-in server share (stubs/server) as remote root, an empty local root,
    /// and preferences pointing at both.
    /// </summary>
    public class TestServer : IDisposable
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "xt-" + Guid.NewGuid().ToString("N"));
        public readonly string Remote;
        public readonly string Local;
        public readonly UserPreferences Preferences;

        public TestServer()
        {
            Remote = Path.Combine(Root, "remote");
            Local = Path.Combine(Root, "local");
            _copy(Path.Combine(RepositoryFolder, "stubs", "server"), Remote);
            Directory.CreateDirectory(Local);
            // The preferences the program reads, pointed at this server.
            Preferences = new UserPreferences(Utilities.GetConfigString("preferencesFile", "preferences.xml", true));
            Preferences["alias"] = "Test";
            Preferences["serverAddress"] = "localhost";
            Preferences["remoteRootFolder"] = Remote;
            Preferences["localRootFolder"] = Local;
            Preferences["mapLocalProfiles"] = "";
            Preferences["configAccessAllVersions"] = "false";
            Preferences["grid_ports_active_selection_bg_color"] = "LightGreen";
            Preferences.Save();
            // Sets the variable for the whole test process, not just for this instance.
            Environment.SetEnvironmentVariable("XT_REMOTE_ROOT", Remote);
        }

        public static string RepositoryFolder
        {
            get
            {
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                // Walks up from the test binaries' folder until one holds XtracerConsole.sln.
                // TrimEnd keeps a trailing separator from making GetDirectoryName return the same
                // folder again. If no folder matches, dir ends up null and Path.Combine throws
                // ArgumentNullException.
                while (!File.Exists(Path.Combine(dir, "XtracerConsole.sln")))
                    dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
                return dir;
            }
        }

        public string ProfileFolder(string profile)
        {
            // For example, "Sales" gives Remote\XEServer\profiles\Sales.
            return Path.Combine(Remote, "XEServer", "profiles", profile);
        }

        /// <summary>
        /// Copies files first, then recurses into each subfolder. File.Copy does not overwrite, so
        /// this relies on the target tree being new.
        /// </summary>
        private static void _copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (string dir in Directory.GetDirectories(from))
                _copy(dir, Path.Combine(to, Path.GetFileName(dir)));
        }

        public void Dispose()
        {
            // Only IOException is swallowed, which can leave the folder behind. Any other
            // exception propagates.
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }
    }
}
