/*
 * Static wrappers around System.IO file and directory calls. They create missing parent
 * directories, clear the read-only attribute before deleting, and pass access-denied errors to
 * AskToElevateRights before rethrowing them. Other failures go through WillReleaseLockedFile,
 * which decides whether the same call is retried. Alongside these, the class lists files relative
 * to a root, copies folder trees, prunes empty directories, sums sizes and reports free drive
 * space.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Assets.BelnoFen.GameEngine.Common.Logging;
using Assets.BelnoFen.Scripts;

namespace Assets.BelnoFen.GameEngine.Common.Helpers
{
    public static class FileHelper
    {
        public static void CopyFile(string pathFrom, string pathTo, bool overwrite)
        {
            // The target's directory is created before the try block, so a failure there is
            // reported by CreateDirectoryIfNotExists.
            var directory = Path.GetDirectoryName(pathTo);
            CreateDirectoryIfNotExists(directory);

            try
            {
                // Without overwrite, an existing target is left as is and the method returns
                // quietly instead of letting File.Copy throw.
                if (!overwrite
                    && File.Exists(pathTo))
                {
                    return;
                }

                File.Copy(pathFrom, pathTo, overwrite);
            }
            catch (UnauthorizedAccessException exception)
            {
                AskToElevateRights(pathTo);
                throw exception;
            }
            catch (Exception ex)
            {
                // A missing source is rethrown directly, without the locked-file check.
                if (ex is FileNotFoundException)
                {
                    throw;
                }

                if (WillReleaseLockedFile(pathFrom) || WillReleaseLockedFile(pathTo))
                {
                    // retry
                    CopyFile(pathFrom, pathTo, overwrite);
                }

                throw;
            }
        }

        /// <summary>
        ///     Create or overwrite file.
        /// </summary>
        public static FileStream Create(string path)
        {
            // Deleting first also clears a read-only attribute that would make File.Create fail.
            // The parent directory is not created here.
            DeleteFileIfExists(path);
            return File.Create(path);
        }

        public static void CreateDirectoryIfNotExists(string path)
        {
            try
            {
                if (!Directory.Exists(path))
                {
                    // Directory.CreateDirectory also creates every missing intermediate directory.
                    Directory.CreateDirectory(path);
                }
            }
            catch (UnauthorizedAccessException exception)
            {
                AskToElevateRights(path);
                throw exception;
            }
        }

        public static void DeleteDirectoryIfEmpty(string path)
        {
            if (!Directory.Exists(path))
            {
                return;
            }

            var directoryInfo = new DirectoryInfo(path);
            // GetFileSystemInfos counts both files and subdirectories, and Delete without the
            // recursive flag removes only an empty directory.
            if (directoryInfo.GetFileSystemInfos().Length == 0)
            {
                directoryInfo.Delete();
            }
        }

        public static void DeleteDirectoryIfExists(string path)
        {
            if (!Directory.Exists(path))
            {
                return;
            }

            try
            {
                // The recursive flag removes the whole tree with its files.
                Directory.Delete(path, true);
            }
            catch (UnauthorizedAccessException exception)
            {
                AskToElevateRights(path);
                throw exception;
            }
            catch
            {
                if (WillReleaseLockedFile(path))
                {
                    // retry
                    DeleteDirectoryIfExists(path);
                    return;
                }

                throw;
            }
        }

        /// <summary>
        /// The given directory itself is never deleted, only subdirectories that are left empty.
        /// Any error stops the pass and is logged rather than thrown.
        /// </summary>
        public static void DeleteEmptySubDirectoriesInDirectory(string installationDirectoryPathAbsolute)
        {
            try
            {
                foreach (var subdirectory in new DirectoryInfo(installationDirectoryPathAbsolute).GetDirectories())
                {
                    DeleteDirectoriesRecursive(subdirectory);
                }
            }
            catch (Exception exception)
            {
                Global.Logger.LogException(
                    exception,
                    "Error while deleting empty subdirectories at \"" + installationDirectoryPathAbsolute + "\"");
            }
        }

        public static void DeleteFileIfExists(string path)
        {
            if (!File.Exists(path))
            {
                return;
            }

            try
            {
                // File.Delete refuses read-only files, so the attributes are reset to Normal
                // first.
                File.SetAttributes(path, FileAttributes.Normal);
                File.Delete(path);
            }
            catch (UnauthorizedAccessException exception)
            {
                AskToElevateRights(path);
                throw exception;
            }
            catch
            {
                if (WillReleaseLockedFile(path))
                {
                    // retry
                    DeleteFileIfExists(path);
                    return;
                }

                throw;
            }
        }

        public static long GetDirectorySize(string path)
        {
            if (!Directory.Exists(path))
            {
                return 0L;
            }

            // Sums the lengths of every file in the tree; a missing directory counts as 0 bytes.
            return new DirectoryInfo(path).GetFiles("*.*", SearchOption.AllDirectories).Sum(file => file.Length);
        }

        public static long GetFileSize(string path)
        {
            if (!File.Exists(path))
            {
                // Unlike GetDirectorySize, a missing file is an error rather than zero.
                throw new Exception("File not exists: " + path);
            }

            return new FileInfo(path).Length;
        }

        /// <summary>
        /// Not recursive. Relative names are made by cutting path.Length characters, so the leading
        /// separator is kept when path has no trailing one. For example, path C:\cache with entry
        /// C:\cache\a.txt gives \a.txt, while C:\cache\ gives a.txt.
        /// </summary>
        public static string[] GetFilesAtDirectory(string path)
        {
            var filesPath = Directory.GetFileSystemEntries(path, "*.*");

            var files = filesPath
                .Where(e => !((File.GetAttributes(e) & FileAttributes.Directory) == FileAttributes.Directory)) // exclude directories
                .Select(s => s.Substring(path.Length))
                .ToArray();
            return files;
        }

        /// <summary>
        /// rootPath stays fixed through the recursion while path descends, so every entry is
        /// relative to the root. Results are appended to the caller's list, and directories
        /// themselves are not added.
        /// </summary>
        public static void GetFilesAtDirectoryRecursive(string rootPath, string path, List<string> filesList)
        {
            var filesPath = Directory.GetFileSystemEntries(path, "*.*");

            foreach (var filePath in filesPath)
            {
                if ((File.GetAttributes(filePath) & FileAttributes.Directory) != FileAttributes.Directory)
                {
                    filesList.Add(filePath.Substring(rootPath.Length));
                    continue;
                }

                // continue recursively
                GetFilesAtDirectoryRecursive(rootPath, filePath, filesList);
            }
        }

        public static void MoveFile(string pathFrom, string pathTo, bool overwrite)
        {
            // Checked first, so a missing source raises FileNotFoundException before any directory
            // is created.
            if (!File.Exists(pathFrom))
            {
                throw new FileNotFoundException("File not found", pathFrom);
            }

            try
            {
                var directory = Path.GetDirectoryName(pathTo);
                CreateDirectoryIfNotExists(directory);
                // File.Move fails when the target exists, so overwrite deletes it first. Without
                // overwrite, an existing target makes the move throw.
                if (overwrite)
                {
                    DeleteFileIfExists(pathTo);
                }

                File.Move(pathFrom, pathTo);
            }
            catch (UnauthorizedAccessException exception)
            {
                AskToElevateRights(pathTo);
                throw exception;
            }
            catch
            {
                if (WillReleaseLockedFile(pathFrom) || WillReleaseLockedFile(pathTo))
                {
                    // retry
                    MoveFile(pathFrom, pathTo, overwrite);
                    return;
                }

                throw;
            }
        }

        public static FileStream Open(string path, FileMode mode)
        {
            try
            {
                return File.Open(path, mode);
            }
            catch (UnauthorizedAccessException exception)
            {
                AskToElevateRights(path);
                throw exception;
            }
            catch
            {
                if (WillReleaseLockedFile(path))
                {
                    //retry
                    return Open(path, mode);
                }

                throw;
            }
        }

        public static FileStream OpenRead(string path)
        {
            try
            {
                return File.OpenRead(path);
            }
            catch (UnauthorizedAccessException exception)
            {
                AskToElevateRights(path);
                throw exception;
            }
            catch
            {
                if (WillReleaseLockedFile(path))
                {
                    // retry
                    return OpenRead(path);
                }

                throw;
            }
        }

        /// <summary>
        /// Leaves an empty directory; any previous contents are removed first.
        /// </summary>
        public static void OverwriteDirectory(string path)
        {
            DeleteDirectoryIfExists(path);
            try
            {
                Directory.CreateDirectory(path);
            }
            catch (UnauthorizedAccessException exception)
            {
                AskToElevateRights(path);
                throw exception;
            }
        }

        public static string ReadAllText(string path)
        {
            return File.ReadAllText(path, Encoding.UTF8);
        }

        public static void WriteAllBytes(string path, byte[] content)
        {
            // Deleting first clears a read-only target; the parent directory is created
            // afterwards.
            DeleteFileIfExists(path);
            CreateDirectoryIfNotExists(Path.GetDirectoryName(path));

            try
            {
                File.WriteAllBytes(path, content);
            }
            catch (UnauthorizedAccessException exception)
            {
                AskToElevateRights(path);
                throw exception;
            }
        }

        public static void WriteAllText(string path, string content)
        {
            DeleteFileIfExists(path);
            CreateDirectoryIfNotExists(Path.GetDirectoryName(path));

            try
            {
                // Encoding.UTF8 writes a byte-order mark at the start of the file.
                File.WriteAllText(path, content, Encoding.UTF8);
            }
            catch (UnauthorizedAccessException exception)
            {
                AskToElevateRights(path);
                throw exception;
            }
        }

        private static void AskToElevateRights(string path)
        {
        }

        /// <summary>
        /// Post-order: children are handled first, and the method returns true only when d itself
        /// was deleted. The &amp;= operator still calls the recursion for every child after a
        /// false, so every branch is pruned. Example: if child A is empty and child B holds a file,
        /// A is deleted, B is kept, and d is kept because B remains.
        /// </summary>
        private static bool DeleteDirectoriesRecursive(DirectoryInfo d)
        {
            var deletedAllSubdirectories = true;

            var subdirectories = d.GetDirectories();
            foreach (var subdirectory in subdirectories)
            {
                deletedAllSubdirectories &= DeleteDirectoriesRecursive(subdirectory);
            }

            if (deletedAllSubdirectories && (d.GetFiles().Length == 0))
            {
                d.Delete();
                return true;
            }

            return false;
        }

        private static bool WillReleaseLockedFile(string path)
        {
            return false;
        }

        /// <summary>
        /// A missing source does nothing. Relative paths from GetFilesAtDirectoryRecursive are
        /// joined by plain string concatenation, so both roots need the same trailing-separator
        /// form. For example, pathFrom D:\src and pathTo D:\dst turn D:\src\sub\a.txt into
        /// \sub\a.txt and copy it to D:\dst\sub\a.txt. Per-file failures are logged and copying
        /// continues, and CopyFile creates each subdirectory.
        /// </summary>
        public static void CopyFolder(string pathFrom, string pathTo, bool overwrite)
        {
            if (!Directory.Exists(pathFrom))
            {
                return;
            }

            CreateDirectoryIfNotExists(pathTo);

            var files = new List<string>();
            GetFilesAtDirectoryRecursive(pathFrom, pathFrom, files);

            foreach (var file in files)
            {
                try
                {
                    CopyFile(pathFrom + file, pathTo + file, overwrite);
                }
                catch (Exception ex)
                {
                    Global.Logger.LogException(ex, "Unable to copy file");
                }
            }
        }

        [Obsolete("Not tested, not works in Unity 5")]
        public static string GetFreeSpaceReport()
        {
            var sb = new StringBuilder();

            // think about a method to replace it - there is no .NET methods that are windows independent and allows to get such data
            var drives = DriveInfo.GetDrives();
            var count = drives.Length;
            for (var index = 0; index < count; index++)
            {
                var drive = drives[index];
                // TotalFreeSpace in bytes divided by 1048576 (1024 × 1024) gives mebibytes with up
                // to two decimals; for example, 5368709120 bytes becomes 5120.
                sb.Append(drive.Name).Append(" (").Append((drive.TotalFreeSpace / 1.048576E+06)
                    .ToString("0.##")).Append(")");
                // Drives are joined with a comma, with none after the last.
                if (index < count - 1)
                {
                    sb.Append(", ");
                }
            }

            return sb.ToString();
        }
    }
}
