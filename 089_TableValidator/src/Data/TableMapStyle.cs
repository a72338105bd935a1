using System;
using System.Collections.Generic;
using System.Linq;
using Galrono;
using Galrono.StylesLibrary;
using Galrono.StylesLibrary.Styles;
using Galrono.StylesLibrary.BaseLibrary;
using Galrono.StructureSymbols;
using Galrono.Windows;
using Label = Galrono.Windows.StructureTextLabelsForm.Label;
using TableValidator.Properties;

namespace TableValidator.Data
{
    /// <summary>
    /// Holds one table's map style rules and applies picklist styles or structural symbols to its
    /// map objects.
    /// </summary>
    public class TableMapStyle
    {
        #region "Member Variables"

        private MIConnection _mapInfoConnection;
        private String _tableName;
        private MetadataRulesCollection _metadataRules;

        /// <summary>
        /// MapInfo table column name for display style.
        /// </summary>
        private bool _mapStyleRuleValid;

        /// <summary>
        /// Default style for when there is no entry in MapInfo table column.
        /// </summary>
        private String _defaultStyle;

        /// <summary>
        /// Style picklist to use for display style for table.
        /// </summary>
        private String _picklistName;

        /// <summary>
        /// Structural picklist i.e structures picklist.
        /// </summary>
        private bool _isStructural;

        /// <summary>
        /// MapInfo table column name  for display style.
        /// </summary>
        private String _mapStyleColumnName;

        /// <summary>
        /// Dip MapInfo table column name for display style.
        /// </summary>
        private String _dipColumnName;

        /// <summary>
        /// Dip direction MapInfo table column name for display style.
        /// </summary>
        private String _dipDirectionColumnName;

        /// <summary>
        /// Discover code MapInfo table column name for display style.
        /// </summary>
        private String _discoverCodeColumnName;

        /// <summary>
        /// MapInfo table column name for annotation.
        /// </summary>
        private Label _autoLabel;
        #endregion
        #region "Properties"

        public bool MapStyleRuleValid
        {
            get { return _mapStyleRuleValid; }
        }

        public String DefaultStyle
        {
            get { return _defaultStyle; }
            set { _defaultStyle = value; }
        }

        public String PicklistName
        {
            get { return _picklistName; }
        }

        public bool IsStructural
        {
            get { return _isStructural; }
        }

        public String MapStyleColumnName
        {
            get { return _mapStyleColumnName; }
            set { _mapStyleColumnName = value; }
        }

        public String DipColumnName
        {
            get { return _dipColumnName; }
            set { _dipColumnName = value; }
        }

        public String DipDirectionColumnName
        {
            get { return _dipDirectionColumnName; }
            set { _dipDirectionColumnName = value; }
        }

        public String DiscoverCodeColumnName
        {
            get { return _discoverCodeColumnName; }
            set { _discoverCodeColumnName = value; }
        }
        #endregion
        #region "Constructors"
        public TableMapStyle(String tableName, MIConnection mapInfoConnection, MetadataRulesCollection metadataRules)
        {
            _tableName = tableName;
            _mapInfoConnection = mapInfoConnection;
            _metadataRules = metadataRules;

            // Rules are read only once, when the object is built; later rule changes are not
            // picked up.
            GetMapRulesForTable(_tableName);

            AutoLabel = Label.CreateNoLabel();
        }
        #endregion
        #region "Methods to Plot Image Symbols, Styles and Text on the Map"

