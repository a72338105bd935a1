/*
 * Defines the integer codes that name table kinds, window kinds, and the attributes that can be
 * queried about windows, tables, map views and layers, plus one shared en-US culture. The enums
 * are plain value sets with no behaviour. Each one starts from an explicit anchor, or from zero,
 * and counts up by one. Inserting or reordering a member therefore shifts every later value up to
 * the next explicit assignment.
 */
using System.Globalization;

namespace Galrono.IO.MapInfoProvider
{
	public static class ConnectionEnums
	{
		/// <summary>
		/// Public, static and not readonly, so reassigning it changes the culture seen by every
		/// reader in the process.
		/// </summary>
		public static CultureInfo US_CULTURE = new CultureInfo("en-US");

		/// <summary>
		/// No explicit values, so Unknown is 0 and Linked is 5.
		/// </summary>
		public enum TableType
		{
			Unknown,
			Base,
			Result,
			View,
			Image,
			Linked
		}

		/// <summary>
		/// Values jump at explicit anchors: ButtonPad 19, Toolbar 25, CartLegend 27 and then
		/// ThreeDMap 28, Help 1001 to Message 1003, Ruler 1007 to MapInfo 1011.
		/// </summary>
		public enum WindowType
		{
			Unknown,
			Mapper,
			Browser,
			Layout,
			Graph,
			ButtonPad = 19,
			Toolbar = 25,
			CartLegend = 27,
			ThreeDMap,
			Help = 1001,
			MapBasic,
			Message,
			Ruler = 1007,
			Info,
			Legend,
			Statistics,
			MapInfo
		}

		/// <summary>
		/// Type is 3 and the following members count up, so Table lands on 10. LegendsMap is also
		/// set to 10, which makes the two names the same number, and Open restarts the count at 11.
		/// </summary>
		public enum WindowInfo
		{
			Name = 1,
			Type = 3,
			Width,
			Height,
			X,
			Y,
			TopMost,
			State,
			Table,
			LegendsMap = 10,
			Open,
			hWnd,
			WindowID,
			Workspace,
			CloneWindow,
			SysMenuClose,
			AutoScroll,
			SmartPan,
			SnapMode,
			SnapThreshold,
			PrinterName,
			PrinterOrient,
			PrinterCopies,
			PrinterPaperSize,
			PrinterLeftMargin,
			PrinterRightMargin,
			PrinterTopMargin,
			PrinterBottomMargin,
			PrinterBorder,
			PrinterTrueColor,
			PrinterDither,
			PrinterMethod,
			PrinterTransparantRaster,
			PrinterTransparantVector,
			ExportBorder,
			ExportTrueColor,
			ExportDither,
			ExportTransparentRaster,
			ExportTransparentVector
		}

		/// <summary>
		/// Numbered from Name = 1 up to NRefs = 31.
		/// </summary>
		private enum TableInfo
		{
			Name = 1,
			Num,
			Type,
			NCols,
			Mappable,
			ReadOnly,
			Temp,
			NRows,
			Edited,
			FastEdit,
			Undo,
			MappableTable,
			UserMap,
			UserBrowse,
			UserClose,
			UserEditable,
			UserRemoveMap,
			UserDisplayMap,
			TabFile,
			MinX,
			MinY,
			MaxX,
			MaxY,
			Seamless,
			CoordSysMinX,
			CoordSysMinY,
			CoordSysMaxX,
			CoordSysMaxY,
			CoordSysClause,
			CoordSysName,
			NRefs
		}

		/// <summary>
		/// Numbered from Zoom = 1 up to ClipRegion = 24.
		/// </summary>
		public enum MapperInfo
		{
			Zoom = 1,
			Scale,
			CenterX,
			CenterY,
			MinX,
			MinY,
			MaxX,
			MaxY,
			NumLayers,
			EditLayer,
			XYUnits,
			DistUnits,
			AreaUnits,
			Scrollbars,
			Display,
			NumThematic,
			CoordSysClause,
			CoordSysName,
			MoveDuplicateNodes,
			DistCalcType,
			DisplayDMS,
			CoordSysClauseWithBounds,
			ClipType,
			ClipRegion
		}

		/// <summary>
		/// Numbered from Name = 1 to HotlinkRelative = 36; for example, Type is 24.
		/// </summary>
		public enum LayerInfo
		{
			Name = 1,
			Editable,
			Selectable,
			ZoomLayered,
			ZoomMin,
			ZoomMax,
			Cosmetic,
			Path,
			Display,
			OverlayLine,
			OverlayPen,
			OverlayBrush,
			OverlaySymbol,
			OverlayFont,
			LabelExpression,
			LabelLt,
			LabelCurrentFont,
			LabelFont,
			LabelParallel,
			LabelPos,
			Arrows,
			Nodes,
			Centroids,
			Type,
			LabelVisibility,
			LabelZoomMin,
			LabelZoomMax,
			LabelAutoDisplay,
			LabelOverlap,
			LabelDuplicates,
			LabelOffset,
			LabelMax,
			LabelPartialsegs,
			HotlinkExpression,
			HotlinkMode,
			HotlinkRelative
		}
	}
}
