using System;

namespace Assets.BelnoFen.GameEngine.Common.VirtualFileSystem
{
    /// <summary>
    /// Read-only file system made of data packs: the core pack and the mods packs on top of it.
    /// Paths are relative to the pack root (like "data/languages/ui.en_us.txt") and are case-insensitive.
    /// </summary>
    public interface IFileSystemProvider : IDisposable
    {
        /// <summary>
        /// Checksum of all the files content visible in the file system (changes when any pack changes).
        /// </summary>
        uint Crc { get; }

        string CurrentCoreModPath { get; }

        string[] CurrentModsPacksPaths { get; }

        char PathCharSeparator { get; }

        /// <summary>
        /// Total size in bytes of all the files visible in the file system.
        /// </summary>
        long TotalSize { get; }

        /// <summary>
        /// Gets the file by its path, or null if there is no such file.
        /// </summary>
        VirtualFile GetFile(string path);

        /// <summary>
        /// Gets all the files in the folder (and its sub-folders) with the specified extension (all files if null or empty).
        /// </summary>
        VirtualFile[] GetFolder(string path, string extension = null);

        byte[] LoadFileBytes(VirtualFile file);

        string LoadFileContent(VirtualFile file);

        string NormalizePath(string path);
    }
}
