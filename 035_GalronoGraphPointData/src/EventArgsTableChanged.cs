/*
 * Event data naming the table cell that changed. The row is ALL_ROWS (-1) when a whole column
 * changed.
 */
using System;

namespace Galrono.Graph.PointData
{
	public class EventArgsTableChanged: EventArgs
	{
        public const int ALL_ROWS = -1;
		private int _row;
		private int _column;

		public int Row { get { return this._row; } }
		public int Column { get { return this._column; } }

		public EventArgsTableChanged(int row, int column)
		{
            this._row = row;
			this._column = column;
		}

        /// <summary>
        /// Builds a whole-column change: the row is set to ALL_ROWS.
        /// </summary>
        public EventArgsTableChanged(int column) 
        {
            this._row = EventArgsTableChanged.ALL_ROWS;
            this._column = column;
        }
	}
}
