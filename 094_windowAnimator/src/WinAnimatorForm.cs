/*
 * Builds and plays animations of map windows. Each DisplayFrame holds a captured image of the
 * front mapper window, its restorable window state, layers, table file paths, optional queries and
 * a delay in seconds. The Create tab edits the ordered _frameArray through the grid. After each
 * UpdateFrameList, grid row n shows _frameArray[n], and selecting a row sets _currentFrame through
 * ShowFrame so capture and edits act on that frame. Playback drives timer_Tick, which renders
 * _currentFrame into one reused window, then advances _currentFrame and sets the timer from the
 * rendered frame's delay. Frames are saved and loaded as XML arrays or exported as AVI video;
 * _changed tracks unsaved edits for the save prompt.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;


namespace windowAnimator
{
	public partial class WinAnimatorForm : Galrono.Windows.Forms.UtilityForm
	{
		/// <summary>
		/// Ordered frames: this order is both the grid row order and the playback order, so the
		/// move buttons reorder this list and then rebuild the grid from it.
		/// </summary>
		private List<DisplayFrame> _frameArray = new List<DisplayFrame>();
		/// <summary>
		/// The frame selected for editing; during playback it is instead the next frame timer_Tick
		/// will render, and it is left in place on pause so Play resumes from it.
		/// </summary>
		private DisplayFrame _currentFrame;
		/// <summary>
		/// Set by every edit to the frame list and cleared only by a successful SaveAnimation;
		/// CheckIfNeedToSave reads it.
		/// </summary>
		private bool _changed;
		/// <summary>
		/// True while UpdateFrameList adds rows, so the CurrentCellChanged handler ignores the
		/// selection changes those adds cause.
		/// </summary>
		private bool _bUpdatingFrameList;
		/// <summary>
		/// Window that the next RenderFrame closes first; set by RenderFrame itself and by capture
		/// to the captured window.
		/// </summary>
		private int _renderWinID;
		/// <summary>
		/// Playback window ID; 0 means none exists yet, so the first rendered frame opens a new
		/// window whose ID is then reused for every later frame.
		/// </summary>
		private int _playbackWinId;

		public WinAnimatorForm()
		{
			// The designer controls must exist before the connection is set up, since the handlers
			// use both.
			InitializeComponent();
			_mapInfo = new Galrono.MIConnection();
			base.ConnectMapInfo( true );
		}

		private void okBtn_Click(object sender, EventArgs e)
		{
			// Closing only goes ahead when the user did not cancel the save prompt and any save
			// they chose did not fail.
			if( CheckIfNeedToSave() )
				Close();
		}

		/// <summary>
		/// Returns true when the caller may go on and drop the current frames, false when it must
		/// stop. Example: with unsaved frames, choosing Yes and then cancelling the file dialog
		/// still returns true, so the work is discarded unsaved.
		/// </summary>
		private bool CheckIfNeedToSave()
		{
			bool bRet = true;

			// No prompt for an empty list even when _changed is set, for example after every frame
			// was deleted.
			if( _changed && _frameArray.Count > 0 )
			{
				switch( base.AlertUser( Resource.DoYouWantToSaveAni, MessageBoxButtons.YesNoCancel ) )
				{
					case DialogResult.Yes:
						if( saveFileDialog.ShowDialog(this) == DialogResult.OK )
						{
							if( !SaveAnimation( saveFileDialog.FileName ) )
							{
								base.AlertUser( Resource.ErrorSavingAniFile );
								bRet = false;
							}
							else
								bRet = true;
						}
						else // Save file dialog is cancelled
							bRet = true;
						break;

					case DialogResult.No:
						bRet = true;
						break;

					case DialogResult.Cancel:
						bRet = false;
						break;
				}
			}

			return bRet;
		}

		// Special serialization for the frame list
		private bool SaveAnimation( string strFilename )
		{
			bool bRet = true;

			try
			{
				// The serializer is typed for an array, so the list is copied to an array before
				// writing; LoadAnimation reads the same shape back.
				System.Xml.Serialization.XmlSerializer xs =
					new System.Xml.Serialization.XmlSerializer( typeof( DisplayFrame[] ) );
				
				System.IO.TextWriter tw = new System.IO.StreamWriter( strFilename );
				
				xs.Serialize( tw, _frameArray.ToArray() );
				
				tw.Close();
			}
			catch( Exception e)
			{
				base.AlertUser( String.Format( Resource.ErrorSavingFile_0, e.Message ) );
				bRet = false;
			}
			// The unsaved flag is cleared only after the file was fully written.
			if( bRet  )
				_changed = false;
			
			return bRet;
		}

		bool LoadAnimation( string strFilename )
		{
			bool bRet = true;

			// Cleared before reading, so a failed load leaves the list empty rather than holding
			// the old frames; AddRange runs only after a complete deserialize.
			_frameArray.Clear();
			try
			{
				System.Xml.Serialization.XmlSerializer xs =
					new System.Xml.Serialization.XmlSerializer( typeof( DisplayFrame[] ) );
				
				System.IO.TextReader tr = new System.IO.StreamReader( strFilename );
				
				_frameArray.AddRange( (DisplayFrame[])xs.Deserialize( tr ) );
				
				tr.Close();
			}
			catch( Exception e )
			{
				base.AlertUser( String.Format( Resource.ErrorLoadingFile_0, e.Message ) );
				bRet = false;
			}

			return bRet;
		}

		private void helpBtn_Click(object sender, EventArgs e)
		{
			// Opens the help file whose path the connection reports, at a fixed topic ID.
			Help.ShowHelp( this, _mapInfo.HelpPath(), HelpNavigator.TopicId, "601006" );
		}

		private void cancelBtn_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void inputFileBtn_Click(object sender, EventArgs e)
		{
			// Loading replaces every frame, so unsaved work is offered for saving first and a
			// Cancel aborts the open.
			if( !CheckIfNeedToSave() )
				return;

			if( openFileDialog.ShowDialog(this) == DialogResult.OK )
			{
				if( !LoadAnimation( openFileDialog.FileName ) )
				{
					base.AlertUser( Resource.ErrorLoadingAnimation );
					// Clearing the selection before rebuilding lets UpdateFrameList select and
					// show the first loaded frame, or disable the property group when none loaded.
					ShowFrame(null);
					UpdateFrameList();
					return;
				}
				inputFileEdit.Text = System.IO.Path.GetFileName( openFileDialog.FileName );
				inputFileEdit.SelectionStart = inputFileEdit.Text.Length;
				ShowFrame(null);
				UpdateFrameList();
			}
		}

		private void playBtn_Click(object sender, EventArgs e)
		{
			if( _frameArray.Count < 1 )
			{
				base.AlertUser( Resource.NoFramesToPlay );
				return;
			}

			// Set up frame 0
			_playbackWinId = 0;
			
			playBtn.Enabled = false;
			stopBtn.Enabled = true;
			pauseBtn.Enabled = true;
			timerPlayback.Enabled = true;
			progressBar.Minimum = 0;
			// The maximum equals the frame count because timer_Tick sets the value to the frame
			// index plus one; with 4 frames the bar reads 1, 2, 3, 4.
			progressBar.Maximum = _frameArray.Count;
			progressBar.Value = 0;
			progressBar.Visible = true;
			if( hideWindowCheck.Checked )
				Visible = false;

			// A paused run keeps _currentFrame, so playback resumes from it; otherwise it starts
			// at the first frame.
			if( _currentFrame == null )
				_currentFrame = _frameArray[0];

			// Renders the first frame at once instead of waiting for the timer's first tick.
			timer_Tick( null, null );
		}

		private void stopBtn_Click(object sender, EventArgs e)
		{
			// Rewinds so the next Play starts at the first frame, unlike pause, which keeps the
			// position.
			_currentFrame = _frameArray[0];

			playBtn.Enabled = true;
			stopBtn.Enabled = false;
			pauseBtn.Enabled = false;
			timerPlayback.Enabled = false;
			if( hideWindowCheck.Checked )
				Visible = true;
			progressBar.Visible = false;
		}

		private void pauseBtn_Click(object sender, EventArgs e)
		{
			playBtn.Enabled = true;
			stopBtn.Enabled = false;
			pauseBtn.Enabled = false;
			timerPlayback.Enabled = false;
			if( hideWindowCheck.Checked )
				Visible = true;
		}

		private void firstBtn_Click(object sender, EventArgs e)
		{
			if( frameList.CurrentCell == null )
				return;
			// Row index equals the list index because the grid is rebuilt from _frameArray in
			// order.
			int nCurrentRow = frameList.CurrentCell.RowIndex;
			// Row 0 is already first, so only the rebuild runs.
			if( nCurrentRow > 0 )
			{
				DisplayFrame frame = _frameArray[ nCurrentRow ];
				_frameArray.RemoveAt( nCurrentRow );
				_frameArray.Insert( 0, frame );
				_changed = true;
			}

			UpdateFrameList();
		}

		private void nextBtn_Click(object sender, EventArgs e)
		{
			if( frameList.CurrentCell == null )
				return;
			int nCurrentRow = frameList.CurrentCell.RowIndex;
			// This handler moves the selected frame one place earlier; for example row 3 goes to
			// index 2 and the frame there moves to 3.
			if( nCurrentRow > 0 )
			{
				DisplayFrame frame = _frameArray[ nCurrentRow ];
				_frameArray.RemoveAt( nCurrentRow );
				_frameArray.Insert( nCurrentRow - 1, frame );
				_changed = true;
			}

			UpdateFrameList();
		}

		private void prevBtn_Click(object sender, EventArgs e)
		{
			if( frameList.CurrentCell == null )
				return;
			int nCurrentRow = frameList.CurrentCell.RowIndex;
			// This handler moves the selected frame one place later; the last row cannot move
			// further.
			if( nCurrentRow < _frameArray.Count - 1 )
			{
				DisplayFrame frame = _frameArray[ nCurrentRow ];
				_frameArray.RemoveAt( nCurrentRow );
				_frameArray.Insert( nCurrentRow + 1, frame );
				_changed = true;
			}

			UpdateFrameList();
		}

		private void lastBtn_Click(object sender, EventArgs e)
		{
			if( frameList.CurrentCell == null )
				return;
			int nCurrentRow = frameList.CurrentCell.RowIndex;
			if( nCurrentRow < _frameArray.Count - 1 )
			{
				DisplayFrame frame = _frameArray[ nCurrentRow ];
				_frameArray.RemoveAt( nCurrentRow );
				_frameArray.Add( frame );
				_changed = true;
			}

			UpdateFrameList();
		}

		private void newBtn_Click(object sender, EventArgs e)
		{
			// Only a mapper window in its normal state can be captured; any other front window is
			// refused before a frame is added.
			int nWinID = _mapInfo.GetFrontWindowID();
			if( _mapInfo.GetWindowType( nWinID ) == Galrono.WindowType.Mapper )
			{
				if( _mapInfo.GetWindowState( nWinID ) != Galrono.WindowState.Normal )
				{
					base.AlertUser( Resource.WarningWinNotNormal );
					return;
				}
			}
			else
			{
				base.AlertUser( Resource.ErrorCapturingWindow );
				return;
			}
			CreateNewFrame();
		}

		private void CreateNewFrame()
		{
			// The first candidate name is "Frame 1"; each clash switches to the resource format
			// with the counter and rescans the whole list. Example: with "Frame 1" present, the
			// next try is the formatted name with 2, then 3, until no frame shares the name.
			DisplayFrame frame = new DisplayFrame();
			int nCount = 1;
			bool bNameFound;

			frame.Name = String.Format( "Frame {0}", nCount++ );
			do
			{
				bNameFound = true;
				for( int n = 0; n < _frameArray.Count; n++ )
				{
					if( _frameArray[ n ].Name == frame.Name )
					{
						frame.Name = String.Format( Resource.Frame_0, nCount );
						bNameFound = false;
						++nCount;
						break;
					}
				}
			}
			while( !bNameFound );

			// A new frame takes the last frame's delay so a series keeps one timing, or 2 seconds
			// when the list is empty.
			if( _frameArray.Count > 0 )
				frame.Delay = _frameArray[ _frameArray.Count - 1 ].Delay;
			else
				frame.Delay = 2;

			_frameArray.Add( frame );

			// ShowFrame makes the new frame current so the capture call below fills this frame and
			// not the one selected before.
			ShowFrame( frame );
			UpdateFrameList();
			captureBtn_Click( null, null );
		}

		private void deleteBtn_Click(object sender, EventArgs e)
		{
			if( frameList.CurrentCell == null )
				return;
			int nRow = frameList.CurrentCell.RowIndex;

			// The list entry is removed and the selection cleared; the row index is then lowered
			// so the frame before the deleted one gets selected.
			if( nRow >= 0 )
			{
				DisplayFrame frame = _frameArray[ nRow ];
				
				_frameArray.RemoveAt( nRow );
				_changed = true;
				
				ShowFrame( null );

				--nRow;
			}

			// Passing the row lets the rebuild select a neighbour because _currentFrame is now
			// null. Example: deleting row 3 selects row 2; deleting row 0 passes -1, so no row is
			// set and the frame at the grid's current cell is shown.
			if( nRow >= -1 )
				UpdateFrameList( nRow );
			else
				UpdateFrameList();
		}

		private void frameList_SelectedIndexChanged(object sender, EventArgs e)
		{
			if( frameList.CurrentCell == null || _bUpdatingFrameList )
				return;
			int nRow = frameList.CurrentCell.RowIndex;
			
			// The row maps straight to the list index, so the frame shown is the list entry under
			// the selected row.
			if( nRow >= 0 )
				ShowFrame( _frameArray[ nRow ] );
			else
				ShowFrame( null );
		}

		/// <summary>
		/// Disables the property group for null, otherwise shows the frame's stored image; in both
		/// cases the argument becomes _currentFrame.
		/// </summary>
		private void ShowFrame( DisplayFrame frame )
		{
			_currentFrame = null;
			if( frame == null )
			{
				framePropertyGroup.Enabled = false;
			}
			else
			{
				framePropertyGroup.Enabled = true;
				previewPicture.Image = frame.Image;
			}

			_currentFrame = frame;
		}

		private void previewPicture_Click(object sender, EventArgs e)
		{
			RenderFrame( _currentFrame );
		}

		private void UpdateFrameList()
		{
			// -1 means the current frame was not found; then no row is chosen here.
			int nCurrentRow = -1;
			frameList.Rows.Clear();

			// Set after the clear and before the adds, so each added row does not trigger
			// ShowFrame through the CurrentCellChanged handler.
			_bUpdatingFrameList = true;

			for( int n = 0; n < _frameArray.Count; n++ )
			{
				frameList.Rows.Add( new Object[] { _frameArray[ n ].Name, _frameArray[ n ].Delay } );
				if( _frameArray[ n ] == _currentFrame )
					nCurrentRow = n;
			}

			_bUpdatingFrameList = false;

			// Puts the grid selection back on the row holding _currentFrame.
			if( nCurrentRow >= 0 )
				frameList.CurrentCell = frameList[ 0, nCurrentRow ];
			// With no current frame, the frame under the grid's current cell becomes the shown
			// frame, so a non-empty list always leaves one selected after a load or delete.
			if( _currentFrame == null && _frameArray.Count > 0 )
				ShowFrame( _frameArray[ frameList.CurrentCell.RowIndex ] );
		}
		
		/// <summary>
		/// Same rebuild as UpdateFrameList, but the given row is selected when _currentFrame is not
		/// in the list; a found current frame overrides it.
		/// </summary>
		private void UpdateFrameList( int nCurrentRow )
		{
			frameList.Rows.Clear();

			_bUpdatingFrameList = true;

			for( int n = 0; n < _frameArray.Count; n++ )
			{
				frameList.Rows.Add( new Object[] { _frameArray[ n ].Name, _frameArray[ n ].Delay } );
				if( _frameArray[ n ] == _currentFrame )
					nCurrentRow = n;
			}

			_bUpdatingFrameList = false;

			if( nCurrentRow >= 0 )
				frameList.CurrentCell = frameList[ 0, nCurrentRow ];
			if( _currentFrame == null && _frameArray.Count > 0 )
				ShowFrame( _frameArray[ frameList.CurrentCell.RowIndex ] );
		}

		private void frameList_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			// The edited row is the current frame because selecting a row calls ShowFrame, so the
			// edit is written into that frame object in place.
			if( _currentFrame != null )
			{
				// Name
				if( e.ColumnIndex == 0 )
					_currentFrame.Name = frameList[ e.ColumnIndex, e.RowIndex ].Value.ToString();
				else
					_currentFrame.Delay = (float)Convert.ToDouble( frameList[ e.ColumnIndex, e.RowIndex ].Value );
				_changed = true;
			}
		}

		private void captureBtn_Click(object sender, EventArgs e)
		{
			if( _currentFrame != null )
			{
				int nWinID = _mapInfo.GetFrontWindowID();
				if( _mapInfo.GetWindowType( nWinID ) == Galrono.WindowType.Mapper )
				{
					// Frames built from a query series are refused here; capture runs before the
					// series code sets Queries, so new frames can still be filled.
					if( _currentFrame.Queries != null )
					{
						base.AlertUser( Resource.CannotUpdateQueryFrame );
						return;
					}
					if( _mapInfo.GetWindowState( nWinID ) != Galrono.WindowState.Normal )
					{
						base.AlertUser( Resource.WarningWinNotNormal );
						return;
					}
					// With at least two frames, the window is resized to match the first frame's
					// image before capture. At 96 pixels per inch, a 4.0 inch wide window is 384
					// pixels; against a 386 pixel first image the gap of 2 exceeds 1, so the
					// window is set to 386 / 96 = 4.02 inches.
					if( lockSizeCheck.Checked && _frameArray.Count > 1 )
					{
						// Keep sizes the same
						double	dResolution = 96;
						int	iWidth = _frameArray[ 0 ].Image.Size.Width;
						int	iHeight = _frameArray[ 0 ].Image.Size.Height;
						double	dWidth, dHeight;

						if( _mapInfo.GetWindowSize( nWinID, out dWidth, out dHeight, "in" ) )
						{
						    if( Math.Abs( (int)(dWidth * dResolution + 0.5) - iWidth ) > 1 ||
							    Math.Abs( (int)(dHeight * dResolution + 0.5) - iHeight ) > 1 )
							    _mapInfo.SetWindowSize( nWinID, iWidth / dResolution, iHeight / dResolution, "in" );
						}
					}
					// Stores the state text that RenderFrame and playback later restore, along
					// with the image and layer names.
					string strWinState = _mapInfo.GetMapperState( nWinID );
					_currentFrame.WindowState = strWinState;
					_currentFrame.Image = _mapInfo.GetMapperImage( nWinID );
					_currentFrame.Layers = _mapInfo.GetMapperLayerArray( nWinID );

					// Get the full paths names for the tables
					List<string> fileList = new List<string>();
					string strTablePath;
					// Table paths are recorded so OpenTablesAndQueries can reopen each layer's
					// table before the state is restored; layers with an empty path are left out.
					foreach( string layer in _currentFrame.Layers )
					{
						strTablePath = _mapInfo.GetTablePath( layer );
						if( !String.IsNullOrEmpty( strTablePath ) )
							fileList.Add( strTablePath );
					}
					_currentFrame.Files = fileList.ToArray();

					ShowFrame( _currentFrame );
					_changed = true;

					// Recorded so the next RenderFrame closes this window before restoring a
					// frame.
					_renderWinID = nWinID;
				}
				else
				    base.AlertUser( Resource.ErrorCapturingWindow );
			}
		}

		private string FilterState( string winState )
		{
			string[] strStates = winState.Split( new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries );
			StringBuilder sb = new StringBuilder();
			bool bIncludeLine = true;

			for( int i = 0; i < strStates.Length; i++ )
			{
				// Remove all the legend stuff
				if( bIncludeLine )
				{
					if( strStates[ i ].IndexOf( "set legend" ) > -1 )
						bIncludeLine = false;
				}
				// MapInfo is ignoring multiple spaces ...
				else if( strStates[ i ][ 0 ] != ' ' )
					bIncludeLine = true;

				if( bIncludeLine )
					sb.AppendLine( strStates[ i ].Trim() );
			}

			return sb.ToString();
		}

		private void timer_Tick(object sender, EventArgs e)
		{
			if( _currentFrame == null )
				stopBtn_Click( null, null );

			// Go through the frame list	
			int nIndex = _frameArray.IndexOf( _currentFrame );
			// IndexOf returns -1 when the current frame is no longer in the list, and then the
			// tick does nothing.
			if( nIndex >= 0 )
			{
				progressBar.Value = nIndex + 1;

				// The frame is rendered first, and then its own delay sets how long it stays
				// before the next tick.
				RenderFramePlayback( _currentFrame );

				// After the last frame the run stops, which rewinds to the first frame and
				// re-shows the form if it was hidden.
				if( nIndex + 1 < _frameArray.Count )
					NextFrame( _frameArray[ nIndex + 1 ], _currentFrame.Delay );
				else
					stopBtn_Click( null, null );
			}
		}

		private void NextFrame( DisplayFrame frame, float delay )
		{
			_currentFrame = frame;
			// The delay is in seconds and the timer interval is in milliseconds. A delay of 1.5
			// gives 1500. Intervals under 1 ms are raised to 1, the smallest the Timer accepts.
			timerPlayback.Interval = Math.Max( 1, (int)( delay * 1000 ) );
		}

		/// <summary>
		/// Preview rendering: each call opens a new window from the frame's state after closing the
		/// previous one, unlike playback, which reuses one window.
		/// </summary>
		private void RenderFrame( DisplayFrame frame )
		{
			// Close old one
			_mapInfo.CloseWindow( _renderWinID );

			// Tables and queries the state refers to must be open before the window can be
			// restored from it.
			if( !OpenTablesAndQueries( frame ) )
			{
				stopBtn_Click( null, null );
				base.AlertUser( String.Format( Resource.OneOrMoreFilesCouldNotBeOpened_0, _mapInfo.LastErrorDescription() ) );
				return;
			}
			// A single retry of the restore; a second failure stops playback and shows the host's
			// last error.
			if( !_mapInfo.RestoreCloneWindow( frame.WindowState ) )
			{
				// try again
				if( !_mapInfo.RestoreCloneWindow( frame.WindowState ) )
				{
					stopBtn_Click( null, null );
					base.AlertUser( _mapInfo.LastErrorDescription() );
				}
			}
			else
				_renderWinID = _mapInfo.GetFrontWindowID();
		}

		/// <summary>
		/// Returns true only when a playback window already exists; then it stops redraw and strips
		/// the window so the next frame's state can be applied to it. PostRenderFrame must be
		/// called with the result to turn redraw back on.
		/// </summary>
		private bool PreRenderFrame()
		{
			if( _playbackWinId != 0 )
			{
				_mapInfo.SetMapRedraw( _playbackWinId, false );
				// to remove all layers in mapper a dummy layer has to be added and then removed
				// otherwise, mapped layers won't be removed by "Remove Map Layer"
				_mapInfo.CreateTable( "DummyLayer", System.IO.Path.Combine( _mapInfo.GetTempDirectory(), "DummyLayer.tab" ),
					new string[] { "Id" }, new Galrono.ColumnType[] { Galrono.ColumnType.Integer }, new string[] { "" } );
				// The dummy table is mapped in the coordinate system of the table behind layer 1
				// of the playback window.
				string strStyleLayer = _mapInfo.EvalRaw( String.Format( "LayerInfo({0}, 1, {1})", _playbackWinId, 1 ) );
				string strLayerName;
				string strTableCoordSys = _mapInfo.GetTableCoordSys( strStyleLayer, out strLayerName );
				_mapInfo.CreateTableMap( "DummyLayer", strTableCoordSys );
				int	iLayers = _mapInfo.GetMapperNumLayers( _playbackWinId );
				_mapInfo.DoRaw( string.Format( "Add Map Window {0} Layer DummyLayer", _playbackWinId ) );
				int iLayer;
				// The dummy layer is added while the original layers are counted, and layer 2 is
				// removed once per original layer; that count of removals leaves only the dummy
				// layer in place. TransformWindowState later closes it.
				for( iLayer = 1; iLayer <= iLayers; iLayer++ )
					_mapInfo.DoRaw( string.Format( "Remove Map Window {0} Layer 2", _playbackWinId ) );
				string strCosmeticLayer = _mapInfo.GetMapperCosmeticLayerName( _playbackWinId );
				// The cosmetic layer belongs to the window, not to a table, so its objects are
				// cleared separately.
				_mapInfo.ClearTable( strCosmeticLayer );

				// Don't close ColorKey or Legend
				if( _mapInfo.GetMapInfoVersion() > 950 )
				{
					// Reads a count of extra window IDs, then each ID at code 200 plus its
					// position; with a count of 2 it asks for codes 201 and 202 and closes both
					// windows.
					int iExtraWinsCount = int.Parse( _mapInfo.EvalRaw( string.Format( "MapperInfo({0},200)", _playbackWinId ) ) );
					if( iExtraWinsCount > 0 )
					{
						List<string> arrayWinIDs = new List<string>();
						for( int idx = 1; idx <= iExtraWinsCount; idx++ )
						    arrayWinIDs.Add( _mapInfo.EvalRaw( string.Format( "MapperInfo({0},{1})", _playbackWinId, 200 + idx ) ) );
						foreach( string winID in arrayWinIDs )
						    _mapInfo.CloseWindow( int.Parse( winID ) );
					}
				}
				return true;
			}
			return false;
		}

		private void PostRenderFrame( bool bPreRenderFrame )
		{
			if( bPreRenderFrame )
				_mapInfo.SetMapRedraw( _playbackWinId, true );
		}

		string TransformWindowState( string frameWindowState )
		{
			// Transform the frame window state to be used in a mapper window
			string[] arrayCmds = frameWindowState.Split( new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries );
			arrayCmds[ 0 ] = arrayCmds[ 0 ].Replace( "Map From ", "Add Map Window FrontWindow() Layer " );
		
			// REM Close a dummy layer, created to remove all mapped layers in preview, to clear just in case
			// now need to find the Set Window line
			int iSetLine = 1;
			for( int idx = 1; idx < arrayCmds.Length; idx++ )
			{
				string strLine = arrayCmds[ idx ].Trim();
				if( strLine.StartsWith( "Width " ) )
				{
					iSetLine = idx;
					break;
				}
			}
			arrayCmds[ iSetLine ] = "Close Table DummyLayer\r\nSet Window FrontWindow() " + arrayCmds[ iSetLine ];

			// Then put the result string together
			return string.Join( "\n", arrayCmds );
		}

		private void RenderFramePlayback( DisplayFrame frame )
		{
			if( !OpenTablesAndQueries( frame ) )
			{
				stopBtn_Click( null, null );
				base.AlertUser( String.Format( Resource.OneOrMoreFilesCouldNotBeOpened_0, _mapInfo.LastErrorDescription() ) );
				return;
			}

			try
			{
				// Event processing is turned off for the whole render and restored in the finally
				// block even when a call throws.
				_mapInfo.SetEventProcessing( false );

				bool	bPreRenderFrame = PreRenderFrame();
				string	strState = frame.WindowState;
				// Bringing the playback window to the front is needed because the transformed
				// state addresses FrontWindow().
				if( bPreRenderFrame )
				{
					// Transform the frame window state to be used in a mapper window
					strState = TransformWindowState( strState );
				    _mapInfo.DoRaw( String.Format( "Set Window {0} Front", _playbackWinId ) );
				}
				if( !_mapInfo.RestoreCloneWindow( strState ) )
				{
					stopBtn_Click( null, null );
					base.AlertUser( _mapInfo.LastErrorDescription() );
				}
				else if( _playbackWinId == 0 )
					_playbackWinId = _mapInfo.GetFrontWindowID();

				PostRenderFrame( bPreRenderFrame );
			}
			finally
			{
				_mapInfo.SetEventProcessing( true );
			}
		}

		// Open the frame files and queries
		private bool OpenTablesAndQueries( DisplayFrame frame )
		{
			// Every file and query is tried even after a failure; the result is false when any
			// table failed to open or any query failed to be created.
			bool bRet = true;

			// Open the tables
			foreach( string file in frame.Files )
				if( !_mapInfo.GetTablePathOpen( file ) && _mapInfo.OpenTable( file ).Length < 1 )
					bRet = false;

			// Open the queries
			if( frame.Queries != null && frame.Queries.Length > 0 )
				foreach( GalronoQueryInfo query in frame.Queries )
					bRet &= _mapInfo.CreateTableQuery( query.SqlString, query.Name );

			return bRet;
		}

		private void exportAVIBtn_Click(object sender, EventArgs e)
		{
			if( _frameArray.Count < 1 )
			{
				base.AlertUser( Resource.NoFramesToSave );
				return;
			}
			// Each image is compared with the one before it; a missing image from the second frame
			// on counts as a mismatch. The user may still export after a warning.
			bool bSizesMatch = true;
			for( int n = 1; n < _frameArray.Count; n++ )
				if( _frameArray[ n ].Image == null || _frameArray[ n ].Image.Width != _frameArray[ n - 1 ].Image.Width ||
					_frameArray[ n ].Image.Height != _frameArray[ n - 1 ].Image.Height )
				{
					bSizesMatch = false;
					break;
				}
			if( !bSizesMatch )
				if( base.AlertUser( Resource.FrameSizesDontMatch, MessageBoxButtons.YesNo ) == DialogResult.No )
					return;
			if( saveAviFileDialog.ShowDialog(this) == DialogResult.OK )
			{
				try
				{
					// An existing file is deleted first; a failure to delete is reported as the
					// file being held by another program and ends the export.
					if( System.IO.File.Exists( saveAviFileDialog.FileName ) )
						System.IO.File.Delete( saveAviFileDialog.FileName );
				}
				catch
				{
					base.AlertUser( Resource.AnotherAppWithMovie );
					return;
				}
				bool bInsideMapInfo = InsideMapInfo;
				bool bOnTopMapInfo = OnTopMapInfo;
				// When the form runs outside the host and stays on top of it, that is turned off
				// during the export and restored afterwards.
				if( !bInsideMapInfo )
				    if( bOnTopMapInfo )
						OnTopMapInfo = false;
				if( ExportAVI( saveAviFileDialog.FileName ) )
					base.AlertUser( Resource.MoveGenFinished );
				if( !bInsideMapInfo )
				    if( bOnTopMapInfo )
						OnTopMapInfo = true;
			}
		}

		/// <summary>
		/// Writes the frames at 10 video frames per second, repeating each image delay times 10
		/// times, truncated. Example: a 2.5 second delay gives 25 copies. The first frame always
		/// gives at least one image, because the stream is created from it, while a later frame
		/// with a delay under 0.1 s adds none.
		/// </summary>
		private bool ExportAVI( string strFilename )
		{
			bool bRet = true;
			int nRepeats;
			int nFrameRate = 10;
			int n = 0;
			Bitmap bmpTemp;
			DisplayFrame frame;
			AviFile.AviManager aviManager = null;

			progressBar.Minimum = 0;
			progressBar.Maximum = _frameArray.Count;
			progressBar.Visible = true;
			try
			{
				frame = _frameArray[ 0 ];
				
				aviManager = new AviFile.AviManager( strFilename, false );
				
				// The stream is created from a clone of the first image, which counts as its first
				// video frame, so the loop below starts at 1.
				AviFile.VideoStream v = aviManager.AddVideoStream( true, nFrameRate, (Bitmap)frame.Image.Clone() );
				
				nRepeats = (int)( frame.Delay * nFrameRate );
				for( int i = 1; i < nRepeats; i++ )
				{
					bmpTemp = (Bitmap)frame.Image.Clone();
					v.AddFrame( bmpTemp );
					bmpTemp.Dispose();
				}
				
				for( n = 1; n < _frameArray.Count; n++ )
				{
					progressBar.Value = n;
					// Lets the progress bar repaint while the export runs on the UI thread.
					Application.DoEvents();
					frame = _frameArray[ n ];
					nRepeats = (int)( frame.Delay * nFrameRate );
					for( int i = 0; i < nRepeats; i++ )
					{
						bmpTemp = (Bitmap)frame.Image.Clone();
						v.AddFrame( bmpTemp );
						bmpTemp.Dispose();
					}
				}
			}
			catch( Exception e )
			{
				// n is the list index being written; it stays 0 when the failure happens on the
				// first frame.
				base.AlertUser( String.Format( Resource.ErrorSavingVideoFile_0_1, n, e.Message ) );
				bRet = false;
			}
			// The file is closed after a failure too, so whatever frames were written are
			// finalized.
			if( aviManager != null )
				aviManager.Close();
			progressBar.Visible = false;

			return bRet;
		}

		private void showBtn_Click(object sender, EventArgs e)
		{
			RenderFrame( _currentFrame );
		}

		private void saveBtn_Click(object sender, EventArgs e)
		{
			if( saveFileDialog.ShowDialog( this ) == DialogResult.OK )
				if( !SaveAnimation( saveFileDialog.FileName ) )
					base.AlertUser( Resource.ErrorSavingAniFile );
		}

		private void lockSizeCheck_CheckedChanged(object sender, EventArgs e)
		{
			// Reports each frame whose image size differs from the first frame's, one alert per
			// frame; frames with no image are skipped.
			if( lockSizeCheck.Checked && _frameArray.Count > 0 )
			{
				// Check that all frame sizes are the same, although mapinfo will sort it out
				int iWidth = _frameArray[ 0 ].Image.Size.Width;
				int iHeight = _frameArray[ 0 ].Image.Size.Height;
				for( int i = 0; i < _frameArray.Count; i++ )
					if( _frameArray[ i ].Image != null && 
						( _frameArray[ i ].Image.Size.Width != iWidth ||
						_frameArray[ i ].Image.Size.Height != iHeight ) )
					    base.AlertUser( String.Format( Resource.WarningSizeMismatch_0_1, _frameArray[ i ].Name, _frameArray[ 0 ].Name ) );
			}
		}

		/// <summary>
		/// Checks the front mapper window as newBtn does, lets the user pick layers, and builds one
		/// frame per picked layer.
		/// </summary>
		private void buttonNewTableSeries_Click(object sender, EventArgs e)
		{
			int nWinID = _mapInfo.GetFrontWindowID();
			if( _mapInfo.GetWindowType( nWinID ) == Galrono.WindowType.Mapper )
			{
				if( _mapInfo.GetWindowState( nWinID ) != Galrono.WindowState.Normal )
				{
					base.AlertUser( Resource.WarningWinNotNormal );
					return;
				}
			}
			else
			{
				base.AlertUser( Resource.ErrorCapturingWindow );
			    return;
			}
			FormTableSeries formTables = new FormTableSeries();
			formTables.LayerList = GetLayerList( nWinID );
			if( formTables.ShowDialog(this) == DialogResult.OK )
			{
				List<string>	selectedLayers = formTables.SelectedLayers;
				GenerateFrameForWindowTable( nWinID, selectedLayers );
			}
			formTables.Dispose();
		}

		private string[] GetLayerList( int nWinID )
		{
			return _mapInfo.GetMapperLayerArray( nWinID );
		}

		/// <summary>
		/// Saves each picked layer's display mode and turns all of them off, then shows one layer
		/// at a time and captures a frame of it. A picked layer that was off is shown as Graphic.
		/// The saved modes are restored at the end. Names must not repeat, since Dictionary.Add
		/// throws on a duplicate key.
		/// </summary>
		private void GenerateFrameForWindowTable( int nWinID, List<string> selectedLayers )
		{
			// first setting all layers to invisible
			//
			Dictionary<string, Galrono.LayerInfoDisplay> dict = new Dictionary<string,Galrono.LayerInfoDisplay>();
			foreach( string layer in selectedLayers )
			{
				Galrono.LayerInfoDisplay display = _mapInfo.GetMapperLayerDisplay( nWinID, layer );
				dict.Add( layer, display );
				if( display != Galrono.LayerInfoDisplay.Off )
				    _mapInfo.SetMapperLayerDisplay( nWinID, layer, Galrono.LayerInfoDisplay.Off );
			}
			// Lets the window redraw with the layers hidden before the first capture.
			Application.DoEvents();
			string prevLayer = String.Empty;
			foreach( string layer in selectedLayers )
			{
				// Hides the layer shown for the previous frame so each frame shows exactly one
				// picked layer.
				if( !String.IsNullOrEmpty( prevLayer ) )
				    _mapInfo.SetMapperLayerDisplay( nWinID, prevLayer, Galrono.LayerInfoDisplay.Off );
				prevLayer = layer;
				Galrono.LayerInfoDisplay existing = dict[ layer ];
				if( existing != Galrono.LayerInfoDisplay.Off )
				    _mapInfo.SetMapperLayerDisplay( nWinID, layer, existing );
				else
				    _mapInfo.SetMapperLayerDisplay( nWinID, layer, Galrono.LayerInfoDisplay.Graphic );
				// Lets the map redraw before CreateNewFrame captures it.
				Application.DoEvents();
				CreateNewFrame();
			}
			foreach( string layer in selectedLayers )
				_mapInfo.SetMapperLayerDisplay( nWinID, layer, dict[ layer ] );
		}

		/// <summary>
		/// Checks the front mapper window as newBtn does, then builds one frame per query condition
		/// chosen in the field dialog.
		/// </summary>
		private void buttonFields_Click(object sender, EventArgs e)
		{
			int nWinID = _mapInfo.GetFrontWindowID();
			if( _mapInfo.GetWindowType( nWinID ) == Galrono.WindowType.Mapper )
			{
				if( _mapInfo.GetWindowState( nWinID ) != Galrono.WindowState.Normal )
				{
					base.AlertUser( Resource.WarningWinNotNormal );
					return;
				}
			}
			else
			{
				base.AlertUser( Resource.ErrorCapturingWindow );
			    return;
			}
			FormFieldValueSeries formFields = new FormFieldValueSeries();
			formFields.LayerList = GetLayerList( nWinID );
			formFields.MapInfo = _mapInfo;
			if( formFields.ShowDialog(this) == DialogResult.OK )
			{
				string layer = formFields.SelectedLayer;
				System.Collections.Generic.List<FieldGroupQuery> conditionList = formFields.ConditionList;
				GenerateFrameForWindowTableField( nWinID, layer, conditionList );
			}
			formFields.Dispose();
		}

		// The query result has to be open in a map window in order for it to show on the map
		// since all map layers in this window become invisible, just add and remove the query result table
		// please note the timer has to wait a bit to let map window redraw
		//
		private void GenerateFrameForWindowTableField( int nWinID, string layer, List<FieldGroupQuery> condList )
		{
			// first setting the layer to invisible
			//
			Galrono.LayerInfoDisplay existing = _mapInfo.GetMapperLayerDisplay( nWinID, layer );
			if( existing != Galrono.LayerInfoDisplay.Off )
				_mapInfo.SetMapperLayerDisplay( nWinID, layer, Galrono.LayerInfoDisplay.Off );
			
			Application.DoEvents();
			// next is to create query table for each FieldGroupQuery
			//
			string queryTableName = string.Empty;
			// Every condition reuses one table name, so each new query replaces the previous query
			// table.
			foreach( FieldGroupQuery fieldGroup in condList )
			{
				queryTableName = "_Galrono_Movie";
				string sql = fieldGroup.ToString();
				bool	bCreated = _mapInfo.CreateTableQuery( sql, queryTableName );
				if( bCreated )
				{
					_mapInfo.AddLayerToMapper( queryTableName, nWinID );
					Application.DoEvents();
					// The frame is captured first and its query info set afterwards; playback then
					// recreates the query through OpenTablesAndQueries, and capture refuses to
					// update this frame.
					CreateNewFrame();
					_currentFrame.Queries = new GalronoQueryInfo[] { new GalronoQueryInfo( sql, queryTableName ) };
				}
			}
			// cleanup ...
			if( !String.IsNullOrEmpty( queryTableName ) )
				_mapInfo.CloseTable( queryTableName );
			// restore layer visibility
			//
			_mapInfo.SetMapperLayerDisplay( nWinID, layer, existing );
		}
	}
}
