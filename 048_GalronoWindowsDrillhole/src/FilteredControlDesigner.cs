/*
 * Hides a fixed set of standard control properties (accessibility, cursor, tab order, validation,
 * scrolling, sizing) and the AxisRect, XAxis and YAxis entries from the design-time property grid.
 * The constructor fills the list through the shared static AddFilteredProperties, which
 * FilteredParentControlDesigner also calls, so both designers hide the same names.
 * PreFilterProperties runs after the base filtering and replaces each listed descriptor with a
 * copy marked Browsable(false). Names the component does not have are skipped, so the list can
 * name properties that only some controls expose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms.Design;

namespace Galrono.Windows.Drillhole
{
    public class FilteredControlDesigner : ControlDesigner
    {
        /// <summary>
        /// Protected so a derived designer can add further names after this constructor has filled
        /// it.
        /// </summary>
        protected List<string> _propertiesToHide;

        public FilteredControlDesigner()
        {
            _propertiesToHide = new List<string>();
            AddFilteredProperties(ref _propertiesToHide);
        }

        /// <summary>
        /// Appends names without checking for duplicates, so calling it twice on one list adds
        /// every name twice.
        /// </summary>
        public static void AddFilteredProperties(ref List<string> properties)
        {
            properties.Add("AccessibleDescription");
            properties.Add("AccessibleName");
            properties.Add("AccessibleRole");
            properties.Add("Cursor");
            properties.Add("RightToLeft");
            properties.Add("UseWaitCursor");
            properties.Add("Enabled");
            properties.Add("TabIndex");
            properties.Add("TabStop");
            properties.Add("Visible");
            properties.Add("AllowDrop");
            properties.Add("AutoValidate");
            properties.Add("ContextMenuStrip");
            properties.Add("DoubleBuffered");
            properties.Add("ImeMode");
            properties.Add("Tag");
            properties.Add("CausesValidation");
            properties.Add("Anchor");
            properties.Add("AutoScaleMode");
            properties.Add("AutoScroll");
            properties.Add("AutoScrollMargin");
            properties.Add("AutoScrollMinSize");
            properties.Add("AutoSize");
            properties.Add("AutoSizeMode");
            properties.Add("MaximumSize");
            properties.Add("MinimumSize");
            properties.Add("Padding");
            properties.Add("AxisRect");
            properties.Add("XAxis");
            properties.Add("YAxis");
        }



        protected override void PreFilterProperties(System.Collections.IDictionary properties)
        {
            // The base designer's own filtering runs first, so the descriptors replaced below are
            // the ones it leaves in the dictionary.
            base.PreFilterProperties(properties);

            if (_propertiesToHide == null)
                return;

            foreach (string s in _propertiesToHide)
            {
                // Names missing from this component's dictionary are ignored rather than added.
                if (properties.Contains(s))
                {
                    PropertyDescriptor temp = (PropertyDescriptor)properties[s];
                    if (temp != null)
                    {
                        AttributeCollection oldAttributeCollection = temp.Attributes;
                        // A descriptor's attributes cannot be edited in place, so an array one
                        // slot longer is built; for example 5 existing attributes give an array of
                        // 6 with BrowsableAttribute(false) at index 5.
                        Attribute[] attrArray = new Attribute[oldAttributeCollection.Count + 1];
                        oldAttributeCollection.CopyTo(attrArray, 0); // store the current attributes
                        attrArray[oldAttributeCollection.Count] = new BrowsableAttribute(false);
                        temp = TypeDescriptor.CreateProperty(temp.ComponentType, temp, attrArray);

                        // Writing the new descriptor back under the same key is what makes the
                        // grid see it as hidden.
                        properties[s] = temp;
                    }
                }
            }
        }

    }
}
