/*
 * Holds a picklist of point styles stored as an XML file whose name carries a "p_" prefix. The
 * style collection is created on first use with the Point kind. Save writes every point field of
 * each style, with the picklist's name and description, when anything is dirty and the entity is
 * not deleted, then marks everything unchanged. Equality extends the base picklist comparison with
 * a check that both picklists hold the same point styles in Id order.
 */
using Galrono.StylesLibrary.BaseLibrary;
using Galrono.StylesLibrary.Properties;
using Galrono.StylesLibrary.Styles;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;

namespace Galrono.StylesLibrary.Picklists
{
    // Class definition.
    public class PointPicklist : PicklistBaseStyle, IEquatable<PointPicklist>
    {
        #region Member variables
        /// <summary>
        /// Prefix passed to the base class by the new-picklist constructor and RepathFileName.
        /// </summary>
        private const string _prefixName = "p_";
        private StylesCollection<StyleBase> _styles;
        #endregion

        #region Properties

        /// <summary>
        /// Created on first read; there is no setter, so callers edit the returned collection.
        /// </summary>
        public override StylesCollection<StyleBase> Styles
        {
            get
            {
                if (_styles == null)
                {
                    _styles = new StylesCollection<StyleBase>(StylesCollection<StyleBase>.Styles.Point);
                }

                return _styles;
            }
        }

        #endregion

        /// <summary>
        /// Recomputes the file path for a new picklist name, keeping the "p_" prefix.
        /// </summary>
        public override void RepathFileName(string picklistName)
        {
            base.Repath(_prefixName, picklistName);
        }

        #region Constructors

        /// <summary>
        /// For a new picklist: the file path is built from the directory, prefix and name.
        /// </summary>
        public PointPicklist(string directory, string picklistName, string pickListDescription, bool isNew = true)
            : base(picklistName, pickListDescription, true)
        {
            base.AddPrefixToFileName(directory, _prefixName, picklistName);

            // Each instance gets its own Bitmap made from the resource image.
            base.Icon = new Bitmap(Galrono.StylesLibrary.Properties.Resources.Point);
        }

        /// <summary>
        /// For a picklist with an existing file path; no prefix is added.
        /// </summary>
        public PointPicklist(string pathOfFile, string pickListName, string picklistDescription) 
            : base(pathOfFile, pickListName, picklistDescription, false)
        {
            base.Icon = new Bitmap(Galrono.StylesLibrary.Properties.Resources.Point);
        }
        #endregion

        /// <summary>
        /// Returns false when nothing is dirty or the picklist is deleted, leaving its state
        /// unchanged in both cases. XDocument.Save overwrites any existing file at FilePath.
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
                        // Each Style element carries the PointStyleType name as a type attribute
                        // and writes every point field, whatever the type; OfType leaves out
                        // anything that is not a PointStyle.
                        XDocument picklistDoc = new XDocument(
                            new XElement("Picklist",
                                new XAttribute("type", "Point"),
                                new XElement("Name", this.Name),
                                new XElement("Description", this.Description),
                                new XElement("Styles",
                                    from style in this.Styles.OfType<PointStyle>()
                                    select new XElement("Style",
                                        new XAttribute("type", style.PointStyleType.ToString()),
                                        new XElement("Id", style.Id),
                                        new XElement("Description", style.Description),
                                        new XElement("Comment", style.Comment),
                                        new XElement("Group", SaveGroup(style.Group)),
                                        new XElement("Colour", style.Colour),
                                        new XElement("Shape", style.Shape),
                                        new XElement("Size", style.Size),
                                        new XElement("FontName", style.FontName),
                                        new XElement("FontStyle", style.FontStyle),
                                        new XElement("Rotation", style.Rotation),
                                        new XElement("FileName", style.FileName),
                                        new XElement("CustomStyle", style.CustomStyle)
                                    )
                                )
                            )
                        );

                        picklistDoc.Save(base.FilePath);

                        savedSuccessfully = true;
                    }

                    // Dirty flags are cleared only after the write succeeds; an exception from
                    // Save is rethrown and leaves them set.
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
        /// Requires base equality first, then casts and compares the styles through the typed
        /// overload.
        /// </summary>
        public override bool Equals(object other)
        {
            if (other == null)
                return false;

            if (!base.Equals(other))
                return false;

            return Equals((PointPicklist)other);
        }

        public bool Equals(PointPicklist pointPicklist)
        {
            if (pointPicklist == null)
                return false;

            if (!base.Equals((PicklistBase)pointPicklist))
                return false;

            // Sorting both lists by Id makes insertion order irrelevant; SequenceEqual then
            // compares each pair with PointStyle's own equality.
            IEnumerable<PointStyle> thisPointStylesList = this.Styles.OfType<PointStyle>().OrderBy(o => o.Id);
            IEnumerable<PointStyle> otherPointStylesList = pointPicklist.Styles.OfType<PointStyle>().OrderBy(o => o.Id);

            if (!thisPointStylesList.SequenceEqual(otherPointStylesList))
                return false;

            return true;
        }

        /// <summary>
        /// Hashes only the base fields, which agrees with Equals, since equal picklists are always
        /// equal at the base level.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
