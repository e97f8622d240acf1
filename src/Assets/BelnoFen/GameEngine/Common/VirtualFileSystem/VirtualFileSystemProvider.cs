/*
 * Mounts a core zip and then the mod zips into one case-insensitive path index, where a later
 * pack's file replaces an earlier file with the same path. Reads go back to the pack recorded for
 * each file. Construction opens and indexes the packs in order, then computes the total size and a
 * CRC-32 over each file's mod name, lower-cased path, entry CRC and size, in sorted path order.
 * Paths are normalized the same way everywhere: backslashes become slashes, empty and "." segments
 * are dropped, and a trailing folder mark is kept. Dispose closes every archive, and reads after
 * that throw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Assets.BelnoFen.GameEngine.Common.Helpers;
using BelnoFen.GameEngine.Common.Extensions;

namespace Assets.BelnoFen.GameEngine.Common.VirtualFileSystem
{
    public class VirtualFileSystemProvider : IFileSystemProvider
    {
        private const char Separator = '/';

        /// <summary>
        /// Lookup table for the byte-at-a-time reflected CRC-32 used in UpdateCrc.
        /// </summary>
        private static readonly uint[] CrcTable = CreateCrcTable();

        /// <summary>
        /// Keyed by normalized path and compared case-insensitively, so "Data/A.xml" and
        /// "data/a.xml" are one entry.
        /// </summary>
        private readonly Dictionary<string, VirtualFile> files =
            new Dictionary<string, VirtualFile>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Slot 0 holds the core pack, then the mods in the order given. VirtualFile.PackIndex
        /// points into this array.
        /// </summary>
        private readonly Pack[] packs;

        private bool isDisposed;

        public VirtualFileSystemProvider(string coreModPath, string[] modsPaths)
        {
            this.CurrentCoreModPath = coreModPath;
            this.CurrentModsPacksPaths = modsPaths;

            // The core comes first so that any mod can override its files.
            var allPaths = new[] { coreModPath }.Concat(this.CurrentModsPacksPaths).ToArray();
            this.packs = new Pack[allPaths.Length];

            // On failure, the packs already opened are closed and the error is rethrown. Slots
            // that were never filled stay null and are skipped by Dispose.
            try
            {
                for (var i = 0; i < allPaths.Length; i++)
                {
                    this.packs[i] = new Pack(allPaths[i]);
                    this.IndexPack(i);
                }
            }
            catch
            {
                this.Dispose();
                throw;
            }

            this.ComputeTotals();
        }

        public uint Crc { get; private set; }

        public string CurrentCoreModPath { get; }

        public string[] CurrentModsPacksPaths { get; }

        public char PathCharSeparator
        {
            get { return Separator; }
        }

        public long TotalSize { get; private set; }

        public void Dispose()
        {
            // Repeated calls do nothing.
            if (this.isDisposed)
            {
                return;
            }

            this.isDisposed = true;
            foreach (var pack in this.packs)
            {
                pack?.Dispose();
            }

            this.files.Clear();
        }

        /// <summary>
        /// Returns null for a null or empty path or a missing file. A path ending in a slash never
        /// matches, because folder entries are not indexed.
        /// </summary>
        public VirtualFile GetFile(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            return this.files.TryGetValue(this.NormalizePath(path), out var file)
                       ? file
                       : null;
        }

        /// <summary>
        /// Uses a prefix match on the folder plus '/', so "data" does not match "database/x". Files
        /// in subfolders are included, an empty path lists everything, and the extension is a
        /// case-insensitive suffix of Name, such as ".xml". Results are sorted by path.
        /// </summary>
        public VirtualFile[] GetFolder(string path, string extension = null)
        {
            var folder = this.NormalizePath(path ?? string.Empty);
            if (folder.Length > 0
                && folder[folder.Length - 1] != Separator)
            {
                folder += Separator;
            }

            return this.files.Values
                       .Where(f => f.Path.StartsWith(folder, StringComparison.OrdinalIgnoreCase)
                                   && (string.IsNullOrEmpty(extension)
                                       || f.Name.EndsWith(extension, StringComparison.OrdinalIgnoreCase)))
                       .OrderBy(f => f.Path, StringComparer.OrdinalIgnoreCase)
                       .ToArray();
        }

        public byte[] LoadFileBytes(VirtualFile file)
        {
            if (this.isDisposed)
            {
                throw new ObjectDisposedException(nameof(VirtualFileSystemProvider));
            }

            // Reads from the pack that won the index for this path.
            return this.packs[file.PackIndex].ReadAllBytes(file.Path);
        }

        public string LoadFileContent(VirtualFile file)
        {
            return StringHelper.GetUtf8StringWithoutBOM(this.LoadFileBytes(file));
        }

        public string NormalizePath(string path)
        {
            return Normalize(path);
        }

        /// <summary>
        /// Example: "\Data\.\Music//a.ogg" becomes "Data/Music/a.ogg" and "sounds\" becomes
        /// "sounds/". Both "" and "/" give "", with no mark because the result is empty. ".."
        /// segments stay as they are, and null stays null.
        /// </summary>
        private static string Normalize(string path)
        {
            if (path == null)
            {
                return null;
            }

            var parts = path.Replace('\\', Separator)
                            .Split(new[] { Separator }, StringSplitOptions.RemoveEmptyEntries)
                            .Where(p => p != ".");
            var result = string.Join(Separator.ToString(), parts);
            if (path.Length > 0
                && result.Length > 0
                && (path[path.Length - 1] == Separator || path[path.Length - 1] == '\\'))
            {
                // keep the folder mark
                result += Separator;
            }

            return result;
        }

        private static uint[] CreateCrcTable()
        {
            var table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                // Shifts the byte value right eight times, xoring in the constant whenever the low
                // bit is set.
                var c = n;
                for (var k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0
                            ? 0xEDB88320u ^ (c >> 1)
                            : c >> 1;
                }

                table[n] = c;
            }

            return table;
        }

        /// <summary>
        /// Does no inversion itself. ComputeTotals starts from all ones and inverts at the end.
        /// </summary>
        private static uint UpdateCrc(uint crc, byte[] bytes)
        {
            foreach (var b in bytes)
            {
                crc = CrcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            }

            return crc;
        }

        private void ComputeTotals()
        {
            uint crc = 0xFFFFFFFFu;
            long totalSize = 0;
            // Sorting makes the result independent of dictionary order. Only files that won the
            // index are hashed and counted, so overridden files add nothing.
            foreach (var file in this.files.Values.OrderBy(f => f.Path, StringComparer.OrdinalIgnoreCase))
            {
                // The stamp is the zip's stored CRC-32 for the entry, so content changes alter the
                // result without the data being read.
                var stamp = this.packs[file.PackIndex].GetStamp(file.Path);
                crc = UpdateCrc(crc, Encoding.UTF8.GetBytes(file.ModName + ":" + file.Path.ToLowerInvariant()));
                // BitConverter uses the machine's byte order, so the same packs can give different
                // values on hosts with a different byte order.
                crc = UpdateCrc(crc, BitConverter.GetBytes(stamp));
                crc = UpdateCrc(crc, BitConverter.GetBytes(file.Size));
                totalSize += file.Size;
            }

            this.Crc = crc ^ 0xFFFFFFFFu;
            this.TotalSize = totalSize;
        }

        private void IndexPack(int packIndex)
        {
            var pack = this.packs[packIndex];
            foreach (var entry in pack.ListFiles())
            {
                // Entry keys are already normalized by Pack. Directory entries, which end in '/',
                // and empty names are skipped.
                var path = Normalize(entry.Key);
                if (path.Length == 0
                    || path[path.Length - 1] == Separator)
                {
                    continue;
                }

                // the later pack overrides the file of the earlier one
                this.files[path] = new VirtualFile(pack.Name, path, packIndex, entry.Value);
            }
        }

        /// <summary>
        /// One open zip, with its entries keyed by normalized name and compared case-insensitively.
        /// When two entries normalize to the same name, the later one wins.
        /// </summary>
        private sealed class Pack : IDisposable
        {
            private readonly ZipArchive archive;

            private readonly Dictionary<string, ZipArchiveEntry> entries =
                new Dictionary<string, ZipArchiveEntry>(StringComparer.OrdinalIgnoreCase);

            private readonly object syncRoot = new object();

            public Pack(string path)
            {
                // The pack name is the file name without its extension: "mods/Core.zip" gives
                // "Core".
                this.Name = Path.GetFileNameWithoutExtension(path);
                this.archive = ZipFile.OpenRead(path);
                foreach (var entry in this.archive.Entries)
                {
                    this.entries[Normalize(entry.FullName)] = entry;
                }
            }

            public string Name { get; }

            public void Dispose()
            {
                // Takes the read lock, so the archive is never closed in the middle of a read.
                lock (this.syncRoot)
                {
                    this.archive.Dispose();
                }
            }

            public long GetStamp(string path)
            {
                // Throws KeyNotFoundException for a path that is not in this pack.
                return this.entries[path].Crc32;
            }

            public IEnumerable<KeyValuePair<string, long>> ListFiles()
            {
                // A snapshot list of normalized names with their uncompressed lengths.
                return this.entries.Select(e => new KeyValuePair<string, long>(e.Key, e.Value.Length)).ToList();
            }

            public byte[] ReadAllBytes(string path)
            {
                // ZipArchive is not thread-safe: audio and data may be read from background threads
                lock (this.syncRoot)
                {
                    var entry = this.entries[path];
                    using (var stream = entry.Open())
                    {
                        // Reads exactly the entry's uncompressed length.
                        return stream.ReadAllBytes(entry.Length);
                    }
                }
            }
        }
    }
}
