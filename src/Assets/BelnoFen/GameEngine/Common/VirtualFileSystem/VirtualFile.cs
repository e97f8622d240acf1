namespace Assets.BelnoFen.GameEngine.Common.VirtualFileSystem
{
    /// <summary>
    /// A file of the virtual file system: its path in the pack and the pack (mod) it comes from.
    /// </summary>
    public class VirtualFile
    {
        public VirtualFile(string modName, string path, int packIndex, long size)
        {
            this.ModName = modName;
            this.Path = path;
            this.PackIndex = packIndex;
            this.Size = size;

            var separatorIndex = path.LastIndexOf('/');
            this.Name = separatorIndex >= 0
                            ? path.Substring(separatorIndex + 1)
                            : path;

            var extensionIndex = this.Name.LastIndexOf('.');
            this.NameWithoutExtension = extensionIndex > 0
                                            ? this.Name.Substring(0, extensionIndex)
                                            : this.Name;
        }

        /// <summary>
        /// Name of the pack the file is taken from (e.g. "core").
        /// </summary>
        public string ModName { get; }

        /// <summary>
        /// File name with extension.
        /// </summary>
        public string Name { get; }

        public string NameWithoutExtension { get; }

        /// <summary>
        /// Normalized path in the pack, e.g. "data/sounds/sound_ui.xml".
        /// </summary>
        public string Path { get; }

        /// <summary>
        /// Index of the pack in the file system's packs list (0 is the core pack).
        /// </summary>
        public int PackIndex { get; }

        public long Size { get; }

        public override string ToString()
        {
            return this.ModName + ":" + this.Path;
        }
    }
}
