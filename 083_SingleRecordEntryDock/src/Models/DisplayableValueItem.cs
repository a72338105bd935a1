/*
 * Immutable entry for a picklist or lookup whose ToString returns the Display text, so list
 * controls show that text directly.
 */
namespace SingleRecordEntryDock.Models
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
            // A comment is appended in brackets, for example description "Red" with comment "fill"
            // displays "Red [fill]"; a null or empty comment displays the description alone.
            Display = string.IsNullOrEmpty(comment) ?  description : string.Format("{0} [{1}]", description, comment);
            Comment = comment;
        }

        public override string ToString()
        {
            return Display;
        }
    }
}
