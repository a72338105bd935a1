/*
 * Builds a two-level aoristic grouped plot. Records whose time span is stored in an aoristic
 * from/to column pair are binned first by a primary date/time grouping, then by a secondary
 * grouping inside each primary bin, forming a grid of sub-group points. CreatePoints drives the
 * work: it queries the primary bins and has CaptureGroupValues list every primary and secondary
 * key in display order. It then builds an empty grid and fills it through
 * PerformSecondaryGrouping, which spreads each bin's weight across secondary bins after
 * ExpandAndReFilterGroup trims records. The key lists and created points are cached until a
 * property change sets the rebuild flag, and ColorGroupedGroupPoints finally maps each cell's
 * weight onto a hue ramp.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Galrono.Graph.PointData;
using Galrono.IO;

namespace Graphing.AutoCaclulate
{
    /// <summary>
    /// Extends AoristicGroupedPlot with a secondary grouping, reusing the base's primary bin size,
    /// group column, point cache, data table and rebuild flag; the secondary column must carry
    /// FROM_FIELD and TO_FIELD metadata because PerformSecondaryGrouping reads them directly.
    /// </summary>
    public class AoristicTwinGroupedPlot : AoristicGroupedPlot, IDerrivedTwinGroupedPoints
    {
        #region Public Properties
        /// <summary>
        /// Bin size for the secondary grouping. Only a changed value flags the points for
        /// rebuilding; setting Unknown makes CreatePoints return null.
        /// </summary>
        public DateTimeGrouping AoristicBinSizeSecondary
        {
            get { return _aoristicBinSizeSecondary; }
            set
            {
                if (_aoristicBinSizeSecondary == value) return;
                _aoristicBinSizeSecondary = value;
                RecreatePoints = true;
            }
        }

        // Holds the column from which secondary group values are generated
        // Must be datetime
        public string FieldGroupSecondary
        {
            get { return _strGroupSecondary; }
            set
            {
                // Unlike the bin size setter, any assignment, even of the same name, flags a
                // rebuild. The column's extended properties are expected to hold the FROM_FIELD
                // and TO_FIELD names, which PerformSecondaryGrouping looks up for every primary
                // bin.
                _strGroupSecondary = value;
                RecreatePoints = true;
            }
        }

        /// <summary>
        /// Secondary key labels in display order. Reading it first rebuilds the points when
        /// flagged, because the key list is only refreshed by CreatePoints; the keys are copied to
        /// a new array before being turned into descriptions, so the stored list keeps its DateTime
        /// and null-label values.
        /// </summary>
        public object[] GroupSecondaryValues
        {
            get
            {
                if (_recreatePoints)
                    CreatePoints();
                object[] items = _groupSecondaryValues.ToArray();

                for (int n = 0; n < items.Length; n++)
                {
                    items[n] = GetDescripton(items[n], _aoristicBinSizeSecondary);
                }

                return items;
            }
        }
        #endregion

        #region Protected Properties
        /// <summary>
        /// Defaults to Year, so a new plot has a secondary grouping even if none is set.
        /// </summary>
        protected DateTimeGrouping _aoristicBinSizeSecondary = DateTimeGrouping.Year;

        protected String _strGroupSecondary = "";        

        /// <summary>
        /// Ordered secondary keys filled by CaptureGroupValues; positions here match the positions
        /// of sub-group points inside each primary group point, which PerformSecondaryGrouping
        /// relies on when it indexes with IndexOf.
        /// </summary>
        private List<object> _groupSecondaryValues = new List<object>();
        #endregion

        #region Constructors
        /// <summary>
        /// Passes every behaviour flag straight to the base, without the clock-specific settings
        /// applied by the other constructor.
        /// </summary>
        public AoristicTwinGroupedPlot(Type graphType, bool bGroupPlotted, bool bAutoXIndex, bool bAutoYIndex, bool bAutoXCount, bool bAutoYCount)
            : base(graphType, bGroupPlotted, bAutoXIndex, bAutoYIndex, bAutoXCount, bAutoYCount)
        {}

        public AoristicTwinGroupedPlot(Type graphType):
            base(graphType)
        {
            // For clock graphs each bin is coloured on its own: the independent bin flag later
            // makes CreatePoints call ColorGroupedGroupPoints, while X becomes the automatic index
            // and Y the automatic count.
            if (_graphType == typeof(GraphDataClock))
            {
                _bGroupPlotted = true;
                _bPositionDependentOnSubPoints = false;
                _bIndependentBin = true;
                _bAutoXIndex = true;
                _bAutoYCount = true;
            }

            // The rectangular clock gets the same settings as the round clock.
            if (_graphType == typeof(GraphRectClock))
            {
                _bGroupPlotted = true;
                _bPositionDependentOnSubPoints = false;
                _bIndependentBin = true;
                _bAutoXIndex = true;
                _bAutoYCount = true;
            }
        }

        /// <summary>
        /// The finalizer runs disposal with false, so only the non-managed part of cleanup takes
        /// place here.
        /// </summary>
        ~AoristicTwinGroupedPlot()
        {
            Dispose(false);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the cached points unless a rebuild is flagged, otherwise rebuilds the whole
        /// grid. Returns null when either bin size is Unknown or when progress is aborted before
        /// building starts, and throws when the primary column is not aoristic. An abort during
        /// binning returns partly filled points with the rebuild flag left set.
        /// </summary>
        public override Points CreatePoints()
        {
            // Return if _createdPoints are valid
            int iGroupCol = _dataTable.Columns.IndexOf(_strY);
            int iGroupColumn = _dataTable.Columns.IndexOf(_strGroup);

            // May be null; every progress call below is guarded, so the build also runs without a
            // progress form.
            var counterProgress = GraphingForm.Progress;

            int stepCounter = 1;

            // The cached result is reused only while nothing has flagged a rebuild.
            if (_createdPoints != null && !_recreatePoints)
            {
                return _createdPoints;
            }
            
            // shortcut if not enough info to make groups proceed
            if (_aoristicBinSize == DateTimeGrouping.Unknown || _aoristicBinSizeSecondary == DateTimeGrouping.Unknown)
            {
                return null;
            }

            // The previous points are disposed before the new set replaces them.
            if (_createdPoints != null)
            {
                _createdPoints.Dispose();
                // We have to be able to keep the points that were here before so that the color can be rebinded to something that exists.
            }

            IEnumerable<IGrouping<object, IPointData>> groups;
            string fromField;
            string toField;

            // The primary column must be marked aoristic; its extended properties name the from
            // and to fields holding each record's start and end.
            if (!String.IsNullOrEmpty(_strGroup) && _dataTable.Columns[_strGroup].ExtendedProperties.ContainsKey(DataGrouping.MetaDataKeys.IS_AORISTIC))
            {
                fromField = (string)_dataTable.Columns[_strGroup].ExtendedProperties[DataGrouping.MetaDataKeys.FROM_FIELD];
                toField = (string)_dataTable.Columns[_strGroup].ExtendedProperties[DataGrouping.MetaDataKeys.TO_FIELD];

                // ToArray materialises the query once, so the count, CaptureGroupValues and the
                // binning loop all enumerate the same groups instead of rerunning the filter.
                groups = BinningMethods
                    .InitAoristicFilterQuery(_pointCache, _dataTable, fromField, toField,
                                        _aoristicBinSize)
                    .ToArray();
            }
            else
                throw new Exception("Aoristic groups do not support normal columns, they must have an aoristic column");

            var groupCount = groups.Count();

            if (counterProgress != null)
            {
                // Progress counts query groups, not primary keys.
                counterProgress.Begin(0, groupCount);

                // An abort requested before building clears the cached points and returns null,
                // leaving the rebuild flag as it was.
                if (counterProgress.IsAborting)
                {
                    counterProgress.End();
                    _createdPoints = null;
                    return null;
                }

                counterProgress.SetText(Resource.ProgressGroupedPoints);

                // Integer division: with fewer groups than DEFAULT_UPDATE_COUNT the result is 0,
                // clamped to 1 so the modulo below never divides by zero and progress is reported
                // at every step.
                stepCounter = groupCount / Util.DEFAULT_UPDATE_COUNT;
                if (stepCounter < 1)
                    stepCounter = 1;
            }

            // Capacity is the number of query groups, not the number of primary keys created
            // below.
            _createdPoints = PointsFactory.CreatePoints(Resource.LabelPointsGroupPlot, groupCount);

            // Get a list of groups that should be in the final output sorted correctly
            CaptureGroupValues(_groupValues, _groupSecondaryValues, groups, _aoristicBinSize, _aoristicBinSizeSecondary, fromField, toField);

            // Create the groups
            var counter = 0;
            // counter numbers the primary group points; counter2 keeps growing across all of them,
            // so every sub-group point gets a distinct index in the grid. With 7 primary and 24
            // secondary keys it runs from 0 to 167.
            var counter2 = 0;

            Points subPoints = null;
            GroupPointData groupPoint, subGroupPoint;
            // Builds the full grid up front, one primary point per key and one sub-group point per
            // secondary key inside it, so empty cells exist with zero weight and are later
            // coloured white.
            foreach (var key in _groupValues)
            {
                subPoints = PointsFactory.CreateAoristicPoints(Resource.LabelPointsGroupPlotSubPoints, 0);

                // The primary point's index is counter and its label is the key formatted for the
                // primary bin size.
                groupPoint = NewGroupPoint(0, counter, subPoints,
                                 GetDescripton(key, _aoristicBinSize),
                                 _bIndependentBin);

                foreach (var key2 in _groupSecondaryValues)
                {
                    // Each cell gets its own aoristic points collection, which
                    // AddAoristicWeightedRange fills and whose AoristicWeight drives colouring.
                    subPoints = PointsFactory.CreateAoristicPoints(Resource.LabelPointsGroupPlotSubPoints, 0);
                
                    subGroupPoint = NewGroupPoint(0, counter2, subPoints,
                                         GetDescripton(key2, _aoristicBinSizeSecondary),
                                         _bIndependentBin);

                    // Sub-group points are added in secondary key order, so each one's index
                    // equals its key's index in _groupSecondaryValues.
                    groupPoint.GroupPoints.Add(subGroupPoint);
                    
                    counter2++;
                }

                _createdPoints.Add(groupPoint);
                counter++;
            }

            // Bin them all
            var groupIndex = _createdPoints.Count - 1;

            float keyWeight = 1f, temp = 1f;
            var aborted = false;
            counter = 0;

            foreach (var group in groups)
            {
                // A string key marks the null group. Its points go to the last primary point,
                // which is the null label appended last by CaptureGroupValues, and that point's Y
                // grows by one for the whole group, not per point.
                if (group.Key as String != null)
                {
                    keyWeight = 1f;
                    ((GroupPointData)_createdPoints[groupIndex]).GroupPoints.AddRange(group);

                    _createdPoints[groupIndex].Y += keyWeight;
                }
                else
                {
                    // A BinResult lists every primary key the group's records overlap; each listed
                    // primary point receives the secondary split of the whole group.
                    var keyRange = (BinResult)group.Key;
                    temp = 1f / keyRange.Items.Length;
                    keyWeight = temp * group.Count();

                    foreach (DateTime grpKey in keyRange.Items)
                    {
                        // Positions in _groupValues equal positions in _createdPoints, since the
                        // grid was built in that order.
                        counter = _groupValues.IndexOf(grpKey);

                        // here we do the secondary grouping and add the values
                        temp = PerformSecondaryGrouping(group, _groupSecondaryValues, ((GroupPointData)_createdPoints[counter]).GroupPoints, grpKey);
                        // The primary point's height grows by the sum of the weights its secondary
                        // cells received for this group.
                        _createdPoints[counter].Y += temp;
                    }
                }
                

                if (counterProgress != null)
                {
                    // Progress is reported when counter is a multiple of stepCounter; after a
                    // BinResult group, counter holds the last primary index looked up.
                    if ((counter % stepCounter) == 0)
                    {
                        counterProgress.StepTo(counter);
                        // An abort stops binning at once, and the points built so far are still
                        // returned.
                        if (counterProgress.IsAborting)
                        {
                            aborted = true;
                            break;
                        }
                    }
                }

                counter++;
            }

            // Sort by column 1 so the order is Group 1 = X1, Group 2 = X2
            if (_bAutoXCount)  // they are sorted by count at the moment
                SwitchXYValuesInPoints(_createdPoints);

            // Progress is ended whether or not binning was aborted.
            if (counterProgress != null)
                counterProgress.End();

            // Leaving the flag set after an abort makes the next read of the points or of
            // GroupSecondaryValues rebuild from scratch.
            _recreatePoints = aborted;

            // Colouring runs only for independent bins, such as the clock graph types.
            if (_bIndependentBin)
                ColorGroupedGroupPoints(_createdPoints);

            // Listeners are notified even when binning was aborted.
            TriggerOnPointsCreated();
            return _createdPoints;
        }

        // group binKey is the start of the group size sgs
        // primaryGroupBase is the start of primary group size psgs

        // Cases
        // - psgs == sgs simple, return 'points'
        // - psgs less than sgs, use binKey to find the groups in 'points' that contain that key
        // - psgs larger than sgs, find the points in 'points' (which are of a smaller scale) that would later be grouped into psgs
        private float PerformSecondaryGrouping(IEnumerable<IPointData> points, List<object> groupValues, Points binPoints, DateTime primaryGroupBase)
        {
            // Splits one primary group's records into secondary bins for the primary key
            // primaryGroupBase. It adds weighted points to the matching cells of binPoints and
            // returns the total weight added, which the caller adds to the primary point's Y.
            IEnumerable<IGrouping<object, IPointData>> groups;

            // The field names come from the secondary column's own metadata, so they may differ
            // from the primary column's from and to fields.
            var fromField = (string)_dataTable.Columns[_strGroupSecondary].ExtendedProperties[DataGrouping.MetaDataKeys.FROM_FIELD];
            var toField = (string)_dataTable.Columns[_strGroupSecondary].ExtendedProperties[DataGrouping.MetaDataKeys.TO_FIELD];

            float keyWeight, temp;
            int tempIndex;
            var combinedSum = 0f;

            // Unlike the primary query this one is not materialised, so it is evaluated lazily by
            // the loop below.
            groups = BinningMethods
                .InitAoristicFilterQuery(points, _dataTable, fromField, toField,
                                        _aoristicBinSizeSecondary);

            foreach (var group in groups)
            {
                // The null group goes to the last cell, which holds the null label when
                // CaptureGroupValues appended one; its weight is one per group.
                if (group.Key as String != null)
                {
                    keyWeight = 1f;
                    tempIndex = groupValues.Count - 1;
                    ((GroupPointData)binPoints[tempIndex]).GroupPoints.AddRange(group);

                    binPoints[tempIndex].Y += keyWeight;
                    combinedSum += keyWeight;


                }
                else
                {
                    // Create a time range
                    var keyRange = (BinResult)group.Key;

                    // Each secondary key a group spans gets an equal share of it: a group whose
                    // records cover 4 hourly bins gives 0.25 to each bin.
                    temp = 1f / keyRange.Items.Length;

                    foreach (DateTime grpKey in keyRange.Items.Distinct())
                    {
                        // Index into the secondary key list, which matches the cell order inside
                        // binPoints.
                        tempIndex = groupValues.IndexOf(grpKey);

                        // grpKey begins before primary group, possibly ends while in primary group
                        //     ends within: collect the points that are in the primary group, add weight
                        if (BinningMethods.IsInRange(grpKey, _aoristicBinSizeSecondary, primaryGroupBase, _aoristicBinSize))
                        {
                            // Only secondary keys that IsInRange places inside the primary bin
                            // receive weight. The group is then narrowed to the records that
                            // overlap this secondary key within the primary bin; the narrowing is
                            // lazy and runs when AddAoristicWeightedRange enumerates it.
                            var expandedGroup = ExpandAndReFilterGroup(group, grpKey, primaryGroupBase, _dataTable, fromField, toField);
                            // Recreate group from points limited to the range of the primary group, to account for both cases.
                            // Only apply weight for the points that are in the primary group.
                            keyWeight = ((AoristicPoints) ((GroupPointData) binPoints[tempIndex]).GroupPoints).AddAoristicWeightedRange(expandedGroup, temp);
                            // The weight returned by the cell's points collection becomes the
                            // cell's Y increment and part of the sum returned to CreatePoints.
                            binPoints[tempIndex].Y += keyWeight;
                            combinedSum += keyWeight;
                        }
                    }
                }
            }

            return combinedSum;
        }

        // Expanded group points to affect positional logic in the case of finer grouped bins
        // include the extended columns for logic in the case where time rolls through to midnight.
        // group = the filter group from IPointData.Key perspective
        // groupKey = value to retrieve the BinResult.Items for description comparisons (binKey)
        // primaryGroup = this is the key of the primary filter (referencing a larger dataset)
        private IEnumerable<IPointData> ExpandAndReFilterGroup(IGrouping<object, IPointData> group, DateTime binKey, DateTime primaryGroupBase, ITableStore dataTable, string fromField, string toField)
        {
            // Only the Days-by-Hour and DayOfMonth-by-Hour pairs trim records, since a record may
            // run past midnight into or out of the primary day. Take a record from 22:00 on the
            // 3rd to 02:00 on the 4th. With the 3rd as primary it starts that day, so hour keys 22
            // and 23 keep it and 01 drops it. With the 4th as primary it ends that day, so hour 23
            // drops it (23 > 2) and hours 01 and 02 keep it.
            if (_aoristicBinSize == DateTimeGrouping.Days &&
                _aoristicBinSizeSecondary == DateTimeGrouping.Hour)
            {
                int tempFrom = dataTable.Columns.IndexOf(fromField);
                int tempTo = dataTable.Columns.IndexOf(toField);
                DateTime tempX, tempY;

                foreach (var point in group)
                {
                    // Start and end are read from the table by the point's row key and column
                    // indexes, not from the point's own data source.
                    tempX = (DateTime)dataTable[point.Key, tempFrom];
                    tempY = (DateTime)dataTable[point.Key, tempTo];

                    // Case where we are in the range
                    if (tempX.Date == primaryGroupBase.Date)
                    {
                        // A record starting in the primary day counts only for hours at or after
                        // its start hour.
                        if (binKey.Hour >= tempX.Hour)
                            yield return point;
                        continue;
                    }

                    // Case where we have wrapped around
                    if (tempY.Date == primaryGroupBase.Date && binKey.Hour > tempY.Hour)
                    {
                        // A record ending in the primary day is dropped for hours after its end
                        // hour; hours up to and including the end hour keep it.
                        continue;
                    }

                    // Records that neither start nor end in the primary day, such as ones spanning
                    // it entirely, are kept for every hour.
                    yield return point;
                }
            }
            else if (_aoristicBinSize == DateTimeGrouping.DayOfMonth &&
                _aoristicBinSizeSecondary == DateTimeGrouping.Hour)
            {
                int tempFrom = dataTable.Columns.IndexOf(fromField);
                int tempTo = dataTable.Columns.IndexOf(toField);
                DateTime tempX, tempY;

                foreach (var point in group)
                {
                    tempX = (DateTime)dataTable[point.Key, tempFrom];
                    tempY = (DateTime)dataTable[point.Key, tempTo];

                    // Case where we are in the range
                    if (tempX.Day == primaryGroupBase.Day)
                    {
                        // Same rule as the Days branch but comparing only the day of the month, so
                        // records from different months with the same day number are treated
                        // alike.
                        if (binKey.Hour >= tempX.Hour)
                            yield return point;
                        continue;
                    }

                    // Case where we have wrapped around
                    if (tempY.Day == primaryGroupBase.Day && binKey.Hour > tempY.Hour)
                    {
                        continue;
                    }

                    yield return point;
                }
            }
            else
            {
                // Every other pair of bin sizes passes the group through unchanged.
                foreach (var temp in group)
                    yield return temp;
            }
        }

        /// <summary>
        /// Rebuilds both key lists in display order. Calendar groupings (Year, Months, Weeks, Days,
        /// Hours, Minutes) list every period from the truncated minimum up to the maximum,
        /// including empty ones. Cyclic groupings use fixed placeholder dates in 1901, so Hour, for
        /// example, gives 24 keys whatever the data. Any other bin size throws.
        /// </summary>
        private void CaptureGroupValues(List<object> groupValues, List<object> secondaryGroupValues, IEnumerable<IGrouping<object, IPointData>> groups, DateTimeGrouping binSize, DateTimeGrouping secondaryBinSize, string fromField, string toColumn)
        {
            // Both lists are cleared first; when the min/max/null scan reports false they stay
            // empty, without even a null label.
            groupValues.Clear();
            secondaryGroupValues.Clear();

            DateTime minValue;
            DateTime maxValue;
            int nullCount;
            if (CaptureGroupsMinMaxNull(groups, out minValue, out maxValue, out nullCount))
            {
                // This may occur if all of the key values were null
                if (minValue != DateTime.MaxValue || maxValue != DateTime.MinValue)
                {
                    DateTime secondaryMinValue;
                    DateTime secondaryMaxValue;
                    int secondaryNullCount;
                    switch (binSize)
                    {
                        case DateTimeGrouping.Year:
                            // Starts at 1 January of the earliest year, so the first key is the
                            // period start, not the record's own date.
                            for (DateTime cursor = new DateTime(minValue.Year, 1, 1);
                                 cursor <= maxValue;
                                 cursor = cursor.AddYears(1))
                            {
                                groupValues.Add(cursor);
                            }
                            break;

                        case DateTimeGrouping.Months:
                            // Starts on the first day of the earliest month and steps one month.
                            for (DateTime cursor = new DateTime(minValue.Year, minValue.Month, 1);
                                 cursor <= maxValue;
                                 cursor = cursor.AddMonths(1))
                            {
                                groupValues.Add(cursor);
                            }
                            break;

                        case DateTimeGrouping.Weeks:
                            // Weekly keys start on the Monday on or before the earliest date and
                            // step 7 days.
                            var c = new DateTime(minValue.Year, minValue.Month, minValue.Day);
                            while (c.DayOfWeek != DayOfWeek.Monday) c = c.AddDays(-1);

                            for (DateTime cursor = c;
                                 cursor <= maxValue;
                                 cursor = cursor.AddDays(7))
                            {
                                groupValues.Add(cursor);
                            }
                            break;

                        case DateTimeGrouping.Days:
                            // Truncates to midnight of the earliest day and steps one day.
                            for (DateTime cursor = new DateTime(minValue.Year, minValue.Month, minValue.Day);
                                 cursor <= maxValue;
                                 cursor = cursor.AddDays(1))
                            {
                                groupValues.Add(cursor);
                            }
                            break;

                        case DateTimeGrouping.Hours:
                            // Truncates to the hour; keys run up to the last hour start that is
                            // not after the maximum.
                            for (DateTime cursor = new DateTime(minValue.Year, minValue.Month, minValue.Day, minValue.Hour, 0, 0);
                                 cursor <= maxValue;
                                 cursor = cursor.AddHours(1))
                            {
                                groupValues.Add(cursor);
                            }
                            break;

                        case DateTimeGrouping.Minutes:
                            for (DateTime cursor = new DateTime(minValue.Year, minValue.Month, minValue.Day, minValue.Hour, minValue.Minute, 0);
                                 cursor <= maxValue;
                                 cursor = cursor.AddMinutes(1))
                            {
                                groupValues.Add(cursor);
                            }
                            break;

                        case DateTimeGrouping.Month:
                            // Month-of-year keys are the first of each month in 1901, 12 in all;
                            // only the month part matters.
                            DateTime start = new DateTime(1901, 1, 1);
                            DateTime end = new DateTime(1901, 12, 1);

                            for (DateTime cursor = start; cursor <= end; cursor = cursor.AddMonths(1))
                            {
                                groupValues.Add(cursor);
                            }
                            break;

                        case DateTimeGrouping.DayOfYear:
                            // 1901 is not a leap year, so this gives 365 keys; the expression
                            // rebuilds the same date as cursor.
                            DateTime year = new DateTime(1901, 1, 1);
                            DateTime yearEnd = new DateTime(1901, 12, 31);

                            for (DateTime cursor = year; cursor <= yearEnd; cursor = cursor.AddDays(1))
                            {
                                groupValues.Add(new DateTime(1901, 1, 1).AddDays(cursor.DayOfYear - 1));
                            }
                            break;

                        case DateTimeGrouping.DayOfMonth:
                            // December is used because it has 31 days, giving one key for every
                            // possible day of the month.
                            DateTime month = new DateTime(1901, 12, 1);
                            DateTime monthEnd = new DateTime(1901, 12, 31);

                            for (DateTime cursor = month; cursor <= monthEnd; cursor = cursor.AddDays(1))
                            {
                                groupValues.Add(cursor);
                            }
                            break;

                        case DateTimeGrouping.DayOfWeek:
                            // 1901-01-07 is a Monday, so the order runs Monday to Saturday, with
                            // Sunday (1901-01-06) placed last.
                            groupValues.Add(new DateTime(1901, 1, 7));
                            groupValues.Add(new DateTime(1901, 1, 8));
                            groupValues.Add(new DateTime(1901, 1, 9));
                            groupValues.Add(new DateTime(1901, 1, 10));
                            groupValues.Add(new DateTime(1901, 1, 11));
                            groupValues.Add(new DateTime(1901, 1, 12));
                            groupValues.Add(new DateTime(1901, 1, 6));
                            break;

                        case DateTimeGrouping.AmPm:
                            // Two keys, one minute into the morning and one minute into the
                            // afternoon.
                            groupValues.Add(new DateTime(1901, 1, 1, 0, 1, 0));
                            groupValues.Add(new DateTime(1901, 1, 1, 12, 1, 0));
                            break;

                        case DateTimeGrouping.Hour:
                            // 24 keys, one per hour of the day.
                            DateTime day = new DateTime(1901, 1, 1, 0, 0, 0);
                            DateTime dayEnd = new DateTime(1901, 1, 1, 23, 0, 0);

                            for (DateTime cursor = day; cursor <= dayEnd; cursor = cursor.AddHours(1))
                            {
                                groupValues.Add(cursor);
                            }
                            break;

                        case DateTimeGrouping.Minute:
                            // 60 keys, one per minute of an hour.
                            DateTime hour = new DateTime(1901, 1, 1, 0, 0, 0);
                            DateTime hourEnd = new DateTime(1901, 1, 1, 0, 59, 0);

                            for (DateTime cursor = hour; cursor <= hourEnd; cursor = cursor.AddMinutes(1))
                            {
                                groupValues.Add(cursor);
                            }
                            break;

                        case DateTimeGrouping.Second:
                            // 60 keys, one per second of a minute.
                            DateTime minute = new DateTime(1901, 1, 1, 0, 0, 0);
                            DateTime minuteEnd = new DateTime(1901, 1, 1, 0, 0, 59);

                            for (DateTime cursor = minute; cursor <= minuteEnd; cursor = cursor.AddSeconds(1))
                            {
                                groupValues.Add(cursor);
                            }
                            break;

                        default:
                            throw new Exception("Unknown bin size");
                    }

                    // The secondary range is scanned over the records' own from and to values
                    // rather than over the bin keys; only the out values are used here.
                    CaptureSubGroupsMinMaxNull(groups, fromField, toColumn, out secondaryMinValue, out secondaryMaxValue, out secondaryNullCount);
                    switch (secondaryBinSize)
                    {
                        case DateTimeGrouping.Year:
                            for (DateTime cursor = new DateTime(secondaryMinValue.Year, 1, 1);
                                 cursor <= secondaryMaxValue;
                                 cursor = cursor.AddYears(1))
                            {
                                secondaryGroupValues.Add(cursor);
                            }
                            break;

                        case DateTimeGrouping.Months:
                            for (DateTime cursor = new DateTime(secondaryMinValue.Year, secondaryMinValue.Month, 1);
                                 cursor <= secondaryMaxValue;
                                 cursor = cursor.AddMonths(1))
                            {
                                secondaryGroupValues.Add(cursor);
                            }
                            break;

                        case DateTimeGrouping.Weeks:
                            // Uses the same Monday alignment as the primary weekly keys.
                            var t = new DateTime(secondaryMinValue.Year, secondaryMinValue.Month, secondaryMinValue.Day);
                            while (t.DayOfWeek != DayOfWeek.Monday) t = t.AddDays(-1);

                            for (DateTime cursor = t;
                                 cursor <= secondaryMaxValue;
                                 cursor = cursor.AddDays(7))
                            {
                                secondaryGroupValues.Add(cursor);
                            }
                            break;

                        case DateTimeGrouping.Days:
                            for (DateTime cursor = new DateTime(secondaryMinValue.Year, secondaryMinValue.Month, secondaryMinValue.Day);
                                 cursor <= secondaryMaxValue;
                                 cursor = cursor.AddDays(1))
                            {
                                secondaryGroupValues.Add(cursor);
                            }
                            break;

                        case DateTimeGrouping.Hours:
                            for (DateTime cursor = new DateTime(secondaryMinValue.Year, secondaryMinValue.Month, secondaryMinValue.Day, secondaryMinValue.Hour, 0, 0);
                                 cursor <= secondaryMaxValue;
                                 cursor = cursor.AddHours(1))
                            {
                                secondaryGroupValues.Add(cursor);
                            }
                            break;

                        case DateTimeGrouping.Minutes:
                            for (DateTime cursor = new DateTime(secondaryMinValue.Year, secondaryMinValue.Month, secondaryMinValue.Day, secondaryMinValue.Hour, secondaryMinValue.Minute, 0);
                                 cursor <= secondaryMaxValue;
                                 cursor = cursor.AddMinutes(1))
                            {
                                secondaryGroupValues.Add(cursor);
                            }
                            break;

                        case DateTimeGrouping.Month:
                            // Cyclic secondary groupings reuse the same 1901 placeholder keys as
                            // the primary list.
                            DateTime start1 = new DateTime(1901, 1, 1);
                            DateTime end1 = new DateTime(1901, 12, 1);

                            for (DateTime cursor = start1; cursor <= end1; cursor = cursor.AddMonths(1))
                            {
                                secondaryGroupValues.Add(cursor);
                            }
                            break;

                        case DateTimeGrouping.DayOfYear:
                            DateTime year1 = new DateTime(1901, 1, 1);
                            DateTime yearEnd1 = new DateTime(1901, 12, 31);

                            for (DateTime cursor = year1; cursor <= yearEnd1; cursor = cursor.AddDays(1))
                            {
                                secondaryGroupValues.Add(new DateTime(1901, 1, 1).AddDays(cursor.DayOfYear - 1));
                            }
                            break;

                        case DateTimeGrouping.DayOfMonth:
                            DateTime month1 = new DateTime(1901, 12, 1);
                            DateTime monthEnd1 = new DateTime(1901, 12, 31);

                            for (DateTime cursor = month1; cursor <= monthEnd1; cursor = cursor.AddDays(1))
                            {
                                secondaryGroupValues.Add(cursor);
                            }
                            break;

                        case DateTimeGrouping.DayOfWeek:
                            secondaryGroupValues.Add(new DateTime(1901, 1, 7));
                            secondaryGroupValues.Add(new DateTime(1901, 1, 8));
                            secondaryGroupValues.Add(new DateTime(1901, 1, 9));
                            secondaryGroupValues.Add(new DateTime(1901, 1, 10));
                            secondaryGroupValues.Add(new DateTime(1901, 1, 11));
                            secondaryGroupValues.Add(new DateTime(1901, 1, 12));
                            secondaryGroupValues.Add(new DateTime(1901, 1, 6));
                            break;

                        case DateTimeGrouping.AmPm:
                            secondaryGroupValues.Add(new DateTime(1901, 1, 1, 0, 1, 0));
                            secondaryGroupValues.Add(new DateTime(1901, 1, 1, 12, 1, 0));
                            break;

                        case DateTimeGrouping.Hour:
                            DateTime day1 = new DateTime(1901, 1, 1, 0, 0, 0);
                            DateTime dayEnd1 = new DateTime(1901, 1, 1, 23, 0, 0);

                            for (DateTime cursor = day1; cursor <= dayEnd1; cursor = cursor.AddHours(1))
                            {
                                secondaryGroupValues.Add(cursor);
                            }
                            break;

                        case DateTimeGrouping.Minute:
                            DateTime hour1 = new DateTime(1901, 1, 1, 0, 0, 0);
                            DateTime hourEnd1 = new DateTime(1901, 1, 1, 0, 59, 0);

                            for (DateTime cursor = hour1; cursor <= hourEnd1; cursor = cursor.AddMinutes(1))
                            {
                                secondaryGroupValues.Add(cursor);
                            }
                            break;

                        case DateTimeGrouping.Second:
                            DateTime minute1 = new DateTime(1901, 1, 1, 0, 0, 0);
                            DateTime minuteEnd1 = new DateTime(1901, 1, 1, 0, 0, 59);

                            for (DateTime cursor = minute1; cursor <= minuteEnd1; cursor = cursor.AddSeconds(1))
                            {
                                secondaryGroupValues.Add(cursor);
                            }
                            break;

                        default:
                            throw new Exception("Unknown bin size");
                    }
                }

                // Both lists get a trailing null label when the primary groups contain a null
                // group. Putting it last is what lets null groups be written to the last index in
                // CreatePoints and PerformSecondaryGrouping.
                if (nullCount > 0)
                    groupValues.Add(Resource.NullLabel);
                if (nullCount > 0)
                    secondaryGroupValues.Add(Resource.NullLabel);
            }
        }

        /// <summary>
        /// Finds the earliest start and the latest end over every record in the non-null groups,
        /// counting the null groups. Returns false only when the bounds were never moved from
        /// MaxValue and MinValue and no null group was seen.
        /// </summary>
        public bool CaptureSubGroupsMinMaxNull(IEnumerable<IGrouping<object, IPointData>> groups, string minColumn, string maxColumn, out DateTime minValue, out DateTime maxValue, out int nullCount)
        {
            minValue = DateTime.MaxValue;
            maxValue = DateTime.MinValue;
            nullCount = 0;

            DateTime xx, yy;
            foreach (var group in groups)
            {
                if (group.Key as String != null)
                {
                    nullCount++;
                    continue; // probably attempting the descriptor type again
                }

                foreach (var temp in group)
                {
                    // Values come from the point's data source by column name, unlike
                    // ExpandAndReFilterGroup, which indexes the table.
                    xx = (DateTime)temp.DataSource[minColumn];
                    yy = (DateTime)temp.DataSource[maxColumn];
                    // A start later than its end with both in 1901 is treated as a time of day
                    // that wraps past midnight, so the end moves one day on. For example, 22:00 to
                    // 02:00 becomes 22:00 to 02:00 the next day, which keeps the maximum after the
                    // minimum.
                    if (xx > yy 
                        && xx.Year == 1901 
                        && yy.Year == 1901)
                    {
                        yy = yy.AddDays(1);
                    }

                    if (xx < minValue)
                        minValue = xx;

                    if (yy > maxValue)
                        maxValue = yy;
                }
            }

            if (minValue == DateTime.MaxValue &&
                maxValue == DateTime.MinValue &&
                nullCount == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Integer variant: reads each non-null key's items as ints and tracks their range, while
        /// string keys only raise the null count. Returns false when no item and no null key were
        /// seen.
        /// </summary>
        private static bool CaptureGroupsMinMaxNull(IEnumerable<IGrouping<object, IPointData>> groups, out int minValue, out int maxValue, out int nullCount)
        {
            minValue = int.MaxValue;
            maxValue = int.MinValue;
            nullCount = 0;

            foreach (var group in groups)
            {
                if (group.Key as String != null)
                {
                    nullCount++;
                    continue;
                }

                var key = (BinResult)group.Key;

                foreach (int temp in key.Items)
                {
                    if (temp < minValue)
                        minValue = temp;

                    if (temp > maxValue)
                        maxValue = temp;
                }
            }

            if (minValue == int.MaxValue && maxValue == int.MinValue && nullCount == 0)
                return false;

            return true;
        }


        /// <summary>
        /// Swaps X and Y on every point in place; CreatePoints calls it when the count is automatic
        /// on X, so the weight accumulated in Y ends up on X.
        /// </summary>
        private void SwitchXYValuesInPoints(Points points)
        {
            float temp;
            foreach (var point in points)
            {
                temp = point.X;
                point.X = point.Y;
                point.Y = temp;
            }
        }

        /// <summary>
        /// Colours every grid cell by its aoristic weight relative to the lowest and highest
        /// weights across all cells; zero weight gives white and any other weight picks one of 100
        /// hues.
        /// </summary>
        private void ColorGroupedGroupPoints(Points points)
        {
            GroupPointData grpPoint;
            GroupPointData subGroupPoint;

            // Calculate the max value
            float highest = 0, lowest = float.MaxValue;

            // With no points there is nothing to colour, and the bounds would keep their start
            // values.
            if (points.Count < 1)
                return;

            // Max should be a group val
            // Min should be a singular point val
            float tempWeight;
            // The scan includes empty cells, so the lowest weight is 0 whenever the grid has an
            // empty cell.
            for (int i = 0; i < points.Count; i++)
            {
                grpPoint = (GroupPointData)points[i];

                for (int n = 0; n < grpPoint.GroupPoints.Count; n++)
                {
                    tempWeight = ((AoristicPoints) ((GroupPointData) grpPoint.GroupPoints[n]).GroupPoints).AoristicWeight;
                    if (tempWeight > highest)
                        highest = tempWeight;

                    if (tempWeight < lowest)
                        lowest = tempWeight;
                }
            }

            // With colors we want a rainbow effect

            // Generate a color spectrum http://www.daniweb.com/forums/post272279.html
            // Using a HSL color map we can create a Hue range from 0 .. 360 by our number of colors

            // Generate colors starting at 
            // H:260, S:100, L:50
            // http://www.daniweb.com/forums/post272279.html#post272279
            var hsl = new ColorSpace.HSL(260, 1, .5f);
            Color[] colors;
            float hueStep, temph;
            int count = 100;

            colors = new Color[count];

            // Each step moves the hue by 360 / 110, about 3.27 degrees, so 100 colours span
            // roughly 327 degrees and the two ends of the ramp do not meet at the same hue.
            hueStep = 360f / (count * 1.1f); //110% more rainbow

            for (int n = 0; n < colors.Length; n++)
            {
                colors[n] = hsl.RGB;

                // Hue falls from 260 and wraps below 0 back into the range 0 to 360.
                temph = hsl.Hue - hueStep;
                if (temph < 0) temph += 360;
                else if (temph > 360) temph -= 360;

                hsl.Hue = temph;
            }

            int pos;
            var range = highest - lowest;
            for (int n = 0; n < points.Count; n++)
            {
                grpPoint = (GroupPointData)points[n];

                for (int m = 0; m < grpPoint.GroupPoints.Count; m++)
                {
                    subGroupPoint = (GroupPointData) grpPoint.GroupPoints[m];
                    tempWeight = ((AoristicPoints) subGroupPoint.GroupPoints).AoristicWeight;

                    if (tempWeight == 0)
                        subGroupPoint.Color = Color.White;
                    else
                    {
                        // Maps weight linearly onto 0..99. With lowest 0 and highest 8, a weight
                        // of 2 gives 2 / 8 * 99 = 24.75, truncated to 24; the clamp keeps the
                        // index inside the palette.
                        pos = (int)(((double)(tempWeight - lowest) / range) * 99d);
                        if (pos < 0) pos = 0;
                        else if (pos >= colors.Length) pos = colors.Length - 1;
                        subGroupPoint.Color = colors[pos];
                    }
                }
            }    
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Tests whether a bin key matches a group point by its description. The key type is
        /// checked in this order: IBinResult and BinRangeResult match by containment, BinRange by
        /// an equal description, and anything else by comparing its ToString text.
        /// </summary>
        public static bool DoesResultMatchExistingGroup(object key, GroupPointData existingPoint)
        {
            if (key is IBinResult)
            {
                if (((IBinResult)key).Contains(existingPoint.GroupDescription))
                    return true;

                return false;
            }

            if (key is BinRange)
            {
                if (((BinRange)key).Description == existingPoint.GroupDescription)
                    return true;

                return false;
            }

            if (key is BinRangeResult)
            {
                if (((BinRangeResult)key).Contains(existingPoint.GroupDescription))
                    return true;

                return false;
            }
            
            if (key.ToString() == existingPoint.GroupDescription)
                return true;

            return false;
        }

        #endregion
    }
}
