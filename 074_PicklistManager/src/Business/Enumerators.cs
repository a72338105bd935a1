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
                case Galrono.ObjectType.Line:
                    {
                        objType = "Line";
                        break;
                    }
                case Galrono.ObjectType.Point:
                    {
                        objType = "Point";
                        break;
                    }
                case Galrono.ObjectType.Region:
                    {
                        objType = "Polygon";
                        break;
                    }
                case Galrono.ObjectType.Text:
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
            Galrono.ObjectType objType = Galrono.ObjectType.Unknown;

            // Case-insensitive, so "line", "LINE" and "Line" all map to ePline. A null theType
            // throws here.
            if (theType.ToUpperInvariant() == "Line".ToUpperInvariant())
            {
                objType = Galrono.ObjectType.Line;
            }
            else if (theType.ToUpperInvariant() == "Point".ToUpperInvariant())
            {
                objType = Galrono.ObjectType.Point;
            }
            else if (theType.ToUpperInvariant() == "Polygon".ToUpperInvariant())
            {
                objType = Galrono.ObjectType.Region;
            }
            else if (theType.ToUpperInvariant() == "Text".ToUpperInvariant())
            {
                objType = Galrono.ObjectType.Text;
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
