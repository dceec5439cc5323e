/*
 * Resolves the install locations the add-in works with: a root found by searching upward from the
 * add-in's own assembly, its plugins and lib subfolders, three jar files inside plugins, and a
 * per-user settings folder. The root and its two subfolders are found on the first successful read
 * of any of the three cached properties and kept in static fields. The settings folder is rebuilt
 * on every read. GetCsPath maps each CsPath value onto one of these properties or onto a jar path
 * inside the plugins folder.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.IO;

namespace Rennetor.ComAddIn.AddIn
{
    public class CsPaths
    {
        /// <summary>
        /// Each value selects one path in GetCsPath; the three package-file values name jar files
        /// inside the plugins folder.
        /// </summary>
        public enum CsPath { CsRoot, PluginsFolder, LibFolder, SettingsFolder, RennetorResourcePackageFile, 
                             RennetorExternalResourcePackageFile,
                             RennetorUtilPackageFile }    
        /// <summary>
        /// Cache filled by SetPaths; these strings are only meaningful once _isPathsResolved is
        /// true.
        /// </summary>
        private static string _csRoot;
        private static string _pluginsFolder;
        private static string _libFolder;
        /// <summary>
        /// Becomes true only at the end of a successful SetPaths, so a failed search leaves it
        /// false and the next property read searches again.
        /// </summary>
        private static bool _isPathsResolved = false;

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public static string GetCsPath(CsPath csPath)
        {
            // The first four cases defer to the properties, so a CsRoot, PluginsFolder or
            // LibFolder request may trigger the directory search, and the jar cases read
            // CsPluginFolder and can throw the same way. A value outside the enum, such as a cast
            // integer, reaches default and throws.
            switch (csPath)
            {
                case CsPath.CsRoot:
                    return CsRoot;
                case CsPath.PluginsFolder:
                    return CsPluginFolder;
                case CsPath.LibFolder:
                    return CsLibFolder;
                case CsPath.SettingsFolder:
                    return CsSettingsFolder;
                case CsPath.RennetorResourcePackageFile:
                    return System.IO.Path.Combine(CsPluginFolder, "com.rennetor.resources_1.0.0.jar");
                case CsPath.RennetorExternalResourcePackageFile:
                    return System.IO.Path.Combine(CsPluginFolder, "com.rennetor.externalresources_1.0.0.jar");
                case CsPath.RennetorUtilPackageFile:
                    return System.IO.Path.Combine(CsPluginFolder, "com.rennetor.util_1.0.0.jar");
                default:
                    throw new ArgumentOutOfRangeException("csPath");
            }
        }

        /// <summary>
        /// Walks upward from the assembly's folder to the first ancestor holding both a "plugins"
        /// and a "lib" subfolder. The flags are reset at each level, so both must be found at the
        /// same level.
        /// </summary>
        private static void SetPaths()
        {
            bool dirFound = false;
            bool pluginFolderFound = false;
            bool libFolderFound = false;

            // The search starts from the folder of the assembly that defines Addin, which is where
            // the add-in is loaded from.
            Assembly assembly = Assembly.GetAssembly(typeof (Addin));
            if (assembly != null)
            {
                FileInfo assemblyInfo = new FileInfo(assembly.Location);
                DirectoryInfo dir;
                try
                {
                    dir = assemblyInfo.Directory;
                    
                    // If no level holds both folders, dir becomes null above the drive root and
                    // dir.GetDirectories throws; the catch below wraps that as the "Could not find
                    // root directory" exception.
                    while (!dirFound)
                    {
                        pluginFolderFound = false;
                        libFolderFound = false;
                        foreach (DirectoryInfo di in dir.GetDirectories())
                        {
                            // CompareTo is case-sensitive here, so a folder named "Plugins" does
                            // not count.
                            if (di.Name.CompareTo("plugins") == 0)
                            {
                                pluginFolderFound = true;
                            }
                            else if (di.Name.CompareTo("lib") == 0)
                            {
                                libFolderFound = true;
                            }
                        }
                        if (pluginFolderFound && libFolderFound)
                        {
                            dirFound = true;
                        }
                        else
                        {
                            dir = dir.Parent;
                        }
                    }
                    _csRoot = dir.FullName;
                    // Example: a root of C:\App gives C:\App\plugins, which the next line turns
                    // into C:/App/plugins; lib and the root itself get the same '/' form.
                    _pluginsFolder = dir.FullName.Insert(dir.FullName.Length, "\\plugins");
                    _pluginsFolder = _pluginsFolder.Replace("\\", "/");
                    
                    _libFolder = dir.FullName.Insert(dir.FullName.Length, "\\lib");
                    _libFolder = _libFolder.Replace("\\", "/");

                    _csRoot = _csRoot.Replace("\\", "/");

                    _isPathsResolved = true;

                }
                catch (Exception exception)
                {
                    String msg = "Could not find root directory from " + assembly.Location;
                    throw new Exception(msg, exception);
                }
            }
            else
            {
                String msg = "Could not set cspaths";
                throw new Exception(msg);
            }
        }

        public static string CsRoot
        { 
            get
            {
                // Each of the three cached properties resolves lazily, so the first read runs
                // SetPaths and can throw if no root is found.
                if (!_isPathsResolved) SetPaths();
                return _csRoot;
            }
        }

        public static string CsPluginFolder
        {
            get
            {
                if (!_isPathsResolved) SetPaths();
                return _pluginsFolder;
            }
        }

        public static string CsLibFolder
        {
            get
            {
                if (!_isPathsResolved) SetPaths();
                return _libFolder;
            }
        }

        public static string CsSettingsFolder
        {
            get
            {
                string csSettings;
                // Goes up at most two levels from the local application-data folder, so a typical
                // C:\Users\name\AppData\Local becomes C:\Users\name; a shallower path stops at
                // whatever ancestor exists.
                string systemProfile = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                DirectoryInfo settingsFolder = new DirectoryInfo(systemProfile);
                if(settingsFolder.Parent != null)
                {
                    settingsFolder = settingsFolder.Parent;
                    if (settingsFolder.Parent != null)
                    {
                        settingsFolder = settingsFolder.Parent;
                    }
                }
                // For the example above this yields C:\Users\name/.rennetor/ followed by
                // Addin.VersionName.
                csSettings = settingsFolder.FullName + "/.rennetor/" + Addin.VersionName;
                return csSettings;
            }
        }
    }
}
