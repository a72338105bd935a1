/*
 * Stores import templates as XML files in one folder given to the constructor, each named after
 * its template with the .LasTmpl extension. Read opens a file and passes it to ReadFromStream,
 * which fills a template made by Create; Save serializes through SaveToStream into a memory stream
 * and copies that into the file; Delete removes the file, and GetAllTemplates reads each name
 * GetAllFiles lists. The XML layout depends on the template's mode: New templates store typed
 * from-fields and alias options, Append templates store from-field names plus to-fields, so the
 * reader and writer must change together.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Galrono.IO;
using Galrono.IO.LASImport;
using Galrono.Core.MIController;

namespace Galrono.IO.LASImport
{
    public class TemplateRepository
    {
        private const string TYPE = "Type";
        private const string NEW_TYPE = "New";
        private const string WELL_ID = "WellId";
        private const string DEPTH_FROM = "DepthFrom";
        private const string DEPTH_TO = "DepthTo";
        private const string FROM_FIELD = "FromField";
        private const string FROM_FIELDS = "FromFields";
        private const string NAME = "Name";
        private const string DATA_TYPE = "DataType";
        private const string SIZE = "Size";
        private const string TO_FIELDS = "ToFields";
        private const string TO_FIELD = "ToField";
        private const string OPTIONAL = "Optional";
        private const string GLOBAL = "Global";
        private const string GLOBAL_CORRECTION = "GlobalCorrection";
        private const string SOURCE_FILE = "SourceFile";
        private const string SOURCE_FILE_CORRECTION = "SourceFileCorrection";
        private const string NULL_VALUE = "NullValue";
        private const string PARAMETER = "Parameter";
        private const string WELL = "Well";
        private const string TEMPLATE = "Template";
        private const string TEMPLATE_EXT = ".LasTmpl";
        private const string WELLID_ALIAS = "WellIdAlias";
        private const string DEPTHFROM_ALIAS = "DepthFromAlias";
        private const string DEPTHTO_ALIAS = "DepthToAlias";
        private const string PARAMETER_TABLE_NAME = "ParameterTableName";
        private const string WELL_TABLE_NAME = "WellTableName";
        /// <summary>
        /// Folder holding the template files; it stays null with the internal constructor, and
        /// GetAllFiles then finds nothing because Directory.Exists(null) is false.
        /// </summary>
        private string _dbPath;
         
        internal TemplateRepository() { }

        /// <summary>
        /// Creates the folder, including missing parents, when it is absent; any failure propagates
        /// and no repository is built.
        /// </summary>
        public TemplateRepository(string repoPath)
        {
            try
            {
                if (!Directory.Exists(repoPath))
                {
                    Directory.CreateDirectory(repoPath);
                }
                _dbPath = repoPath;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// A file that fails to parse is skipped silently, so one broken file does not stop the
        /// rest; a file removed after listing makes Read return null and is skipped too.
        /// </summary>
        public List<ITemplate> GetAllTemplates()
        {
            List<ITemplate> templates = new List<ITemplate>();

            foreach (string name in GetAllFiles())
            {
                try
                {
                    ITemplate template = Read(name);
                    if (template != null)
                        templates.Add(template);
                }
                catch (Exception)
                {
                }
            }
            return templates;
        }

        /// <summary>
        /// Returns template names without folder or extension, e.g. "Logs.LasTmpl" gives "Logs";
        /// the list is empty when the folder does not exist.
        /// </summary>
        public IEnumerable<string> GetAllFiles()
        {
            List<string> names = new List<string>();

            if (Directory.Exists(_dbPath))
            {
                foreach (var file in Directory.GetFiles(_dbPath, "*" + TEMPLATE_EXT))
                {
                    names.Add(Path.GetFileNameWithoutExtension(file));
                }
            }
            return names;
        }

        /// <summary>
        /// Parses template XML into a fresh template from Create. A missing root Type attribute or
        /// WellId, DepthFrom or DepthTo element, or, when ImportOptions exists, a missing Optional
        /// element or one of its required children, throws when .Value is read, and the exception
        /// reaches the caller.
        /// </summary>
        internal ITemplate ReadFromStream(StreamReader reader)
        {
            ITemplate template = this.Create();
            try
            {
                XDocument doc;
                // DTD processing is ignored and no resolver is set, so no external entities or
                // documents are fetched while loading.
                using (XmlReader xmlReader = XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
                {
                    doc = XDocument.Load(xmlReader);
                }
                if (doc != null)
                {
                    var type = doc.Root.Attribute(TYPE).Value;
                    // Case-insensitive: "new" or "NEW" gives New mode; any other value, including
                    // the "Append" written by SaveToStream, gives Append.
                    if (String.Compare(type, NEW_TYPE, true) == 0)
                        template.ModeType = TemplateType.New;
                    else
                        template.ModeType = TemplateType.Append;




                    var wellId = Convert.ToString(doc.Root.Element(WELL_ID).Value);

                    template.WellId = wellId;
                    // The well id is added to WellIdentifiers on top of whatever the new template
                    // already held there.
                    template.WellIdentifiers.Add(wellId);

                    var depthFromValue = Convert.ToString(doc.Root.Element(DEPTH_FROM).Value);
                    var depthToValue = Convert.ToString(doc.Root.Element(DEPTH_TO).Value);
                    template.DepthFrom = depthFromValue;
                    template.DepthTo = depthToValue;

                    // Descendants finds FromField elements at any depth, so the FromFields wrapper
                    // written by SaveToStream needs no separate step.
                    var fromFields = doc.Root.Descendants(FROM_FIELD).Select((XElement fromField) => fromField);
                    // Append templates store only the column name as element text; New templates
                    // store Name, DataType and Size children, read as required fields.
                    if (template.ModeType == TemplateType.Append)
                    {
                        foreach (var xElement in fromFields)
                        {
                            var fieldElement = xElement;
                            template.FromFields.Add(new Field(fieldElement.Value));
                        }
                    }
                    else
                    {
                        foreach (var xElement in fromFields)
                        {
                            var fieldElement = xElement;
                            template.FromFields.Add(new Field(fieldElement.Element(NAME).Value,
                                                              fieldElement.Element(DATA_TYPE).Value,
                                                              fieldElement.Element(SIZE).Value, true));
                        }
                    }

                    // Lists the from-field names, then appends DepthTo and DepthFrom when not
                    // already present. Example: fields Top and GR with DepthFrom Top and DepthTo
                    // Base give Top, GR, Base.
                    template.NamedFromFields = new System.Collections.ObjectModel.ObservableCollection<string>
                        (template.FromFields.Select(x => x.Name).ToList());

                    //add ijn depthtovalue and depthfromvalue
                    if (!template.NamedFromFields.Contains(depthToValue))
                    {
                        template.NamedFromFields.Add(depthToValue);
                    }

                    if (!template.NamedFromFields.Contains(depthFromValue))
                    {
                        template.NamedFromFields.Add(depthFromValue);
                    }


                    // To-fields are read whatever the mode, though SaveToStream writes them only
                    // for Append templates.
                    var toFields = doc.Root.Descendants(TO_FIELD).Select((XElement toField) => toField);

                    foreach (var xElement in toFields)
                    {
                        template.ToFields.Add(new Field(xElement.Value));
                    }

                    if (template.ImportOptions != null)
                    {
                        // Booleans are read with ToBoolean; SaveToStream writes them through
                        // XElement, which renders true as "true", and the case-insensitive
                        // comparison accepts that.
                        template.ImportOptions.UseWellTable = StringToBool.ToBoolean(
                            doc.Root.Element(OPTIONAL).Element(WELL).Value);
                        template.ImportOptions.Global = StringToBool.ToBoolean(
                            doc.Root.Element(OPTIONAL).Element(GLOBAL).Value);
                        // An empty NullValue element becomes null, which matches SaveToStream
                        // writing a null NullValue as an empty element.
                        template.ImportOptions.NullValue =
                            String.IsNullOrEmpty(doc.Root.Element(OPTIONAL).Element(NULL_VALUE).Value) ? null : doc.Root.Element(OPTIONAL).Element(NULL_VALUE).Value;
                        template.ImportOptions.UseParameterTable =
                            StringToBool.ToBoolean(doc.Root.Element(OPTIONAL).Element(PARAMETER).Value);
                        template.ImportOptions.SourceFile = StringToBool.ToBoolean(
                            doc.Root.Element(OPTIONAL).Element(SOURCE_FILE).Value);
                        // Alias elements are read only in New mode, matching the elements
                        // SaveToStream writes for that mode.
                        if (template.ModeType == TemplateType.New)
                        {
                            template.ImportOptions.WellIDAlias =
                                doc.Root.Element(OPTIONAL).Element(WELLID_ALIAS).Value;
                            template.ImportOptions.DepthFromAlias =
                                doc.Root.Element(OPTIONAL).Element(DEPTHFROM_ALIAS).Value;
                            template.ImportOptions.DepthToAlias =
                                doc.Root.Element(OPTIONAL).Element(DEPTHTO_ALIAS).Value;
                        }

                        // The table-name elements may be absent; then the values the template held
                        // before parsing are kept.
                        if (doc.Root.Element(OPTIONAL).Elements(PARAMETER_TABLE_NAME).Any())
                        {
                            template.ImportOptions.ParameterTableName =
                                doc.Root.Element(OPTIONAL).Element(PARAMETER_TABLE_NAME).Value;
                        }

                        if (doc.Root.Element(OPTIONAL).Elements(WELL_TABLE_NAME).Any())
                        {
                            template.ImportOptions.WellTableName = doc.Root.Element(OPTIONAL).Element(WELL_TABLE_NAME).Value;
                        }
                    }
                    // A freshly loaded template starts with no unsaved changes.
                    template.IsDirty = false;
                }
            }
            catch (Exception)
            {
                throw;
            }
            return template;
        }

        /// <summary>
        /// Returns null when no file with this name exists; FilePath and Name are set after parsing
        /// because the XML does not hold them.
        /// </summary>
        public ITemplate Read(string name)
        {
            ITemplate template = null;
            string filename = Path.Combine(_dbPath, name + TEMPLATE_EXT);
            if (File.Exists(filename))
            {
                using (StreamReader reader = new StreamReader(filename))
                {
                    template = ReadFromStream(reader);
                    template.FilePath = filename;
                    template.Name = name;
                }
            }
            return template;
        }

        public ITemplate Create()
        {
            // New templates start in New mode with SourceFile on; the nested initializer sets
            // SourceFile on the ImportOptions object the Template already holds rather than
            // creating one.
            return new Template() { ModeType = TemplateType.New, ImportOptions = { SourceFile = true } };
        }

        /// <summary>
        /// Writes the template to its FilePath, deriving folder\Name.LasTmpl when FilePath is null;
        /// File.Create overwrites an existing file. Returns false only if the serialized stream is
        /// null or unwritable, and errors propagate.
        /// </summary>
        public bool Save(ITemplate template)
        {
            bool saved = false;
            try
            {
                using (Stream stream = this.SaveToStream(template))
                {
                    if (stream != null && stream.CanWrite)
                    {
                        if (template.FilePath == null)
                        {
                            template.FilePath = Path.Combine(this._dbPath, template.Name + TEMPLATE_EXT);
                        }
                        using (var fileStream = File.Create(template.FilePath))
                        {
                            // Copies from the start because SaveToStream rewound the memory
                            // stream.
                            stream.CopyTo(fileStream);
                            saved = true;
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            return saved;
        }

        /// <summary>
        /// Builds the XML in a MemoryStream that the caller must dispose, rewound to position 0.
        /// The root Type attribute holds ModeType's name, which ReadFromStream compares with "New".
        /// </summary>
        internal Stream SaveToStream(ITemplate template)
        {
            if (template == null)
                throw new ArgumentNullException("Null template.");
            Stream stream = new MemoryStream();
            try
            {
                XDocument doc = new XDocument();
                XElement root = new XElement(TEMPLATE, new XAttribute(TYPE, template.ModeType.ToString()),
                                            new XElement(WELL_ID, template.WellId),
                                            new XElement(DEPTH_FROM, template.DepthFrom),
                                            new XElement(DEPTH_TO, template.DepthTo));

                XElement fromFields = new XElement(FROM_FIELDS);
                // New mode writes Name, DataType and Size for each from-field; Append writes only
                // the name as text, matching the two branches in ReadFromStream.
                if (template.ModeType == TemplateType.New)
                {
                    foreach (var item in template.FromFields)
                    {
                        var field = item;

                        var fromField = new XElement(FROM_FIELD,
                                                       new XElement(NAME, field.Name),
                                                       new XElement(DATA_TYPE, field.DataType),
                                                       new XElement(SIZE, field.Size));
                        fromFields.Add(fromField);
                    }
                }
                else
                {
                    foreach (var item in template.FromFields)
                    {
                        var field = item;
                        var fromField = new XElement(FROM_FIELD, field.Name);
                        fromFields.Add(fromField);
                    }
                }
                root.Add(fromFields);

                if (template.ModeType == TemplateType.Append)
                {
                    XElement toFields = new XElement(TO_FIELDS);
                    foreach (var item in template.ToFields)
                    {
                        // The element text comes from the item's ToString, which for Field is its
                        // Name.
                        XElement toField = new XElement(TO_FIELD, item);
                        toFields.Add(toField);
                    }
                    root.Add(toFields);
                }

                XElement optionals = null;
                // Only New mode writes the three alias elements; both layouts write the other
                // option elements ReadFromStream requires.
                if (template.ModeType == TemplateType.New)
                {
                    optionals = new XElement(OPTIONAL,
                        new XElement(WELL, template.ImportOptions.UseWellTable),
                        new XElement(GLOBAL, template.ImportOptions.Global),
                        new XElement(NULL_VALUE, template.ImportOptions.NullValue),
                        new XElement(PARAMETER, template.ImportOptions.UseParameterTable),
                        new XElement(SOURCE_FILE, template.ImportOptions.SourceFile),
                        new XElement(WELLID_ALIAS, template.ImportOptions.WellIDAlias),
                        new XElement(DEPTHFROM_ALIAS, template.ImportOptions.DepthFromAlias),
                        new XElement(DEPTHTO_ALIAS, template.ImportOptions.DepthToAlias),
                        new XElement(PARAMETER_TABLE_NAME, template.ImportOptions.ParameterTableName),
                        new XElement(WELL_TABLE_NAME, template.ImportOptions.WellTableName));
                }
                else
                {
                    optionals = new XElement(OPTIONAL,
                                             new XElement(WELL, template.ImportOptions.UseWellTable),
                                             new XElement(GLOBAL, template.ImportOptions.Global),
                                             new XElement(NULL_VALUE, template.ImportOptions.NullValue),
                                             new XElement(PARAMETER, template.ImportOptions.UseParameterTable),
                                             new XElement(SOURCE_FILE, template.ImportOptions.SourceFile),
                                             new XElement(PARAMETER_TABLE_NAME, template.ImportOptions.ParameterTableName),
                                             new XElement(WELL_TABLE_NAME, template.ImportOptions.WellTableName));
                }
                root.Add(optionals);

                doc.Add(root);

                doc.Save(stream);
                stream.Position = 0;
                // IsDirty is cleared here, once the XML is built, before Save copies it to a file.
                template.IsDirty = false;
            }
            catch (Exception)
            {
                throw;
            }
            return stream;
        }

        /// <summary>
        /// Returns false for a null template or a FilePath with no file; file-system errors
        /// propagate.
        /// </summary>
        public bool Delete(ITemplate template)
        {
            bool deleted = false;
            try
            {
                if (template != null)
                {
                    if (File.Exists(template.FilePath))
                    {
                        File.Delete(template.FilePath);
                        deleted = true;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            return deleted;
        }
    }
}
