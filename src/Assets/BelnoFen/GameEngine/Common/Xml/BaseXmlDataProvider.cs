/*
 * Base for the classes that load XML data objects and index them for lookup. A subclass supplies
 * the parsed objects through ReloadData. Reload then decides whether validation runs, assigns
 * numeric ids, builds the per-type tables and logs a summary. Validation state is shared through
 * the global Global.ValidateXmls flag, which parsers read while ReloadData runs. A marker file in
 * the cache folder, named after the data's total size and CRC, records that this exact data set
 * once validated cleanly, so later loads skip validation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Assets.BelnoFen.GameEngine.Common.Helpers;
using Assets.BelnoFen.GameEngine.Common.Logging;
using Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects;
using Assets.BelnoFen.Scripts;

namespace Assets.BelnoFen.GameEngine.Common.Xml
{
    public abstract class BaseXmlDataProvider
    {
        protected readonly XmlFilesProvider xmlFilesProvider;

        protected BaseXmlDataProvider(XmlFilesProvider xmlFilesProvider)
        {
            this.xmlFilesProvider = xmlFilesProvider;
        }

        public bool IsLoadedWithoutErrors { get; private set; }

        public XmlFilesProvider XmlFilesProvider
        {
            get { return this.xmlFilesProvider; }
        }

        /// <summary>
        /// Filled by SetupIds and keyed by sequential numeric ids starting at 1, in the order
        /// ReloadData returned the objects.
        /// </summary>
        public IDictionary<uint, BaseXmlObject> AllObjects { get; protected set; }

        /// <summary>
        /// Also filled by SetupIds: the runtime type of each object, then its string ID within that
        /// type; null until the first Reload.
        /// </summary>
        public Dictionary<Type, Dictionary<string, BaseXmlObject>> ObjectsByType { get; private set; }

        /// <summary>
        /// Throws for any id SetupIds did not assign, including 0, which is never handed out.
        /// </summary>
        public BaseXmlObject FindByXmlTypeId(uint id)
        {
            BaseXmlObject dataObject;
            if (this.AllObjects.TryGetValue(id, out dataObject))
            {
                return dataObject;
            }
            throw new Exception("XmlObject unknown: id=" + id);
        }

        /// <summary>
        /// Subclasses return the combined object list; both out lists must be non-null because
        /// Reload reads their Count.
        /// </summary>
        protected abstract List<BaseXmlObject> ReloadData(
            out IList<string> err,
            out IList<string> warns);

        protected void Reload()
        {
            // The size and CRC go into the marker name, so any change to the data gives a new name
            // and turns validation back on.
            var crc = Global.FileSystemProvider.Crc;
            var length = Global.FileSystemProvider.TotalSize;
            var cacheFilePath = Path.Combine(
                Global.CacheRootPath,
                $"mods_validation_{this.GetType().Name}_size{length}_crc{crc}.cache");

            // Must be set before ReloadData, because parsers check this global flag per file to
            // decide whether to run reflection validation.
            Global.ValidateXmls = !File.Exists(cacheFilePath);

            Global.Logger.Write(
                $"Reloading XML data for {this.GetType().Name}. Data validation is: {(Global.ValidateXmls ? "enabled" : "disabled")}",
                LogSeverity.Important);

            IList<string> parsingErrorsList, parsingWarningsList;
            var allObjects = ReloadData(out parsingErrorsList, out parsingWarningsList);

            this.IsLoadedWithoutErrors = parsingErrorsList.Count == 0
                                         && parsingWarningsList.Count == 0;

            // SetupIds has to run before ReportResults, which iterates ObjectsByType to count the
            // loaded objects per type.
            this.SetupIds(allObjects);

            this.ReportResults(parsingErrorsList, parsingWarningsList);

            // The marker is written only after a validated run with no errors and no warnings, so
            // a load with problems keeps validation on next time.
            if (Global.ValidateXmls
                && this.IsLoadedWithoutErrors)
            {
                // loaded without errors - disable the validation
                Global.ValidateXmls = false;

                if (!File.Exists(cacheFilePath))
                {
                    // no cache file exists - create one to mark success
                    FileHelper.CreateDirectoryIfNotExists(Path.GetDirectoryName(cacheFilePath));
                    // Only the file's existence is checked, so an empty file is enough; Close
                    // releases the handle that File.Create opens.
                    File.Create(cacheFilePath).Close();
                }
            }
        }

        /// <summary>
        /// Builds one log entry with the overall result and a count per type, plus the numbered
        /// errors and then warnings on failure. That same text is kept in LoadingErrorReport, which
        /// is null after a clean load.
        /// </summary>
        private void ReportResults(IList<string> parsingErrorsList, IList<string> parsingWarningsList)
        {
            var isSuccess = parsingErrorsList.Count == 0
                            && parsingWarningsList.Count == 0;

            var errorsStringBuilder = new StringBuilder();
            if (parsingErrorsList.Count > 0)
            {
                errorsStringBuilder.AppendLine("Parsing errors:");

                for (var i = 0; i < parsingErrorsList.Count; i++)
                {
                    errorsStringBuilder.AppendLine($"*{i + 1}) {parsingErrorsList[i]}");
                }
            }

            if (parsingWarningsList.Count > 0)
            {
                if (parsingErrorsList.Count > 0)
                {
                    // if we have errors - output additional new line before warnings
                    errorsStringBuilder.AppendLine();
                }

                errorsStringBuilder.AppendLine("Parsing warnings:");

                for (var i = 0; i < parsingWarningsList.Count; i++)
                {
                    errorsStringBuilder.AppendLine($"*{i + 1}) {parsingWarningsList[i]}");
                }
            }


            var logStringBuilder = new StringBuilder("Xml data loading result: ");
            logStringBuilder.AppendLine(isSuccess
                                            ? "success"
                                            : parsingErrorsList.Count > 0
                                                  ? "with errors"
                                                  : "with warnings");
            logStringBuilder.AppendLine("Loaded objects types:");
            foreach (var objectForType in this.ObjectsByType)
            {
                // Type names are lowercased, every "xml" is removed and an "s" is appended, so
                // XmlLanguageDefinition is reported as "languagedefinitions".
                logStringBuilder.Append(
                        objectForType.Key.Name.ToLowerInvariant().Replace("xml", string.Empty) + 's')
                    .Append(": ")
                    .AppendLine(objectForType.Value.Count.ToString(CultureInfo.InvariantCulture));
            }

            if (!isSuccess)
            {
                logStringBuilder.AppendLine().AppendLine();
                logStringBuilder.AppendLine(errorsStringBuilder.ToString());
            }

            this.LoadingErrorReport = !isSuccess
                                          ? logStringBuilder.ToString()
                                          : null;
            Global.Logger.Write(logStringBuilder.ToString(),
                                isSuccess
                                    ? LogSeverity.Important
                                    : LogSeverity.Error);
        }

        public string LoadingErrorReport { get; private set; }

        private void SetupIds(List<BaseXmlObject> allObjects)
        {
            // Grouping uses the runtime type, so each subclass gets its own table; ToDictionary
            // throws if two objects of the same type share an ID.
            this.ObjectsByType = allObjects
                .GroupBy(o => o.GetType())
                .ToDictionary(g => g.Key, g => g.ToDictionary(p => p.ID, p => p));

            this.AllObjects = new Dictionary<uint, BaseXmlObject>();

            // Ids follow list order: three objects get 1, 2 and 3, and a reload reassigns them
            // from scratch.
            var xmlIdCounter = 1u;
            foreach (var xmlObject in allObjects)
            {
                xmlObject.XmlTypeId = new XmlTypeId(xmlIdCounter, xmlObject);
                this.AllObjects.Add(xmlIdCounter, xmlObject);
                xmlIdCounter++;
            }
        }
    }
}
