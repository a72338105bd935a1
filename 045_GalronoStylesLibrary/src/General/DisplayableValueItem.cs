/*
 * Holds a description, an optional comment and a Display text that shows the comment in brackets
 * when there is one, all set only through the constructors.
 */
namespace Galrono.StylesLibrary.General
{
    public class DisplayableValueItem
    {
        public string Display { get; private set; }

        public string Description { get; private set; }

        public string Comment { get; private set; }

        public DisplayableValueItem(string description)
        {
            Description = description;
            Display = description;
            Comment = string.Empty;
        }

        public DisplayableValueItem(string description, string comment)
        {
            Description = description;
            // Example: ("Solid", "default") gives Display "Solid [default]"; a null or empty
            // comment leaves Display equal to the description.
            Display = string.IsNullOrEmpty(comment) ? description : string.Format("{0} [{1}]", description, comment);
            Comment = comment;
        }
    }
}
