/*
 * Applies the same property hiding as FilteredControlDesigner to controls designed with
 * ParentControlDesigner, which can host child controls at design time. The name list comes from
 * FilteredControlDesigner.AddFilteredProperties, so changing that method changes both designers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace Galrono.Windows.Drillhole
{
    public class FilteredParentControlDesigner : ParentControlDesigner
    {
        protected List<string> _propertiesToHide;

        public FilteredParentControlDesigner()
        {
            _propertiesToHide = new List<string>();
            FilteredControlDesigner.AddFilteredProperties(ref _propertiesToHide);
        }
               
        /// <summary>
        /// Same steps as in FilteredControlDesigner: base filtering first, then each listed
        /// descriptor present is rebuilt with an added Browsable(false).
        /// </summary>
        protected override void PreFilterProperties(System.Collections.IDictionary properties)
        {
            base.PreFilterProperties(properties);

            if (_propertiesToHide == null)
                return;

            foreach (string s in _propertiesToHide)
            {
                if (properties.Contains(s))
                {
                    PropertyDescriptor temp = (PropertyDescriptor)properties[s];
                    if (temp != null)
                    {
                        AttributeCollection oldAttributeCollection = temp.Attributes;
                        Attribute[] attrArray = new Attribute[oldAttributeCollection.Count + 1];
                        oldAttributeCollection.CopyTo(attrArray, 0); // store the current attributes
                        attrArray[oldAttributeCollection.Count] = new BrowsableAttribute(false);
                        // The rebuilt descriptor keeps all earlier attributes and only gains the
                        // extra Browsable entry.
                        temp = TypeDescriptor.CreateProperty(temp.ComponentType, temp, attrArray);

                        properties[s] = temp;
                    }
                }
            }
        }

    }
}
