/*
 * Wraps a file path taken from XML data and resolves it through the global file system provider on
 * every call. FullPath, IsAvailable and GetFile each look the file up again rather than caching
 * it.
 */
using Assets.BelnoFen.GameEngine.Common.VirtualFileSystem;
using Assets.BelnoFen.Scripts;

namespace Assets.BelnoFen.GameEngine.Common.Xml
{
    public abstract class BaseXmlFileResource
    {
        protected BaseXmlFileResource(string localPath)
        {
            // Trimmed once here, so lookups and ToString all use the path without surrounding
            // whitespace.
            this.LocalPath = localPath.Trim();
        }

        public string LocalPath { get; }

        public string FullPath
        {
            get
            {
                // Falls back to LocalPath when no provider is set or no file is found.
                var file = this.GetFile();
                return file != null
                           ? file.ToString()
                           : this.LocalPath;
            }
        }

        public VirtualFile GetFile()
        {
            return Global.FileSystemProvider?.GetFile(this.LocalPath);
        }

        public bool IsAvailable()
        {
            return this.GetFile() != null;
        }

        public override string ToString()
        {
            return this.LocalPath;
        }
    }
}
