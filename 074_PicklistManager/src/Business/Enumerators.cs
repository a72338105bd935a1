namespace PicklistManager.Business
{
    /// <summary>
    /// Enumerators used in the application.
    /// </summary>
    internal class Enumerators
    {
        /// <summary>
        /// get the picklist type as a string.
        /// </summary>
        /// <param name="theType">The type.</param>
        /// <returns></returns>
        internal static string GetPicklistTypeString(Galrono.ObjectType theType)
        {
            // Types not listed, including structures, give an empty string.
            string objType = string.Empty;

            switch (theType)
            {
                case Galrono.ObjectType.ePline:
                    {
                        objType = "Line";
                        break;
                    }
                case Galrono.ObjectType.ePoint:
                    {
                        objType = "Point";
                        break;
                    }
                case Galrono.ObjectType.eRegion:
                    {
                        objType = "Polygon";
                        break;
                    }
                case Galrono.ObjectType.eText:
                    {
                        objType = "Text";
                        break;
                    }
            }

            return objType;
        }

        /// <summary>
        /// Gets the type of the picklist.
        /// </summary>
        /// <param name="theType">The string.</param>
        /// <returns></returns>
        internal static Galrono.ObjectType GetPicklistType(string theType)
        {
            Galrono.ObjectType objType = Galrono.ObjectType.eUnknown;

            // Case-insensitive, so "line", "LINE" and "Line" all map to ePline. A null theType
            // throws here.
            if (theType.ToUpperInvariant() == "Line".ToUpperInvariant())
            {
                objType = Galrono.ObjectType.ePline;
            }
            else if (theType.ToUpperInvariant() == "Point".ToUpperInvariant())
            {
                objType = Galrono.ObjectType.ePoint;
            }
            else if (theType.ToUpperInvariant() == "Polygon".ToUpperInvariant())
            {
                objType = Galrono.ObjectType.eRegion;
            }
            else if (theType.ToUpperInvariant() == "Text".ToUpperInvariant())
            {
                objType = Galrono.ObjectType.eText;
            }
            return objType;
        }

        /// <summary>
        /// Reorders the type of the list item.
        /// </summary>
        internal enum ListItemReorderType
        {
            /// <summary>
            /// Move up
            /// </summary>
            MoveUp,
            /// <summary>
            /// Move down
            /// </summary>
            MoveDown
        }
    }
}
