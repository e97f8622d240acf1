/*
 * Loads every .xml file from the virtual file system root once, at construction, into an in-memory
 * list of parsed documents. A file that can't be read or parsed is logged and skipped, so the list
 * holds only documents that loaded. Callers then take either all documents or those under a folder
 * prefix. The same XDocument instances are handed out each time, and CurrentLanguage is a plain
 * settable value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Assets.BelnoFen.GameEngine.Common.Logging;
using Assets.BelnoFen.GameEngine.Common.VirtualFileSystem;
using Assets.BelnoFen.Scripts;

namespace Assets.BelnoFen.GameEngine.Common.Xml
{
    /// <summary>
    /// The documents are shared: localization writes the localized texts into them before the parsers read them.
    /// </summary>
    public class XmlFilesProvider
    {
        private const string XmlExtension = ".xml";

        private readonly IFileSystemProvider fileSystemProvider;

        private readonly List<XmlFile> files = new List<XmlFile>();

        public XmlFilesProvider(IFileSystemProvider fileSystemProvider)
        {
            this.fileSystemProvider = fileSystemProvider;

            foreach (var virtualFile in fileSystemProvider.GetFolder(string.Empty, XmlExtension))
            {
                try
                {
                    var content = fileSystemProvider.LoadFileContent(virtualFile);
                    using (var reader = new StringReader(content))
                    {
                        // SetLineInfo makes every node carry its line and column position in the
                        // source text.
                        var xDocument = XDocument.Load(reader, LoadOptions.SetLineInfo);
                        this.files.Add(new XmlFile(virtualFile, xDocument));
                    }
                }
                catch (Exception ex)
                {
                    // Only the exception message is logged, and loading continues with the next
                    // file.
                    Global.Logger.Write($"Unable to load XML file \"{virtualFile}\": {ex.Message}", LogSeverity.Error);
                }
            }
        }

        public string CurrentLanguage { get; set; }

        public IEnumerable<XmlFile> GetAllFiles()
        {
            // Returns the internal list itself, not a copy.
            return this.files;
        }

        public XmlFile[] GetFolder(string folderPath)
        {
            var folder = this.fileSystemProvider.NormalizePath(folderPath ?? string.Empty);
            // A trailing separator is added so that a folder named music matches only paths inside
            // it and not a sibling such as musicbox; a null or empty path stays empty and matches
            // every file.
            if (folder.Length > 0
                && folder[folder.Length - 1] != this.fileSystemProvider.PathCharSeparator)
            {
                folder += this.fileSystemProvider.PathCharSeparator;
            }

            // The prefix match ignores case, and each call builds a new array.
            return this.files
                       .Where(f => f.VirtualFile.Path.StartsWith(folder, StringComparison.OrdinalIgnoreCase))
                       .ToArray();
        }

        public class XmlFile
        {
            public XmlFile(VirtualFile virtualFile, XDocument xDocument)
            {
                this.VirtualFile = virtualFile;
                this.XDocument = xDocument;
            }

            public VirtualFile VirtualFile { get; }

            public XDocument XDocument { get; }
        }
    }
}
