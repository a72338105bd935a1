/*
 * Event data holding a sequence of duplicate styles: the constructor stores whatever reference it
 * is given, null included, and Duplicates returns it unchanged.
 */
using Galrono.StylesLibrary.BaseLibrary;
using System;
using System.Collections.Generic;

namespace Galrono.StylesLibrary.Styles
{
    public class StyleDuplicateEventArgs : EventArgs
    {
        private IEnumerable<StyleBase> dups;

        public StyleDuplicateEventArgs(IEnumerable<StyleBase> duplicateStyles)
        {
            dups = duplicateStyles;
        }

        public IEnumerable<StyleBase> Duplicates
        {
            get
            {
                return dups;
            }
        }
    }
}
