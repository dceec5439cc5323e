/*
 * Lists the entries of a zip archive and reads one entry's bytes. Each call opens the archive file
 * again and disposes it when done, so no archive handle is shared between calls. An entry from
 * ReadZipCompressedFile carries its archive's FileInfo, so GetZipFileEntry can later reopen that
 * archive on its own.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace Rennetor.ComAddIn.AddIn.UserControls
{
    /// <summary>
    /// Lists and reads the entries of zip archives such as .mph model files and .jar packages.
    /// </summary>
    public class ZipFile
    {
        /// <summary>
        /// Pairs an entry path with the archive it came from; GetZipFileEntry needs both to find
        /// the entry again.
        /// </summary>
        public class CompressedFileEntry
        {
            /// <summary>
            /// The entry's name in the archive, e.g. "model.xml".
            /// </summary>
            public string FileName { get; set; }

            public FileInfo ZipFileInfo { get; set; }
        }

        /// <summary>
        /// Returns one record per archive entry in archive order, using FullName, so entries in
        /// subfolders keep their folder prefix.
        /// </summary>
        public static List<CompressedFileEntry> ReadZipCompressedFile(FileInfo zipFileInfo)
        {
            var entries = new List<CompressedFileEntry>();
            using (ZipArchive archive = ZipFile.OpenArchive(zipFileInfo))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    entries.Add(new CompressedFileEntry { FileName = entry.FullName, ZipFileInfo = zipFileInfo });
                }
            }
            return entries;
        }

        public static byte[] GetZipFileEntry(CompressedFileEntry compressedFileEntry)
        {
            // The archive, the entry stream and the buffer are disposed in reverse order after the
            // bytes are copied out.
            using (ZipArchive archive = ZipFile.OpenArchive(compressedFileEntry.ZipFileInfo))
            using (Stream entryStream = archive.GetEntry(compressedFileEntry.FileName).Open())
            using (var bytes = new MemoryStream())
            {
                entryStream.CopyTo(bytes);
                // The whole entry is held in memory, so the result's size equals the entry's
                // uncompressed length.
                return bytes.ToArray();
            }
        }

        private static ZipArchive OpenArchive(FileInfo zipFileInfo)
        {
            // ZipArchive takes ownership of the read-only file stream and closes it when the
            // archive is disposed.
            return new ZipArchive(File.OpenRead(zipFileInfo.FullName), ZipArchiveMode.Read);
        }
    }
}