        /// <summary>
        /// Check if table is mappable and, if so, get all MetadataRules for table
        /// related to map object display style and store MetadataRules values.
        /// </summary>
        /// <param name="tableName"></param>
        private void GetMapRulesForTable( String tableName )
        {
            MetadataRule rule = null;
            List<MetadataRule> ruleList = null;
            List<Tuple<String, String>> columnTupleList = null;
            MetadataRule drule = null;
            if (_mapInfoConnection.GetTableMappable(_tableName))
            {
                // Get all Metadata Rules with column RuleName = 'LookupValue' and ColumnName = 'Style'
                String columnName;
               
                // The lookup-table rule on the map style column names the picklist and the column
                // that holds each feature's style name.
                if (_metadataRules.LookupRulesForKey(out ruleList, out columnName, Properties.Settings.Default.MetadataRuleLookuptable, Properties.Settings.Default.MetadataRuleMapStyle))
                {
                    rule = (from r in ruleList where r.RuleName == Properties.Settings.Default.MetadataRuleLookuptable select r).FirstOrDefault();
                    if (rule != null)
                    {
                        _picklistName = Convert.ToString(rule.Value);
                        _mapStyleColumnName = columnName;

                        if (PicklistHelper.StructuralPicklist(_picklistName))
                        {
                            // Picklist is structural. Get Metadata Rules with RuleName = 'LookupValue' and
                            // ColumnName is 'DiscoverCode', 'DipDirection' or 'Dip'. These used for display in map
                            if (_metadataRules.LookupRulesValuesList( out columnTupleList, "Dip", "DipDirection", "DiscoverCode" ) )
                            {
                                Tuple<String, String> tuple = (from s in columnTupleList where String.Compare(s.Item2, "DiscoverCode") == 0 select s).FirstOrDefault();
                                if (tuple != null)
                                {
                                    DiscoverCodeColumnName = tuple.Item1;
                                   
                                }
                                tuple = (from s in columnTupleList where String.Compare(s.Item2, "DipDirection") == 0 select s).FirstOrDefault();
                                if (tuple != null)
                                {
                                    DipDirectionColumnName = tuple.Item1;
                                }
                                tuple = (from s in columnTupleList where String.Compare(s.Item2, "Dip") == 0 select s).FirstOrDefault();
                                if (tuple != null)
                                {
                                    DipColumnName = tuple.Item1;
                                }
                                _isStructural = true;
                            }
                            else
                            {
                                _isStructural = false;
                            }
                        }
                        _mapStyleRuleValid = true;
                        // Note: DefaultValue and MapStyle Columns in Metadata Rules must be the same.
                        if (_metadataRules.LookupRuleForKey(out drule, "DefaultValue", columnName))
                        {
                            DefaultStyle = Convert.ToString( drule.Value );
                        }
                    }
                    
                }

            }
        }

        private bool SelectMapObject( int rowId )
        {
            // The table name and row id are formatted straight into the query text.
            String sql = String.Format("SELECT * FROM {0} WHERE ROWID = {1}", _tableName, rowId);
            return _mapInfoConnection.DoRaw( sql );
        }

        /// <summary>
        /// Get numerical DiscoverCode from Structures library for Style described by
        /// styleName. Returns true if DiscoverCode found else returns false.
        /// </summary>
        /// <param name="styleName"></param>
        /// <returns></returns>
        internal bool GetDiscoverCode(String styleName, out int discoverCode )
        {
            bool rc = false;
            discoverCode = 0;
            StyleBase style;
            String[] stringArray;
            ObjectType objType;

            if ( !String.IsNullOrEmpty( styleName ) )
            {
                if (PicklistHelper.GetStyleClause(_picklistName, styleName, out objType, out stringArray, out style))
                {
                    if (style != null)
                    {
                        // The cast assumes the structural picklist returns StructureStyle
                        // instances.
                        discoverCode = ((StructureStyle)style).DiscoverCode;
                        rc = true;
                    }
                }
            }
            return rc;
        }
        /// <summary>
        ///  Get Structures library for Stucture style whether Dip value applies to style
        ///  used by GeoDip.
        /// </summary>
        /// <param name="styleName"></param>
        /// <returns></returns>
        internal bool NullDip( String styleName )
        {
            bool rc = false;
            StyleBase style;
            String[] stringArray;
            ObjectType objType;

            if ( !String.IsNullOrEmpty( styleName ) )
            {
                if (PicklistHelper.GetStyleClause(_picklistName, styleName, out objType, out stringArray, out style))
                {
                    // True means the style's shape does not plot a dip.
                    if ( style != null && !StructureSymbol.PlotDipForStruct( ((StructureStyle)style).Shape))
                    {
                        rc = true;
                    }
                }
            }
             return rc;
        }

        /// <summary>
        /// Gets or sets the <see cref="Label"/> to be used for text   
        /// annotation of map objects. Label is created as requested.
        /// </summary>
        public StructureTextLabelsForm.Label AutoLabel
        {
            get { return _autoLabel; }
            set { _autoLabel = value; }
        }

        /// <summary>
        /// Returns the map style resource string matching the object type of the
        /// style picklist, or an empty string if there is no valid map style rule.
        /// </summary>
        public String GetMapStyleString()
        {
            string styleString = String.Empty;
            if (MapStyleRuleValid)
            {
                ObjectType type = PicklistHelper.GetObjectTypeForPicklist(_picklistName);
                switch (type)
                {
                    case ObjectType.Region:
                        styleString = Resources.MapStylePolygon;
                        break;
                    case ObjectType.Line:
                        styleString = Resources.MapStyleLine;
                        break;
                    case ObjectType.Point:
                        styleString = Resources.MapStylePoint;
                        break;
                }
            }
            return styleString;
        }
        
