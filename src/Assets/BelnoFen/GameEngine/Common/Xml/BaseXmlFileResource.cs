using Assets.BelnoFen.GameEngine.Common.VirtualFileSystem;
using Assets.BelnoFen.Scripts;

namespace Assets.BelnoFen.GameEngine.Common.Xml
{
    /// <summary>
    /// A file of the virtual file system named by an XML object (a sound, a music track...).
    /// </summary>
    public abstract class BaseXmlFileResource
    {
        protected BaseXmlFileResource(string localPath)
        {
            this.LocalPath = localPath.Trim();
        }

        /// <summary>
        /// The path of the file in the virtual file system, as written in the XML.
        /// </summary>
        public string LocalPath { get; }

        /// <summary>
        /// The path with the pack the file is taken from, e.g. "core:data/music/main_menu.ogg" (the local path if not found).
        /// </summary>
        public string FullPath
        {
            get
            {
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
