using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Rennetor.ComAddIn.AddIn.UserControls;

namespace Rennetor.ComAddIn.AddIn
{
    /// <summary>
    /// The translation tables in the installation's resources jar and the add-in's own images.
    /// </summary>
    public static class CsResources
    {
        private static ImageList _imageList;

        /// <summary>
        /// E.g. locale "de_DE" and kind "error" give "error_de_DE.properties".
        /// </summary>
        public static String GetLanguageResourceName(String locale, String kind)
        {
            return kind + "_" + locale + ".properties";
        }

        /// <summary>
        /// Reads the named table from the resources jar as key=value lines. Blank lines and lines
        /// starting with # are skipped, and values keep their backslash escapes. A missing jar or
        /// entry gives an empty table.
        /// </summary>
        public static Dictionary<String, String> GetLanguageResource(String resourceName)
        {
            var table = new Dictionary<String, String>();
            var jarFileInfo = new FileInfo(CsPaths.GetCsPath(CsPaths.CsPath.RennetorResourcePackageFile));
            if (!jarFileInfo.Exists)
            {
                return table;
            }
            foreach (ZipFile.CompressedFileEntry entry in ZipFile.ReadZipCompressedFile(jarFileInfo))
            {
                if (entry.FileName.CompareTo(resourceName) == 0)
                {
                    using (var reader = new StreamReader(new MemoryStream(ZipFile.GetZipFileEntry(entry))))
                    {
                        String line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            int separator = line.IndexOf('=');
                            if (line.Trim().Length == 0 || line.StartsWith("#") || separator < 0)
                            {
                                continue;
                            }
                            table[line.Substring(0, separator)] = line.Substring(separator + 1);
                        }
                    }
                }
            }
            return table;
        }

        /// <summary>
        /// The add-in's embedded images, each keyed by its file name, e.g. "refresh.png".
        /// </summary>
        public static ImageList ImageList
        {
            get
            {
                if (_imageList == null)
                {
                    _imageList = new ImageList();
                    Assembly assembly = Assembly.GetExecutingAssembly();
                    foreach (string name in assembly.GetManifestResourceNames())
                    {
                        if (name.EndsWith(".png"))
                        {
                            _imageList.Images.Add(name, Image.FromStream(assembly.GetManifestResourceStream(name)));
                        }
                    }
                }
                return _imageList;
            }
        }
    }
}
