/*
 * Stand-in for the Chilkat tar archiver (a commercial library that cannot be had here): only the
 * members that the wizard calls, handed on to SharpZipLib. AddDirRoot queues a directory whose
 * tree is stored under its own name; WriteTarGz writes all queued trees to one .tar.gz file.
 * UnlockComponent is Chilkat's licence check: this stand-in accepts no unlock code and always refuses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Tar;

namespace Chilkat
{
    public class Tar
    {
        private readonly List<string> rootDirectories = new List<string>();

        /// <summary>
        /// This stub stores WriteFormat but never reads it, so the archive comes out the same
        /// whatever it is set to, while Chilkat uses it to choose the tar format (gnu, ustar or
        /// pax).
        /// </summary>
        public string WriteFormat { get; set; }

        public bool UnlockComponent(string unlockCode)
        {
            return false;
        }

        public bool AddDirRoot(string dirPath)
        {
            if (!Directory.Exists(dirPath))
                return false;
            rootDirectories.Add(Path.GetFullPath(dirPath));
            return true;
        }

        public bool WriteTarGz(string tarGzPath)
        {
            try
            {
                using (var fileStream = File.Create(tarGzPath))
                using (var gzipStream = new GZipOutputStream(fileStream))
                using (var tarStream = new TarOutputStream(gzipStream, System.Text.Encoding.UTF8))
                {
                    foreach (string root in rootDirectories)
                    {
                        string baseDirectory = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
                        WriteDirectory(tarStream, root, baseDirectory);
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static void WriteDirectory(TarOutputStream tarStream, string directory, string baseDirectory)
        {
            TarEntry directoryEntry = TarEntry.CreateTarEntry(EntryName(directory, baseDirectory) + "/");
            directoryEntry.TarHeader.TypeFlag = TarHeader.LF_DIR;
            directoryEntry.TarHeader.Mode = Convert.ToInt32("755", 8);
            directoryEntry.ModTime = Directory.GetLastWriteTimeUtc(directory);
            tarStream.PutNextEntry(directoryEntry);
            tarStream.CloseEntry();
            foreach (string file in Directory.GetFiles(directory))
            {
                TarEntry fileEntry = TarEntry.CreateTarEntry(EntryName(file, baseDirectory));
                fileEntry.Size = new FileInfo(file).Length;
                fileEntry.TarHeader.Mode = Convert.ToInt32("644", 8);
                fileEntry.ModTime = File.GetLastWriteTimeUtc(file);
                tarStream.PutNextEntry(fileEntry);
                using (var input = File.OpenRead(file))
                    input.CopyTo(tarStream);
                tarStream.CloseEntry();
            }
            foreach (string subDirectory in Directory.GetDirectories(directory))
                WriteDirectory(tarStream, subDirectory, baseDirectory);
        }

        private static string EntryName(string path, string baseDirectory)
        {
            string relative = baseDirectory == null ? Path.GetFileName(path) : path.Substring(baseDirectory.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            return relative.Replace(Path.DirectorySeparatorChar, '/');
        }
    }
}