        /// <summary>
        /// Structural overload: plots a symbol for DiscoverCode with dip and direction, and adds a
        /// text label when the auto-label setting asks for one.
        /// </summary>
        public bool UpdateMapObjectStyle( int rowId, String styleName, Double dip, Double dipDirection, int discoverCode )
        {
            bool rc = false;
            
            String writeselection = String.Empty;
            StyleBase style;
            String[] stringArray;
            ObjectType type;
            StructureSymbol symbol = null;
            bool bAddTextLabel = false;
            bool bLoaded = true;
            if (!String.IsNullOrEmpty(_picklistName) && !String.IsNullOrEmpty(styleName))
            {

                PicklistHelper.GetStyleClause( _picklistName, styleName, out type, out stringArray, out style);
                {
                    if (style is StructureStyle)
                    {
                        // rowId is the MapInfo desktop map object (feature) ID which starts from 1.
                        // (JS Map object Guid index, starts from 0)
                        rowId--;

                        // Auto-label setting has used for MapInfo Desktop. It is specified in the 
                        // Mapping window form setting.
                        switch ( AutoLabel.LabType )
                        {
                            case Label.LabelType.NoLabel:
                                symbol = new StructureSymbol(_mapInfoConnection, _tableName, false);
                                break;
                            case Label.LabelType.DisplayDip:
                                symbol = new StructureSymbol(_mapInfoConnection, _tableName, DipColumnName, AutoLabel.FontClause, AutoLabel.ShowLabel0And90, false);
                                
                                symbol.LoadMapObject(rowId, out bLoaded);
                                bAddTextLabel = bLoaded;
                            
                                break;
                            case Label.LabelType.DisplayDipCosmetic:
                                symbol = new StructureSymbol(_mapInfoConnection, _tableName, AutoLabel.FontClause, AutoLabel.FontSize, AutoLabel.MapScale, AutoLabel.ShowLabel0And90, false);
                                symbol.LoadMapObject(rowId, out bLoaded);
                                bAddTextLabel = bLoaded;
                                break;
                        }

                        if (symbol != null)
                        {
                            // (Note: Either Dip or DipDirection present are valid or neither are present.)
                            bool bDipValid = symbol.isDipValid(dip);
                            bool bDipDirectionValid = symbol.isDipDirectionValid(discoverCode, ((StructureStyle)style).FontName, ref dipDirection);

                            // Determine symbol to be used for DiscoverCode.
                            StructureSymbol.SymbolAsciiCode code = symbol.GetSymbolAsciiCodeForDiscoverCode(discoverCode, dip);

                            // If plotdip must have valid Dip value else abort operation.
                            bool bPlotDip = StructureSymbol.PlotDipForStruct((int)code);

                            // A SKIP code, or a dip-plotting symbol without a valid dip, cancels
                            // the update.
                            if (code == StructureSymbol.SymbolAsciiCode.Unknown || (!bDipValid && bPlotDip == true))
                            {
                                bDipDirectionValid = false;
                            }
                            if (bDipDirectionValid)
                            {
                                if (symbol.LoadMapObject(rowId))
                                {
                                    rc = symbol.UpdateSymbol(rowId, (int)code, ((StructureStyle)style).Colour, ((StructureStyle)style).Size, ((StructureStyle)style).FontName, ((StructureStyle)style).FontStyle, dipDirection);
                                    if (bAddTextLabel)
                                    {
                                        symbol.DrawText(rowId, discoverCode, dip, dipDirection, ((StructureStyle)style).Size, bDipValid, bPlotDip );
                                    }
                                }
                            }
                            // Disposes map object in memory table
                            symbol.Dispose();
                        }
                    }

                }
            }
            return rc;
        }

        /// <summary>
        /// Applies a region, line or symbol style to the selected row; returns whether the style
        /// was set.
        /// </summary>
        public bool UpdateMapObjectStyle(int rowId, String styleName)
        {
            bool rc = false;
            String[] stringArray;
            ObjectType type;
            StyleBase styleBase;

            if (!String.IsNullOrEmpty(_picklistName) && !String.IsNullOrEmpty(styleName))
            {
                PicklistHelper.GetStyleClause(_picklistName, styleName, out type, out stringArray, out styleBase);
                // Region styles also read stringArray[1], so a region clause needs two entries.
                if (stringArray != null && !String.IsNullOrEmpty(stringArray[0]) && type != ObjectType.Unknown)
                {
                    if (SelectMapObject(rowId))
                    {
                        switch (type)
                        {
                            case ObjectType.Region:
                                // symbolName is styleName (i.e. in pt file)
                                rc = StyleDisplay.SetCurrentStyle(ObjectType.Region, stringArray[0], stringArray[1]);
                                break;
                            case ObjectType.Line:
                                rc = StyleDisplay.SetCurrentStyle(ObjectType.Line, stringArray[0]);
                                break;
                            case ObjectType.Point:
                                rc = StyleDisplay.SetCurrentStyle(ObjectType.Point, stringArray[0]);
                                break;
                        }
                    }
                }
            }
            return rc;
        }

        #endregion
    }
}
