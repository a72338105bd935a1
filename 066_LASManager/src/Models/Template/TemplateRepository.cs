/*
 * Stores LAS templates as XML files, one per template, in the directory the GalronoConnection
 * names, and creates that directory at construction if it is missing. Create makes a blank New
 * template, Get reads a file back into one, Save writes one out, GetAll lists the template names
 * and Delete removes a file. The mode decides the file layout. New templates store each source
 * field's name, type and size, plus the column aliases. Append templates store bare source names
 * plus a list of target fields. Get and Save must agree on the element names kept in the constants
 * below.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Galrono.Core.MIController;
using LASManager.Properties;
using LASManager.Utilities;

namespace LASManager.Models.Template
{
    [Export(typeof(ITemplateRepository))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class TemplateRepository : ITemplateRepository
    {
        /// <summary>
        /// Get and Save share these element and attribute names. Renaming one stops files already
        /// written from reading back correctly.
        /// </summary>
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
        private const string WELLID_ALIAS = "WellIdAlias";
        private const string DEPTHFROM_ALIAS = "DepthFromAlias";
        private const string DEPTHTO_ALIAS = "DepthToAlias";
       
       
        /// <summary>
        /// Set once from the connection. Each file path joins it with a backslash, the template
        /// name and the configured extension.
        /// </summary>
        private string _directoryPath;
        private readonly ITemplateFactory _templateFactory;

        private string GetLASTemplateFilePath(string name)
        {
            // For directory D and name "Res", the result is D\Res followed by the configured
            // extension. The name is used exactly as given.
            return _directoryPath + @"\" + name + Settings.Default.LASTemplateExtension;
        }

        public ITemplateModel Create()
        {
            // Setting the mode and the SourceFile flag here means a brand-new template, and one
            // whose file fails to load, both start as New with source file on.
            var template = _templateFactory.Create();
            template.ModeType = TemplateType.New;
            template.ImportOptions.SourceFile = true;
            return template;
        }


        [ImportingConstructor]
        public TemplateRepository(GalronoConnection mapInfo, ITemplateFactory templateFactory)
        {
            // Errors while creating the directory are caught and ignored, so construction still
            // succeeds. If the directory is still missing, GetAll returns an empty list.
            _directoryPath = mapInfo.LasTemplateDirectory();
            try
            {
                if (!Directory.Exists(_directoryPath))
                {
                    Directory.CreateDirectory(_directoryPath);
                }
            }
            catch { }
            _templateFactory = templateFactory;
        }

        /// <summary>
        /// Returns a collection containing the names of all template files in the template
        /// directory.
        /// </summary>
        /// <returns>An IEnumerable collection object.</returns>
        public IEnumerable<string> GetAll()
        {
            var files = new List<string>();
            // Returns names without their extension. A missing directory gives an empty list
            // rather than an exception.
            if (Directory.Exists(_directoryPath))
            {
                foreach (var item in Directory.GetFiles(_directoryPath, "*" + Settings.Default.LASTemplateExtension))
                {
                    files.Add(Path.GetFileNameWithoutExtension(item));
                }
            }
            return files;
        }

        /// <summary>
        /// Loads a Template file(XML) into an instance of Template.
        /// </summary>
        /// <param name="name">The name of the template to retrieve.</param>
        /// <returns><see cref="ITemplateModel"/></returns>
        public ITemplateModel Get(string name)
        {
            // Starting from Create means a missing or malformed file still yields a usable New
            // template rather than null. Any error during loading is caught below, and the
            // template is returned with whatever was filled in up to that point.
            var template = Create();
            var fileName = GetLASTemplateFilePath(name);
            try
            {
                // DTD processing is prohibited and no resolver is set, so loading the file fetches
                // no external entities or documents.
                var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                XDocument root;
                using (var reader = XmlReader.Create(fileName, readerSettings))
                {
                    root = XDocument.Load(reader);
                }
                if (root != null)
                {
                    template.TemplateName = name;
                    var modeVal = (string)root.Root.Attribute(TYPE);
                    // Any Type attribute other than the exact text "New", including a missing one,
                    // makes the template Append.
                    if (string.CompareOrdinal(modeVal, NEW_TYPE) == 0)
                    {
                        template.ModeType = TemplateType.New;
                    }
                    else
                    {
                        template.ModeType = TemplateType.Append;
                    }

                    // A missing WellId, DepthFrom or DepthTo element throws here. The catch below
                    // absorbs it, and every later field is left unread.
                    template.WellId = Convert.ToString(root.Root.Element(WELL_ID).Value);
                    template.DepthFrom = Convert.ToString(root.Root.Element(DEPTH_FROM).Value);
                    template.DepthTo = Convert.ToString(root.Root.Element(DEPTH_TO).Value);
                   

                    // Descendants finds FromField elements at any depth, not only directly under
                    // FromFields.
                    var fromFieldsnew = root.Root.Descendants(FROM_FIELD).Select(fromField => fromField);
                    if (template.ModeType == TemplateType.Append)
                    {
                        //Append
                        foreach (var item in fromFieldsnew)
                        {
                            // Append files store each source field as bare text, so the data type
                            // and size stay empty.
                            template.FromFields.Add(new FromField(Convert.ToString(item.Value),string.Empty,string.Empty));
                        }
                    }
                    else
                    {
                        //New
                        foreach (var item in fromFieldsnew)
                        {
                            // New files nest Name, DataType and Size elements under each
                            // FromField. A missing child element throws and ends the load.
                            template.FromFields.Add(new FromField(Convert.ToString(item.Element(NAME).Value), Convert.ToString(item.Element(DATA_TYPE).Value), Convert.ToString(item.Element(SIZE).Value)));
                        }
                    }

                    // Save writes ToFields only in Append mode, so for a New template this loop
                    // normally adds nothing.
                    var toFields = root.Root.Descendants(TO_FIELD).Select(toField => toField);
                    foreach (var item in toFields)
                    {
                        template.ToFields.Add(Convert.ToString(item.Value));
                    }

                    if (template.ImportOptions != null)
                    {
                        // ToBoolean accepts "true" in any letter case. Any other text gives false.
                        template.ImportOptions.WellTable = Convert.ToString(root.Root.Element(OPTIONAL).Element(WELL).Value).ToBoolean();
                        template.ImportOptions.Global = Convert.ToString(root.Root.Element(OPTIONAL).Element(GLOBAL).Value).ToBoolean();
                        template.ImportOptions.NullValue = Convert.ToString(root.Root.Element(OPTIONAL).Element(NULL_VALUE).Value);
                        template.ImportOptions.Parameter = Convert.ToString(root.Root.Element(OPTIONAL).Element(PARAMETER).Value).ToBoolean();
                        template.ImportOptions.SourceFile = Convert.ToString(root.Root.Element(OPTIONAL).Element(SOURCE_FILE).Value).ToBoolean();
                        // Aliases are read only for New templates, which matches Save writing them
                        // only in that mode. For Append templates they stay null.
                        if (template.ModeType == TemplateType.New)
                        {
                            template.ImportOptions.WellIDAlias = Convert.ToString(root.Root.Element(OPTIONAL).Element(WELLID_ALIAS).Value);
                            template.ImportOptions.DepthFromAlias = Convert.ToString(root.Root.Element(OPTIONAL).Element(DEPTHFROM_ALIAS).Value);
                            template.ImportOptions.DepthToAlias = Convert.ToString(root.Root.Element(OPTIONAL).Element(DEPTHTO_ALIAS).Value);
                        }

                    }
                }
            }
            catch (Exception )
            {
            }
            return template;
        }

        /// <summary>
        /// Persists an instance of <see cref="ITemplateModel"/> to an XML file.
        /// </summary>
        /// <param name="template">The instance of Template to persist.</param>
        /// <returns>Returns true if the save operation was successful.</returns>
        public bool Save(ITemplateModel template)
        {
            var ret = false;
            var root = new XDocument();
            try
            {
                // The root element carries the mode in its Type attribute as the enum name, which
                // Get compares with "New".
                var parent = new XElement(TEMPLATE,
                                          new XAttribute(TYPE, template.ModeType.ToString()),
                                          new XElement(WELL_ID, template.WellId),
                                          new XElement(DEPTH_FROM, template.DepthFrom),
                                          new XElement(DEPTH_TO, template.DepthTo));
                
                var fieldsParent = new XElement(FROM_FIELDS);
                // New mode writes Name, DataType and Size for each source field. Append mode
                // writes only the name as the element's text, which is the layout Get expects for
                // each mode.
                if (template.ModeType == TemplateType.New)
                {
                    //New
                    foreach (var item in template.FromFields)
                    {
                        var element = new XElement(FROM_FIELD,
                                                    new XElement(NAME, item.Name),
                                                    new XElement(DATA_TYPE, item.DataType),
                                                    new XElement(SIZE, item.Size)
                                                   );
                        fieldsParent.Add(element);
                    }
                }
                else
                {
                    //Append
                    foreach (var item in template.FromFields)
                    {
                        var element = new XElement(FROM_FIELD, item.Name);
                        fieldsParent.Add(element);
                    }
                }
               
                parent.Add(fieldsParent);

                // ToFields are written only for Append templates, so any target fields held by a
                // New template are not saved.
                if (template.ModeType == TemplateType.Append)
                {
                    var toParent = new XElement(TO_FIELDS);
                    foreach (var item in template.ToFields)
                    {
                        var toFieldElement = new XElement(TO_FIELD, item);
                        toParent.Add(toFieldElement);
                    }
                    parent.Add(toParent);
                }

                XElement optionalElement = null;
                if (template.ModeType == TemplateType.New)
                {
                    // XElement writes booleans as lowercase "true" or "false", which ToBoolean
                    // reads back regardless of case.
                    optionalElement = new XElement(OPTIONAL,
                                                   new XElement(WELL, template.ImportOptions.WellTable),
                                                   new XElement(GLOBAL, template.ImportOptions.Global),
                                                   new XElement(NULL_VALUE, template.ImportOptions.NullValue),
                                                   new XElement(PARAMETER, template.ImportOptions.Parameter),
                                                   new XElement(SOURCE_FILE, template.ImportOptions.SourceFile),
                                                   new XElement(WELLID_ALIAS, template.ImportOptions.WellIDAlias),
                                                   new XElement(DEPTHFROM_ALIAS, template.ImportOptions.DepthFromAlias),
                                                   new XElement(DEPTHTO_ALIAS, template.ImportOptions.DepthToAlias)
                                                   );                                                                                                                              
                }
                else
                {
                    // Append mode leaves out the three aliases.
                    optionalElement = new XElement(OPTIONAL, 
                                                   new XElement(WELL, template.ImportOptions.WellTable),
                                                   new XElement(GLOBAL, template.ImportOptions.Global),
                                                   new XElement(NULL_VALUE, template.ImportOptions.NullValue),
                                                   new XElement(PARAMETER, template.ImportOptions.Parameter),
                                                   new XElement(SOURCE_FILE, template.ImportOptions.SourceFile)
                                                   );
                }

                parent.Add(optionalElement);
                root.Add(parent);
                // Any existing file of the same name is overwritten. Any exception reaches the
                // caller, so the method either returns true or throws.
                root.Save(GetLASTemplateFilePath(template.TemplateName));
                ret = true;
            }
            catch (Exception ex)
            {

                throw ex;
            }
            return ret;
        }


        /// <summary>
        /// Deletes the Template file from disk
        /// </summary>
        /// <param name="template"></param>
        /// <returns></returns>
        public bool Delete(ITemplateModel template)
        {
            var ret = false;
            if (template != null)
            {
                // Builds the same path as GetLASTemplateFilePath. It returns true only when a file
                // existed and was removed; a null template, a missing file or a delete error all
                // give false.
                var fileName = _directoryPath +@"\"+ template.TemplateName + Settings.Default.LASTemplateExtension;
                try
                {
                    if (File.Exists(fileName))
                    {
                        File.Delete(fileName);
                        ret = true;
                    }
                }
                catch (Exception)
                {

                }
            }
            return ret;
        }
    }
}
