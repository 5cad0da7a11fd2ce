namespace TorvoTor.Utilities.FileIO
{
    using System.IO;

    public static class DirectoryHelpers
    {
        public static void RecursiveDelete(string targetdir)
        {
            string[] files = Directory.GetFiles(targetdir);
            string[] dirs = Directory.GetDirectories(targetdir);

            foreach (string file in files)
            {
                // Clearing attributes lets read-only files be deleted; File.Delete fails on them
                // otherwise.
                File.SetAttributes(file, FileAttributes.Normal);
                File.Delete(file);
            }

            foreach (string dir in dirs)
            {
                // Subfolders are emptied the same way so their read-only files are also cleared
                // before the final delete.
                RecursiveDelete(dir);
            }         

            // The recursive flag removes anything the loops left behind. Exceptions are not
            // caught, including when targetdir does not exist.
            Directory.Delete(targetdir, true);
        }

        public static void CreateDirectory(string targetDir)
        {
            if (!Directory.Exists(targetDir))
            {
                Directory.CreateDirectory(targetDir);
            }
        }

        /// <summary>
        /// Copies the referenced file from the source directory
        /// into the destination directory, creating the destination directory if needed.
        /// Note that it only copies in the the file if it doesn't already exist.
        /// </summary>
        /// <param name="sourceDirectory">Source directory where the file can be found.</param>
        /// <param name="destinationDirectory">Destination path to store the resource.</param>
        /// <param name="filename">Name of file to find and copy.</param>
        /// <returns>True if the file could be copied, false otherwise.</returns>
        public static bool CopyResource(string sourceDirectory, string destinationDirectory, string filename)
        {
            try
            {
                if (!Directory.Exists(destinationDirectory))
                {
                    Directory.CreateDirectory(destinationDirectory);
                }

                string destFile = Path.Combine(destinationDirectory, filename);

                // An existing destination file is never overwritten. A false result therefore also
                // covers "already present", not only failure.
                if (File.Exists(destFile))
                {
                    return false;
                }

                // This is checked after the destination folder is created, so that folder may
                // exist even when nothing was copied.
                if (string.IsNullOrEmpty(sourceDirectory))
                {
                    return false;
                }

                string sourceFile = Path.Combine(sourceDirectory, filename);

                File.Copy(sourceFile, destFile);

                return true;
            }
            catch
            {
                // Any exception, such as a missing source file or an invalid path, is reported as
                // false, with no detail kept.
                return false;
            }
        }
    }
}
