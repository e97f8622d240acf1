/*
 * Contract for a disposable file source: look up files, list folders, read bytes or text,
 * normalize paths, and report the total size and a CRC.
 */
using System;

namespace Assets.BelnoFen.GameEngine.Common.VirtualFileSystem
{
    public interface IFileSystemProvider : IDisposable
    {
        uint Crc { get; }

        string CurrentCoreModPath { get; }

        string[] CurrentModsPacksPaths { get; }

        char PathCharSeparator { get; }

        long TotalSize { get; }

        VirtualFile GetFile(string path);

        VirtualFile[] GetFolder(string path, string extension = null);

        byte[] LoadFileBytes(VirtualFile file);

        string LoadFileContent(VirtualFile file);

        string NormalizePath(string path);
    }
}
