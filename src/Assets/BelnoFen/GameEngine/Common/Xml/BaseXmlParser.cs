/*
 * Turns a folder of XML documents into data objects of one type, collecting readable error and
 * warning messages instead of stopping at the first bad file. Parse passes each document in the
 * subclass's DataFolder to ParseSingleFile. That method builds the object with ParseXml, checks
 * that its ID matches the file name and, when the global validation flag is on, runs a reflection
 * pass over the object's public members. Per-file problems gather in the scratch lists and are
 * flushed into the caller's lists as one formatted message per file. The static
 * XElementWrapper.LastCheckedElement is reset around each file so that unexpected exceptions can
 * be located.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using Assets.BelnoFen.GameEngine.Common.Extensions;
using Assets.BelnoFen.GameEngine.Common.VirtualFileSystem;
using Assets.BelnoFen.GameEngine.Common.Xml.Exceptions;
using Assets.BelnoFen.GameEngine.Common.Xml.Validation;
using Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects;
using Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects.Resources;
using Assets.BelnoFen.Scripts;

namespace Assets.BelnoFen.GameEngine.Common.Xml
{
    /// <summary>
    /// Use TObject must be sealed, so reflection would access only this class fields during validation
    /// </summary>
    public abstract class BaseXmlParser<TObject, TProvider>
        where TObject : BaseXmlObject
        where TProvider : BaseXmlDataProvider
    {
        protected readonly TProvider provider;

        /// <summary>
        /// Per-file scratch lists filled by the ID check and by IsValid. Parse creates them and
        /// sets them to null afterwards, and ParseSingleFile relies on them already existing.
        /// </summary>
        protected List<string> tempErrorsList;

        protected List<string> tempWarningsList;

        protected BaseXmlParser(TProvider provider)
        {
            this.provider = provider;
        }

        protected abstract string DataFolder { get; }

        /// <summary>
        /// Returns only enabled objects; for a duplicate ID the first object is kept and the error
        /// is reported against the later file.
        /// </summary>
        public IDictionary<string, TObject> Parse(
            XmlFilesProvider xmlFilesProvider,
            ICollection<string> errorsList,
            ICollection<string> warningsList)
        {
            // Keys are case-insensitive, so IDs "Sword" and "sword" in two files count as
            // duplicates.
            var resultDictionary = new Dictionary<string, TObject>(StringComparer.OrdinalIgnoreCase);
            var xmlFiles = xmlFilesProvider.GetFolder(this.DataFolder);

            this.tempErrorsList = new List<string>();
            this.tempWarningsList = new List<string>();

            // Cleared so that a stale element from an earlier parse can't be blamed for an
            // exception in the first file.
            XElementWrapper.LastCheckedElement = null;

            foreach (var xmlFile in xmlFiles)
            {
                var file = xmlFile.VirtualFile;
                var xFile = xmlFile.XDocument;

                var parsedObject = this.ParseSingleFile(xFile, file, errorsList, warningsList);
                
                if (parsedObject == null)
                {
                    continue;
                }

                // The duplicate check runs before the enabled check and only sees enabled objects
                // already added. A disabled file never blocks a later one with the same ID, but a
                // disabled file that repeats an added ID is still reported.
                if (resultDictionary.ContainsKey(parsedObject.ID))
                {
                    errorsList.Add(Format(file, new List<string> { $"Already parsed xml object with ID={parsedObject.ID}" }));
                }
                else if (parsedObject.IsEnabled)
                {
                    lock (resultDictionary)
                    {
                        resultDictionary.Add(parsedObject.ID, parsedObject);
                    }
                }
            }

            this.tempWarningsList = null;
            this.tempErrorsList = null;

            return resultDictionary;
        }

        protected abstract TObject ParseXml(XElementWrapper el);

        /// <summary>
        /// Hook for IsValid: return true or false to settle an object's validity directly, or null
        /// to fall through to the generic field and property walk.
        /// </summary>
        protected abstract bool? SpecialFieldValidate(object obj);

        /// <summary>
        /// Returns null when parsing throws; the message then names the file's mod and path and,
        /// when known, the element path and line.
        /// </summary>
        public TObject ParseSingleFile(XDocument xDocument, VirtualFile virtualFile, ICollection<string> errorsList, ICollection<string> warningsList)
        {
            TObject dataObject;

            try
            {
                var el = xDocument.Root;
                dataObject = this.ParseXml(new XElementWrapper(el));
                if (dataObject.ID != virtualFile.NameWithoutExtension)
                {
                    this.tempErrorsList.Add(
                        $"In-file ID ({dataObject.ID}) is not same as filename");
                }

                // Validation failures only add to the scratch error list; IsValid's return value
                // is not used here.
                if (Global.ValidateXmls)
                {
                    IsValid(dataObject, null);
                }

                // Each non-empty scratch list becomes a single numbered message for this file and
                // is then cleared for the next one.
                if (this.tempErrorsList.Count > 0)
                {
                    errorsList.Add(Format(virtualFile, this.tempErrorsList));
                    this.tempErrorsList.Clear();
                }

                if (this.tempWarningsList.Count > 0)
                {
                    warningsList.Add(Format(virtualFile, this.tempWarningsList));
                    this.tempWarningsList.Clear();
                }

                if (dataObject.ID != virtualFile.NameWithoutExtension)
                {
                    string idError = $"\"{virtualFile.ModName}\\" + virtualFile.Path + $"\":{Environment.NewLine}"
                                     + $"    In-file ID ({dataObject.ID}) is not same as filename";
                    errorsList.Add(idError);
                }
            }
            catch (BaseXElementException ex)
            {
                // Missing-element exceptions carry the wrapper of the parent element, so the
                // report points at where the child was expected.
                errorsList.Add(GetErrorMessage(virtualFile, ex, ex.XmlLineInfo, ex.XmlPath));
                return null;
            }
            catch (Exception ex)
            {
                // Any other exception is located by the last element read successfully, which is
                // usually where parsing stopped; without one, only the file is named.
                XElementWrapper elementWrapper = XElementWrapper.LastCheckedElement;

                if (elementWrapper == null)
                {
                    errorsList.Add(GetErrorMessage(virtualFile, ex));
                }
                else
                {
                    errorsList.Add(GetErrorMessage(virtualFile, ex, elementWrapper.XmlLineInfo,
                                                   elementWrapper.XmlPath));
                }

                return null;
            }
            finally
            {
                // Runs on every path, so no element or message leaks into the next file.
                XElementWrapper.LastCheckedElement = null;
                this.tempErrorsList.Clear();
                this.tempWarningsList.Clear();
            }

            return dataObject;
        }

        /// <summary>
        /// Produces a header with the quoted mod name and path, then one indented, 1-based line per
        /// entry such as "    1) ...", with a comma and a newline passed as the separator.
        /// </summary>
        private static string Format(VirtualFile virtualFile, List<string> list)
        {
            var errorMessage = $"\"{virtualFile.ModName}\\" + virtualFile.Path + $"\":{Environment.NewLine}" +
                               list.Select((str, index) => "    " + (index + 1) + ") " + str)
                                   .ToArray()
                                   .GetJoinedString("," + Environment.NewLine);
            return errorMessage;
        }

        private static string GetErrorMessage(VirtualFile virtualFile, Exception ex)
        {
            return $"\"{virtualFile.ModName}\\" + virtualFile.Path + $"\":{Environment.NewLine}" +
                   ex.Message;
        }

        private static string GetErrorMessage(VirtualFile virtualFile, Exception ex, IXmlLineInfo xmlLineInfo,
                                              string xmlPath)
        {
            // A null line info prints "unknown" instead of a number.
            return $"\"{virtualFile.ModName}\\" + virtualFile.Path + $"\" > {xmlPath} line {xmlLineInfo?.LineNumber.ToString(CultureInfo.InvariantCulture) ?? "unknown"}:" +
                   $"{Environment.NewLine}" + ex.Message;
        }

        /// <summary>
        /// Recursively checks that every reachable value is present. It records a message and
        /// returns false for a problem but keeps walking siblings, so all missing values in a file
        /// are reported together.
        /// </summary>
        private bool IsValid(object obj, string parentFieldName, bool isNullValueAllowed = false)
        {
            bool isValid = true;
            if (obj == null)
            {
                if (isNullValueAllowed)
                {
                    return true;
                }

                this.tempErrorsList.Add($"Value is empty: {parentFieldName}");
                return false;
            }

            var type = obj.GetType();
            // Strings are leaf values and are tested before IEnumerable, since a string is itself
            // enumerable over its characters.
            if (type == typeof(string))
            {
                return true;
            }

            // if type is IEnumerable - check all items
            if (typeof(IEnumerable).IsAssignableFrom(type))
            {
                // Items are checked with null not allowed, so XmlAllowNullValue on a collection
                // permits a null collection but not null items inside it.
                foreach (var subobj in (IEnumerable)obj)
                {
                    if (!IsValid(subobj, parentFieldName))
                    {
                        isValid = false;
                    }
                }

                return isValid;
            }

            // File resources are judged only by whether the referenced file is available; their
            // own members are not walked.
            var fileResource = obj as BaseXmlFileResource;
            if (fileResource != null)
            {
                if (!fileResource.IsAvailable())
                {
                    this.tempErrorsList.Add($"file not found: {parentFieldName}=\"" + fileResource.FullPath + "\"");
                    return false;
                }

                return true;
            }

            bool? specialResult = this.SpecialFieldValidate(obj);
            if (specialResult.HasValue)
            {
                return specialResult.Value;
            }

            // Fields of primitive and enum types are skipped as leaf values, while classes,
            // interfaces and other structs are checked recursively. Attributes are looked up with
            // inheritance on.
            var fields = type.GetFields(BindingFlags.Public | BindingFlags.Instance).ToArray();

            foreach (var field in fields)
            {
                var fieldType = field.FieldType;
                if (fieldType.IsClass
                    || fieldType.IsInterface
                    || (fieldType.IsValueType
                        && !fieldType.IsPrimitive
                        && !fieldType.IsEnum))
                {
                    // complex type - validate this type fields
                    bool skipValidation = field.GetCustomAttributes(typeof(XmlNotValidate), true).Length > 0;
                    if (skipValidation)
                    {
                        continue;
                    }

                    bool isNullAllowed = field.GetCustomAttributes(typeof(XmlAllowNullValue), true).Length > 0;
                    if (!IsValid(field.GetValue(obj), field.Name, isNullAllowed))
                    {
                        isValid = false;
                    }
                }
            }

            // Unlike fields, properties are checked whatever their type; only the two attributes
            // can exclude one.
            var properties = type.GetMembers(BindingFlags.Public | BindingFlags.Instance)
                                 .Where(m => m.MemberType == MemberTypes.Property)
                                 .ToArray();

            foreach (var member in properties)
            {
                var property = (PropertyInfo)member;
                bool skipValidation = property.GetCustomAttributes(typeof(XmlNotValidate), true).Length > 0;
                if (skipValidation)
                {
                    continue;
                }

                bool isNullAllowed = property.GetCustomAttributes(typeof(XmlAllowNullValue), true).Length > 0;
                if (!IsValid(property.GetValue(obj, null), property.Name, isNullAllowed))
                {
                    isValid = false;
                }
            }

            return isValid;
        }
    }
}
