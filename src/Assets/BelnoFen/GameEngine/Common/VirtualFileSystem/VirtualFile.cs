/*
 * An immutable record of one file: its pack's mod name, normalized path, pack index and size, with
 * the name parts split out of the path.
 */
namespace Assets.BelnoFen.GameEngine.Common.VirtualFileSystem
{
    public class VirtualFile
    {
        public VirtualFile(string modName, string path, int packIndex, long size)
        {
            this.ModName = modName;
            this.Path = path;
            this.PackIndex = packIndex;
            this.Size = size;

            // Splits on '/' only. "data/a.b.xml" gives the Name "a.b.xml" and the
            // NameWithoutExtension "a.b". A leading dot, as in ".cfg", keeps the whole name
            // because the index must be above 0.
            var separatorIndex = path.LastIndexOf('/');
            this.Name = separatorIndex >= 0
                            ? path.Substring(separatorIndex + 1)
                            : path;

            var extensionIndex = this.Name.LastIndexOf('.');
            this.NameWithoutExtension = extensionIndex > 0
                                            ? this.Name.Substring(0, extensionIndex)
                                            : this.Name;
        }

        public string ModName { get; }

        public string Name { get; }

        public string NameWithoutExtension { get; }

        public string Path { get; }

        public int PackIndex { get; }

        public long Size { get; }

        public override string ToString()
        {
            return this.ModName + ":" + this.Path;
        }
    }
}
