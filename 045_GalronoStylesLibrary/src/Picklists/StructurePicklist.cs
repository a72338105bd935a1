using Galrono.StylesLibrary.BaseLibrary;
using Galrono.StylesLibrary.Styles;
using Galrono.StylesLibrary.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Drawing;

namespace Galrono.StylesLibrary.Picklists
{
    // Class definition.
    public class StructurePicklist : PicklistBaseStyle, IEquatable<StructurePicklist>
    {
        #region Member variables
        private const string _prefixName = "s_";
        private StylesCollection<StyleBase> _styles;
        #endregion

        #region Properties

        /// <summary>
        /// The collection is created lazily and limited to structure styles.
        /// </summary>
        public override StylesCollection<StyleBase> Styles
        {
            get
            {
                if (_styles == null)
                {
                    _styles = new StylesCollection<StyleBase>(StylesCollection<StyleBase>.Styles.Structure);
                }

                return _styles;
            }
        }

        #endregion
        
        public override void RepathFileName(string picklistName)
        {
            base.Repath(_prefixName, picklistName);
        }

        #region Constructors

        public StructurePicklist(string directory, string picklistName, string pickListDescription, bool isNew = true) 
            : base(picklistName, pickListDescription, true)
        {            
            base.AddPrefixToFileName(directory, _prefixName, picklistName);
        }

        public StructurePicklist(string pathOfFile, string pickListName, string picklistDescription) : base(pathOfFile, pickListName, picklistDescription)
        {
        }

        #endregion

        /// <summary>
        /// Writes only when the picklist or its styles have changed and it has not been deleted.
        /// Only then does it mark everything unchanged, so a deleted picklist stays dirty and
        /// returns false. Exceptions from the write are passed on.
        /// </summary>
        public override bool Save()
        {
            bool savedSuccessfully = false;

            try
            {
                if (base.IsEntityOrStylesDirty())
                {
                    if (base.EntityState != EntityObjectBase.EntityStateType.Deleted)
                    {
                        // Styles of any other type in the collection are left out of the file.
                        IEnumerable<StructureStyle> styles = this.Styles.OfType<StructureStyle>();

                        XDocument picklistDoc = new XDocument(
                            new XElement("Picklist",
                                new XAttribute("type", "Structure"),
                                new XElement("Name", this.Name),
                                new XElement("Description", this.Description),
                                new XElement("Styles",
                                    from style in styles
                                    select new XElement("Style",
                                        new XAttribute("type", style.PointStyleType.ToString()),
                                        new XElement("Id", style.Id),
                                        new XElement("Description", style.Description),
                                        new XElement("Comment", style.Comment),
                                        new XElement("Shape", style.Shape),
                                        new XElement("Colour", style.Colour),
                                        new XElement("Size", style.Size),
                                        new XElement("FontName", style.FontName),
                                        new XElement("FontStyle", style.FontStyle),
                                        new XElement("Rotation", style.Rotation),
                                        new XElement("DiscoverCode", style.DiscoverCode)
                                    )
                                )
                            )
                        );

                        picklistDoc.Save(base.FilePath);

                        savedSuccessfully = true;
                    }

                    if (savedSuccessfully)
                    {
                        base.SetEntityState(EntityStateType.Unchanged);
                        this.Styles.AcceptChanges();
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return savedSuccessfully;
        }

        /// <summary>
        /// Returns false when the base check fails. The cast throws if other is a different type
        /// that the base still accepts.
        /// </summary>
        public override bool Equals(object other)
        {
            if (other == null)
                return false;

            if (!base.Equals(other))
                return false;

            return Equals((StructurePicklist)other);
        }

        public bool Equals(StructurePicklist picklist)
        {
            if (picklist == null)
                return false;

            if (!base.Equals((PicklistBase)picklist))
                return false;

            // Sorting by Id makes the comparison ignore insertion order. It relies on StructureStyle
            // equality.
            IEnumerable<StructureStyle> thisStructureStylesList = this.Styles.OfType<StructureStyle>().OrderBy(o => o.Id);
            IEnumerable<StructureStyle> otherStructureStylesList = picklist.Styles.OfType<StructureStyle>().OrderBy(o => o.Id);

            if (!thisStructureStylesList.SequenceEqual(otherStructureStylesList))
                return false;

            return true;
        }

        /// <summary>
        /// The hash comes from the base alone, which is consistent because equal picklists also
        /// pass the base equality.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
