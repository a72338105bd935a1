/*
 * Declares the handler signature for point change events and the event data it carries. The data
 * is the kind of change plus an optional previous value. Four shared instances cover changes that
 * carry no previous value, and they are reused for every event.
 */
using System;

namespace Galrono.Graph.PointData
{
	public delegate void PointChangedHandler(object obj, PointChangedEventArgs args);
    
    public class PointChangedEventArgs: EventArgs
	{
	    public enum ChangeType {
            Undefined,
            Bin,
            Location,
            Selection
        }
        /// <summary>
        /// Shared and reused for every raise. Their fields are public and writable, so changing one
        /// alters it for all later events.
        /// </summary>
        public static readonly PointChangedEventArgs
            Empty = new PointChangedEventArgs(ChangeType.Undefined),
		    LocationChanged = new PointChangedEventArgs(ChangeType.Location),
		    BinChanged = new PointChangedEventArgs(ChangeType.Bin),
		    SelectionChanged = new PointChangedEventArgs(ChangeType.Selection);

        public ChangeType changeType;
        public object previousValue;

        public PointChangedEventArgs(ChangeType type)
        {
            this.changeType = type;
        }

        public PointChangedEventArgs(ChangeType type, object oldValue)
        {
            this.changeType = type;
            this.previousValue = oldValue;
        }
	}
}
