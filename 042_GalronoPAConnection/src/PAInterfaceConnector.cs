/*
 * Wraps one COM object, created through COMWrapper, and exposes its operations as methods that
 * return a bool or a string. Each method first checks that a connected instance is held. It then
 * converts its arguments for the COM call: bools become ints and strings or arrays become variant
 * objects through PAVariantWrapper. The method reports success only when the call returns
 * RCResult.Success. The only shared state is m_cInterfaceApp: the constructor fills it, and
 * Release or a failed connect clears it, after which most methods return false without calling
 * out. Some methods are built from other calls, such as the backward searches over document and
 * view enumerations and GetLayers on top of EnumerateTreeObjects.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;

namespace Galrono.PAConnection
{
	/// <summary>
	/// Holds at most one connected instance at a time; every public call is routed through
	/// m_cInterfaceApp, and callers get false instead of an exception when it is absent.
	/// </summary>
	public class PAInterfaceConnector
	{
		#region Private variables
		/// <summary>
		/// These are the Win32 ShowWindow command values; they can be passed as nCmdShow to
		/// ShowWindow, and SW_SHOWMAXIMIZED is used by OpenDocumentTemplate to maximise a freshly
		/// opened template's first view.
		/// </summary>
		private const int SW_HIDE					= 0;
		private const int SW_SHOWNORMAL				= 1;
		private const int SW_SHOWMINIMIZED			= 2;
		private const int SW_SHOWMAXIMIZED			= 3;
		private const int SW_SHOWNOACTIVATE			= 4;
		private const int SW_RESTORE				= 9;
		private const int SW_SHOWDEFAULT			= 10;

		/// <summary>
		/// Null whenever there is no live connection; IsValid and therefore every forwarding method
		/// keys off this field being non-null.
		/// </summary>
		private Interface m_cInterfaceApp;
		#endregion

		/// <summary>
		/// Connecting happens here and its result is discarded, so a failed connect does not throw;
		/// callers must check IsConnected afterwards.
		/// </summary>
		public PAInterfaceConnector()
		{
			Acquire();
		}

		/// <summary>
		/// Public view of IsValid; true only while a successfully connected instance is held.
		/// </summary>
		public bool IsConnected { get{ return IsValid; } }

		private bool IsValid { get{ return m_cInterfaceApp != null; } }

		/// <summary>
		/// Returns whether the new instance connected; on failure the field is left null so later
		/// calls short-circuit.
		/// </summary>
		private bool Acquire()
		{
			RCResult rc = RCResult.UnSpecified;

			// Releasing first disconnects and drops any instance already held, so a second Acquire
			// never leaves two connections open.
			Release();

			// plugin instance (not shared)
			m_cInterfaceApp = (Interface)COMWrapper.CreateInstance(typeof(Interface));

			// execut connect
			rc = m_cInterfaceApp.Connect();
			// On a failed connect the instance is still told to disconnect before the reference is
			// dropped, so the failure leaves nothing half-open.
			if( rc != RCResult.Success )
			{
				m_cInterfaceApp.Disconnect();
				m_cInterfaceApp = null;
			}
			
			return( m_cInterfaceApp != null );
		}

		/// <summary>
		/// Disconnects and clears the instance; a second call finds IsValid false and does nothing,
		/// and afterwards every method reports false or null.
		/// </summary>
		public void Release()
		{
			if( IsValid )
			{
				m_cInterfaceApp.Disconnect();
				m_cInterfaceApp = null;
			}
		}

		//////////////////////
		// Lost File System //
		//////////////////////
		public bool ClearLostFilePaths()
		{
			// Starting from UnSpecified means a disconnected wrapper falls straight through to the
			// comparison below and returns false without touching the COM object.
			RCResult rc = RCResult.UnSpecified;

			if ( IsValid )
			{
				rc = m_cInterfaceApp.ClearLostFilePaths();
			}

			return( rc == RCResult.Success );
		}

		public bool AddLostFilePath( string sPath )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( IsValid )
			{
				// The path string is forwarded unchanged; any validation happens on the COM side.
				rc = m_cInterfaceApp.AddLostFilePath( sPath );
			}

			return( rc == RCResult.Success );
		}

		////////////////////
		// PAC Controller //
		////////////////////

		public bool CloseParentWindow()
		{
			// Unlike the other wrappers, the close call's own return value is not examined here.
			RCResult rc = RCResult.UnSpecified;

			if ( IsValid )
			{
				m_cInterfaceApp.CloseProfileAnalyst();
				// Success is set by hand, so this method returns true whenever a connection
				// exists, regardless of what the close did.
				rc = RCResult.Success;
			}

			return( rc == RCResult.Success );
		}

		public bool SetParentWindow( int nWindowHandle )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( IsValid )
			{
				// The window handle travels as a plain int, exactly as the COM method declares it.
				rc = m_cInterfaceApp.SetParentWindow( nWindowHandle );
			}

			return( rc == RCResult.Success );
		}

		public bool DisplayIHelpPage( string sPage )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( IsValid )
			{
				rc = m_cInterfaceApp.DisplayGuide( sPage );
			}

			return( rc == RCResult.Success );
		}

		public bool DisplayIHelpWindow( bool bShow )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( IsValid )
			{
				// The COM side takes an int flag rather than a bool, so bool2int converts before
				// the call.
				rc = m_cInterfaceApp.ShowGuides( PAVariantWrapper.bool2int( bShow ) );
			}

			return( rc == RCResult.Success );
		}

		public bool LoadSession( string sSession )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( IsValid )
			{
				rc = m_cInterfaceApp.LoadSession( sSession );
			}

			return( rc == RCResult.Success );
		}
		
		public bool SaveSession( string sSession )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( IsValid )
			{
				rc = m_cInterfaceApp.SaveSession( sSession );
			}

			return( rc == RCResult.Success );
		}

		public bool RunMenuCommand( int nCommandID )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( IsValid )
			{
				rc = m_cInterfaceApp.RunMenuCommand( nCommandID );
			}
			return( rc == RCResult.Success );
		}

		public bool DisplayToolbars( bool bShowAll )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( IsValid )
			{
				rc = m_cInterfaceApp.DisplayToolbars( PAVariantWrapper.bool2int( bShowAll ) );
			}

			return( rc == RCResult.Success );
		}

		public bool GetVersion( ref string pvVersion )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( IsValid )
			{
				// A pre-typed string variant is created so the COM call has a by-ref slot to write
				// the version text into.
				object vwVersion = PAVariantWrapper.String();

				rc = m_cInterfaceApp.GetVersion( ref vwVersion );
				// The string is read back from the variant whatever rc was, so on failure
				// pvVersion receives whatever the variant holds.
				pvVersion = PAVariantWrapper.StringOut( vwVersion );
			}

			return( rc == RCResult.Success );
		}

		public bool DeleteBitmapDisplayLists()
		{
			RCResult rc = RCResult.UnSpecified;

			if ( IsValid )
			{
				rc = m_cInterfaceApp.DeleteBitmapDisplayLists();
			}

			return( rc == RCResult.Success );
		}

		public bool AddGridToGridManager( string sGrid, int nBand )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( IsValid )
			{
				rc = m_cInterfaceApp.AddGridToGridManager( sGrid, nBand );
			}

			return( rc == RCResult.Success );
		}

		public bool RestorePropertyPages()
		{
			RCResult rc = RCResult.UnSpecified;;

			if ( IsValid )
			{
				rc = m_cInterfaceApp.RestorePropertyPages();
			}

			return( rc == RCResult.Success );
		}
		
		public bool GetFirstDocument( ref int nHandle )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( IsValid )
			{
				// Starts a document enumeration; nHandle receives the first handle and is then the
				// cursor GetNextDocument advances.
				rc = m_cInterfaceApp.GetFirstDocument( ref nHandle );
			}

			return( rc == RCResult.Success );
		}
		
		public bool GetNextDocument( ref int nHandle )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( IsValid )
			{
				// nHandle is both input and output: the current handle goes in and the following
				// one comes back; a non-success result marks the end.
				rc = m_cInterfaceApp.GetNextDocument( ref nHandle );
			}
			return( rc == RCResult.Success );
		}

		public bool GetLastDocument( ref int nHandle )
		{
			RCResult rc = RCResult.UnSpecified;

			// Reset before the connection check, so even a disconnected call leaves the caller
			// holding -1.
			nHandle = -1;

			if ( !IsValid )
			{
				return( false );
			}

			int nCurHandle = -1;

			//Gets the last document
			for ( int i = 0; true; i++ )
			{
				if ( i == 0 )
				{
					rc = m_cInterfaceApp.GetFirstDocument( ref nCurHandle );
				}
				else
				{
					rc = m_cInterfaceApp.GetNextDocument( ref nCurHandle );
				}

				if ( rc != RCResult.Success )
				{
					break;
				}

				nHandle = nCurHandle;
			}

			// -1 serves as the "nothing found" marker: with no documents the first call fails,
			// nHandle stays -1, and the method returns false.
			if ( nHandle == -1 )
			{
				rc = RCResult.UnSpecified;
			}
			else
			{
				rc = RCResult.Success;
			}

			return( rc == RCResult.Success );
		}

		public bool GetPreviousDocument( ref int nHandle )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( !IsValid )
			{
				return( false );
			}

			// The incoming handle is saved because nHandle is overwritten with -1 just below and
			// reused as the output.
			int nCur = nHandle;
			int nCurHandle = -1;
			int nLastHandle = -1;

			// This reset comes after the IsValid check, so on a disconnected call nHandle keeps
			// its input value.
			nHandle = -1;

			// Scans forward until the requested handle turns up, tracking the one seen just before
			// it; for documents 5, 7, 9 and an input of 9, nLastHandle is 7 when 9 is reached, so
			// nHandle becomes 7.
			for ( int i = 0; true; i++ )
			{
				if ( i == 0 )
				{
					rc = m_cInterfaceApp.GetFirstDocument( ref nCurHandle );
				}
				else
				{
					rc = m_cInterfaceApp.GetNextDocument( ref nCurHandle );
				}

				if ( rc != RCResult.Success )
				{
					break;
				}

				if ( nCurHandle == nCur )
				{
					// Matching on the very first document means there is no predecessor, so
					// nHandle stays -1 and the result is false; an input handle that never appears
					// also ends with -1.
					if ( nLastHandle == -1 )
					{
						break;
					}
					
					nHandle = nLastHandle;
					break;
				}

				nLastHandle = nCurHandle;
			}

			if ( nHandle == -1 )
			{
				rc = RCResult.UnSpecified;
			}
			else
			{
				rc = RCResult.Success;
			}

			return( rc == RCResult.Success );
		}

		public bool GetDocumentClass( int nDocID, ref string pvClassName )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( !IsValid )
			{
				return( false );
			}

			// Same by-ref string variant pattern as GetVersion; the class name is read back even
			// when rc is not success.
			object vwClassName = PAVariantWrapper.String();

			rc = m_cInterfaceApp.GetDocumentClass( nDocID, ref vwClassName );
			pvClassName = PAVariantWrapper.StringOut( vwClassName );

			return( rc == RCResult.Success );
		}

		public bool BringWindowToFront()
		{
			RCResult rc = RCResult.UnSpecified;

			if ( !IsValid )
			{
				return( false );
			}

			rc = m_cInterfaceApp.BringWindowToFront();

			return( rc == RCResult.Success );
		}

		public bool GetFirstView( int nDocID, ref int pnViewID )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( !IsValid )
			{
				return( false );
			}

			// View enumeration is scoped to one document; pnViewID receives the first view handle
			// of nDocID.
			rc = m_cInterfaceApp.GetFirstView( nDocID, ref pnViewID );

			return( rc == RCResult.Success );
		}

		public bool GetNextView( int nDocID, ref int pnViewID )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( !IsValid )
			{
				return( false );
			}

			// pnViewID acts as the cursor, carrying the current view in and the next one out.
			rc = m_cInterfaceApp.GetNextView( nDocID, ref pnViewID );

			return( rc == RCResult.Success );
		}

		public bool GetPreviousView( int nDocID, ref int pnViewID )
		{
			RCResult rc = RCResult.UnSpecified;
			int i;

			if ( !IsValid )
			{
				return( false );
			}

			// Mirrors GetPreviousDocument but over the views of nDocID; the caller's view is saved
			// before pnViewID is reset to the -1 marker.
			int nCur = pnViewID;
			int nCurHandle = -1;
			int nLastHandle = -1;

			pnViewID = -1;

			for ( i = 0; true; i++ )
			{
				if ( i == 0 )
				{
					rc = m_cInterfaceApp.GetFirstView( nDocID, ref nCurHandle );
				}
				else
				{
					rc = m_cInterfaceApp.GetNextView( nDocID, ref nCurHandle );
				}

				if ( rc != RCResult.Success )
				{
					break;
				}

				// For views 3, 4, 8 and an input of 8, the loop reaches 8 with nLastHandle 4 and
				// returns 4; an input of 3 or an unknown id leaves -1 and yields false.
				if ( nCurHandle == nCur )
				{
					if ( nLastHandle == -1 )
					{
						break;
					}
					
					pnViewID = nLastHandle;
					break;
				}

				nLastHandle = nCurHandle;
			}

			if ( pnViewID == -1 )
			{
				rc = RCResult.UnSpecified;
			}
			else
			{
				rc = RCResult.Success;
			}

			return( rc == RCResult.Success );
		}

		public bool GetViewClass( int nDocID, int nViewID, ref string pvClassName )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( !IsValid )
			{
				return( false );
			}

			object vwClassName = PAVariantWrapper.String();

			rc = m_cInterfaceApp.GetViewClass( nDocID, nViewID, ref vwClassName );
			pvClassName = PAVariantWrapper.StringOut( vwClassName );

			return( rc == RCResult.Success );
		}

		public bool GetFirstObject( int nDocHandle, ref string sHandle )
		{
			if ( !IsValid )
			{
				return( false );
			}

			RCResult rc = RCResult.UnSpecified;
			// Object handles are strings rather than ints, so they travel in string variants both
			// ways.
			object vwHandle = PAVariantWrapper.String();
			
			rc = m_cInterfaceApp.GetFirstObject( nDocHandle, ref vwHandle );
			sHandle = PAVariantWrapper.StringOut( vwHandle );

			return( rc == RCResult.Success );
		}

		public bool GetNextObject( int nDocHandle, ref string sHandle )
		{
			if ( !IsValid )
			{
				return( false );
			}

			RCResult rc = RCResult.UnSpecified;
			// The variant is seeded with the caller's current handle, which the COM call treats as
			// the cursor and overwrites with the next one.
			object vwHandle = PAVariantWrapper.String( sHandle );
			
			rc = m_cInterfaceApp.GetNextObject( nDocHandle, ref vwHandle );
			sHandle = PAVariantWrapper.StringOut( vwHandle );

			return( rc == RCResult.Success );
		}

		/// <summary>
		/// Returns the class name directly, using null both for a disconnected wrapper and for a
		/// failed call, so null does not distinguish the two.
		/// </summary>
		public string GetObjectClass( int nDocHandle, string sObjectHandle )
		{
			if ( !IsValid )
			{
				return( null );
			}

			RCResult rc = RCResult.UnSpecified;
			object vwClassName = PAVariantWrapper.String();
			object vwHandle = PAVariantWrapper.String( sObjectHandle );

			rc = m_cInterfaceApp.GetObjectClass( nDocHandle, ref vwHandle, ref vwClassName );
			if ( rc == RCResult.Success )
			{
				string sClassName = PAVariantWrapper.StringOut( vwClassName );
				
				return( sClassName );
			}
			
			return( null );
		}

		
		public bool GetFirstChildObject( int nDocHandle, string sObjectHandle, ref string sHandle)
		{
			if ( !IsValid )
			{
				return( false );
			}

			RCResult rc = RCResult.UnSpecified;
			object vwHandle = PAVariantWrapper.String( sObjectHandle );
			// The child slot is seeded from sHandle's incoming value and the parent is passed
			// separately; sHandle is overwritten whatever rc was.
			object vwChildHandle = PAVariantWrapper.String( sHandle );

			rc = m_cInterfaceApp.GetFirstChildObject( nDocHandle, ref vwHandle, ref vwChildHandle );
			sHandle = PAVariantWrapper.StringOut( vwChildHandle );

			return( rc == RCResult.Success );
		}

		public bool GetNextChildObject( int nDocHandle, string sObjectHandle, ref string sHandle)
		{
			if ( !IsValid )
			{
				return( false );
			}

			RCResult rc = RCResult.UnSpecified;
			object vwHandle = PAVariantWrapper.String( sObjectHandle );
			// As in GetFirstChildObject, sHandle carries the current child in and the next sibling
			// out, and the parent handle is resent on each call.
			object vwChildHandle = PAVariantWrapper.String( sHandle );

			rc = m_cInterfaceApp.GetNextChildObject( nDocHandle, ref vwHandle, ref vwChildHandle );
			sHandle = PAVariantWrapper.StringOut( vwChildHandle );

			return( rc == RCResult.Success );
		}

		public bool GetAllGraphFrames( int nDocHandle, ref string[] vsHandles )
		{
			if ( !IsValid )
			{
				return( false );
			}

			RCResult rc = RCResult.UnSpecified;
			object vwHandles = PAVariantWrapper.StringArray();

			rc = m_cInterfaceApp.GetAllGraphFrames( nDocHandle, ref vwHandles );

			// vsHandles is only replaced on success, so on failure the caller's array is left as
			// it was.
			if ( rc == RCResult.Success )
			{
				vsHandles = PAVariantWrapper.StringArrayOut( vwHandles );
			}

			return( rc == RCResult.Success );
		}

		public bool GetAllGraphsInFrame( int nDocHandle, string sFrameHandle, ref string[] vsHandles )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( IsValid )
			{
				object vwFrameHandle = PAVariantWrapper.String( sFrameHandle );
				object vwHandles = PAVariantWrapper.StringArray();

				
				rc = m_cInterfaceApp.GetAllGraphsinFrame( nDocHandle, ref vwFrameHandle, ref vwHandles );
			
				// Here the output array is converted whether or not the call succeeded, unlike the
				// neighbouring methods that check rc first.
				vsHandles = PAVariantWrapper.StringArrayOut( vwHandles );
			}

			return( rc == RCResult.Success );
		}

		public bool GetAllSeriesInGraph( int nDocHandle, string sGraphHandle, ref string[] vsHandles, bool bLowLevel )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( IsValid )
			{
				object vwHandles = PAVariantWrapper.StringArray();
				object vwGraphHandle = PAVariantWrapper.String( sGraphHandle );
				// bLowLevel is converted to the int flag the COM method expects; the handle array
				// is only copied out when the call succeeds.
				int iLowLevel = PAVariantWrapper.bool2int( bLowLevel );

				rc = m_cInterfaceApp.GetAllSeriesInGraph( nDocHandle, ref vwGraphHandle, ref vwHandles, iLowLevel );
				if ( rc == RCResult.Success )
				{
					vsHandles = PAVariantWrapper.StringArrayOut( vwHandles );
				}
			}

			return( rc == RCResult.Success );
		}

		public bool OpenDocument(
			ref int nHandle, 
			RCFrameType nFrameType, 
			RCGraphStyle nGraphStyle, 
			RCDimension nDimension, 
			RCDocumentSeries nDocSeriesType, 
			RCView nViewMode,
			string[] vsFilenames, 
			int[] vnSeriesHint )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( IsValid )
			{
				// The filename and series-hint arrays are packed into variants; the enum arguments
				// are passed as their int values.
				object vwFilenames = PAVariantWrapper.StringArray( vsFilenames );
				object vwSeriesHint = PAVariantWrapper.IntArray( vnSeriesHint );

				// nHandle is passed as out, so any value the caller put in it is ignored and the
				// COM call supplies the new document handle.
				rc = m_cInterfaceApp.CreateDocument( out nHandle, (int)nFrameType, (int)nGraphStyle, (int)nDimension, (int)nDocSeriesType, (int)nViewMode, ref vwFilenames, ref vwSeriesHint );
			}

			return( rc == RCResult.Success );
		}
		
		public bool OpenDocumentTemplate( ref int nHandle, string sTemplateName, bool bSilent, bool bMaximise )
		{
			RCResult rc = RCResult.UnSpecified;
			
			if ( IsValid )
			{
				int iSilent = PAVariantWrapper.bool2int( bSilent );
				int iMaximise = PAVariantWrapper.bool2int( bMaximise );

				// nHandle goes in by ref and receives the opened template's document handle; the
				// silent flag is converted to int.
				rc = m_cInterfaceApp.OpenTemplateDoc( sTemplateName, ref nHandle, iSilent );
				if ( rc == RCResult.Success )
				{
					// Maximising needs a view handle, so the template's first view is fetched and
					// shown with SW_SHOWMAXIMIZED.
					if ( bMaximise == true )
					{
						int nViewHandle = 0;
						RCResult rc2 = m_cInterfaceApp.GetFirstView( nHandle, ref nViewHandle );

						if ( rc2 == RCResult.Success )
						{
							// The ShowWindow result is not checked, so a maximise that does not
							// take effect still leaves rc as success.
							m_cInterfaceApp.ShowWindow( nHandle, nViewHandle, SW_SHOWMAXIMIZED );
						}
						else
						{
							// If the first view cannot be found, the method reports false even
							// though the template itself was opened and nHandle was filled.
							rc = RCResult.UnSpecified;
						}
					}
				}
			}

			return( rc == RCResult.Success );
		}
		
		public bool AddSeries( ref string sHandle, int nDocHandle, string sFrameHandle, string sGraphHandle, RCDocumentSeries nDocSeriesType, string[] vsFilenames, int[] vnSeriesHint, bool bShowProperties, bool bLowLevel )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( IsValid )
			{
				object vwHandle = PAVariantWrapper.String();
				object vwFrameHandle = PAVariantWrapper.String( sFrameHandle );
				object vwGraphHandle = PAVariantWrapper.String( sGraphHandle );
				object vwFilenames = PAVariantWrapper.StringArray( vsFilenames );
				object vwSeriesHint = PAVariantWrapper.IntArray( vnSeriesHint );

				// The new series handle arrives in vwHandle; both bool options are converted to
				// ints in the argument list.
				rc = m_cInterfaceApp.AddPlotXSeries( ref vwHandle, nDocHandle, ref vwFrameHandle, ref vwGraphHandle, (int)nDocSeriesType, ref vwFilenames, ref vwSeriesHint, PAVariantWrapper.bool2int( bShowProperties ), PAVariantWrapper.bool2int( bLowLevel ) );
				if ( rc == RCResult.Success )
				{
					// sHandle changes only on success, so a failed add leaves the caller's handle
					// untouched.
					sHandle = PAVariantWrapper.StringOut( vwHandle );
				}
			}

			return( rc == RCResult.Success );
		}

		/// <summary>
		/// Fills three parallel arrays describing the document's tree objects; entry i of names,
		/// types and state describes the same object, and nObjects is the count reported by the COM
		/// side.
		/// </summary>
		public bool EnumerateTreeObjects( int docHandle, ref int nObjects, ref string[] pvsNames, ref RCTreeSeries[] pvnTypes, ref bool[] pvnState)
		{
			RCResult rc = RCResult.UnSpecified;

			if ( !IsValid )
			{
				return( false );
			}

			object vwNames = null;
			object vwTypes = null;
			object vwState = null;

			vwNames = PAVariantWrapper.StringArray();
			vwTypes = PAVariantWrapper.IntArray();
			vwState = PAVariantWrapper.BoolArray();
			// nObjects is passed as out, so it is set by the COM call even before rc is checked.
			rc = m_cInterfaceApp.EnumerateTreeObjects( docHandle, out nObjects, ref vwNames, ref vwTypes, ref vwState );

			if( rc == RCResult.Success )
			{
				pvsNames = PAVariantWrapper.StringArrayOut( vwNames );
				pvnState = PAVariantWrapper.BoolArrayOut( vwState );
				// Types come back as plain ints and are cast one by one into RCTreeSeries; a value
				// outside the enum's named members still casts without error.
				int[] pvnIntTypes = PAVariantWrapper.IntArrayOut( vwTypes );
				pvnTypes = new RCTreeSeries[pvnIntTypes.Length];
				for(int i=0;i<pvnIntTypes.Length;i++)
				{
					pvnTypes[i]=(RCTreeSeries)pvnIntTypes[i];
				}
			}
			return( rc == RCResult.Success );
		}

		public bool ShowTreeObjectProperties( int nDocHandle, int nTreeObjectIndex )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( IsValid )
			{
				rc = m_cInterfaceApp.ShowTreeObjectProperties( nDocHandle, nTreeObjectIndex );
			}

			return( rc == RCResult.Success );
		}

		public bool ToggleTreeObject( int nDocHandle, int nTreeObjectIndex, bool bVisible )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( !IsValid )
			{
				return( false );
			}

			rc = m_cInterfaceApp.ToggleTreeObject( nDocHandle, nTreeObjectIndex, PAVariantWrapper.bool2int( bVisible ) );

			return( rc == RCResult.Success );
		}

		public bool ToggleTreeObjectSelectState( int nDocHandle, int nTreeObjectIndex, bool bSelectable )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( IsValid )
			{
				rc = m_cInterfaceApp.ToggleTreeObjectSelectState( nDocHandle, nTreeObjectIndex, PAVariantWrapper.bool2int( bSelectable ) );
			}

			return( rc == RCResult.Success );
		}

		public bool ToggleTreeObjectEditState( int nDocHandle, int nTreeObjectIndex, bool bEditable )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( IsValid )
			{
				rc = m_cInterfaceApp.ToggleTreeObjectEditState( nDocHandle, nTreeObjectIndex, PAVariantWrapper.bool2int( bEditable ) );
			}

			return( rc == RCResult.Success );
		}

		public bool TreeObjectZoom( int nDocHandle, int nTreeObjectIndex )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( IsValid )
			{
				rc = m_cInterfaceApp.TreeObjectZoom( nDocHandle, nTreeObjectIndex );
			}

			return( rc == RCResult.Success );
		}

		public bool GetTreeObjectState( int nDocHandle, int nTreeObjectIndex, ref bool bQuery, ref bool bSelectable, ref bool bEditable )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( IsValid )
			{
				int iQuery = 0;
				int iSelectable = 0;
				int iEditable = 0;

				// The COM call returns the three flags as ints, which are converted with int2bool.
				rc = m_cInterfaceApp.GetTreeObjectState( nDocHandle, nTreeObjectIndex, out iQuery, out iSelectable, out iEditable );

				// These assignments run whenever connected, even when rc reports failure, so the
				// caller's bools are overwritten with whatever the ints held.
				bQuery = PAVariantWrapper.int2bool( iQuery );
				bSelectable = PAVariantWrapper.int2bool( iSelectable );
				bEditable = PAVariantWrapper.int2bool( iEditable );
			}

			return( rc == RCResult.Success );
		}

		public bool DeleteTreeObject( int nDocHandle, int nTreeObjectIndex )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( IsValid)
			{
				rc = m_cInterfaceApp.DeleteTreeObject( nDocHandle, nTreeObjectIndex );
			}

			return( rc == RCResult.Success );
		}

		public bool ShowWindow( int nDocHandle, int nViewHandle, int nCmdShow )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( IsValid )
			{
				// nCmdShow is forwarded untouched; the SW_ constants at the top of the class are
				// the values used with it inside this class.
				rc = m_cInterfaceApp.ShowWindow( nDocHandle, nViewHandle, nCmdShow );
			}

			return( rc == RCResult.Success );
		}

		public bool SetWindowMode( int nDocHandle, int nViewHandle, int nCmdMode )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( IsValid )
			{
				rc = m_cInterfaceApp.SetWindowMode( nDocHandle, nViewHandle, nCmdMode );
			}

			return( rc == RCResult.Success );
		}

		public bool FitToDocData( int nDocHandle )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( IsValid )
			{
				rc = m_cInterfaceApp.FitToDocData( nDocHandle );
			}

			return( rc == RCResult.Success );
		}

		public bool FitToViewData( int nDocHandle, int nViewHandle )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( IsValid )
			{
				rc = m_cInterfaceApp.FitToViewData( nDocHandle, nViewHandle );
			}

			return( rc == RCResult.Success );
		}

		public bool DocDefaultLayout( int nDocHandle )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( IsValid )
			{
				rc = m_cInterfaceApp.DocDefaultLayout( nDocHandle );
			}

			return( rc == RCResult.Success );
		}

		public bool ActivateView( int nDocHandle, int nViewHandle )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( IsValid )
			{
				rc = m_cInterfaceApp.ActivateView( nDocHandle, nViewHandle );
			}

			return( rc == RCResult.Success );
		}

		public bool Draw( int nDocHandle )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( IsValid )
			{
				rc = m_cInterfaceApp.Draw( nDocHandle );
			}

			return( rc == RCResult.Success );
		}
		
		public bool GetEyeAt( int nDocID, int nViewID, ref double dEyeX, ref double dEyeY, ref double dEyeZ )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( !IsValid )
			{
				return( false );
			}

			// The caller's ref parameters are handed on as out, so their incoming values are
			// ignored and the COM call must set all three coordinates.
			rc = m_cInterfaceApp.GetEyeAt( nDocID, nViewID, out dEyeX, out dEyeY, out dEyeZ);

			return(rc == RCResult.Success );
		}

		public bool GetLookAt( int nDocID, int nViewID, ref double dLookX, ref double dLookY, ref double dLookZ )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( !IsValid )
			{
				return( false );
			}

			// Here the coordinates stay ref, so the caller's incoming values are passed to the COM
			// call.
			rc = m_cInterfaceApp.GetLookAt( nDocID, nViewID, ref dLookX, ref dLookY, ref dLookZ );

			return(rc == RCResult.Success );
		}

		public bool GetFrustrumAngle( int nDocID, int nViewID, ref double dAngle )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( !IsValid )
			{
				return( false );
			}

			rc = m_cInterfaceApp.GetFrustrumAngle( nDocID, nViewID, ref dAngle );

			return(rc == RCResult.Success );
		}

		public bool SaveViewFrame( int nDocHandle, int nViewHandle, string sFilename )
		{
			RCResult rc = RCResult.UnSpecified;
			
			if ( !IsValid )
			{
				return( false );
			}

			rc = m_cInterfaceApp.SaveViewFrame( nDocHandle, nViewHandle, sFilename );

			return( rc == RCResult.Success );
		}
		
		public bool SetEyeAndLook( int nDocHandle, int nViewHandle, double dEyeX, double dEyeY, double dEyeZ, double dLookX, double dLookY, double dLookZ )
		{
			RCResult rc = RCResult.UnSpecified;
			
			if ( !IsValid )
			{
				return( false );
			}

			rc = m_cInterfaceApp.SetEyeAndLook( nDocHandle, nViewHandle, dEyeX, dEyeY, dEyeZ, dLookX, dLookY, dLookZ );

			return( rc == RCResult.Success );
		}

		public bool GetViewDimensions( int nDocID, int nViewID, ref double dXMin, ref double dXMax, ref double dYMin, ref double dYMax, ref double dZMin, ref double dZMax )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( !IsValid )
			{
				return( false );
			}

			// All six bounds are out parameters to the COM call, so their incoming values do not
			// matter.
			rc = m_cInterfaceApp.GetViewDimensions( nDocID, nViewID, out dXMin, out dXMax, out dYMin, out dYMax, out dZMin, out dZMax );

			return( rc == RCResult.Success );
		}
		
		public bool DisplayFlyThrough( int nDocID, int nViewID, string sFlyThroughFile )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( !IsValid )
			{
				return( false );
			}

			rc = m_cInterfaceApp.DisplayFlyThrough( nDocID, nViewID, sFlyThroughFile );

			return( rc == RCResult.Success );
		}

		public bool GetNamesForSeriesType( int nDocHandle, int nViewHandle, RCTreeSeries nTreeSeriesType, ref string[] vsNames )
		{
			RCResult rc = RCResult.UnSpecified;
			
			if ( !IsValid )
			{
				return( false );
			}

			object vwNames = PAVariantWrapper.StringArray();

			// The series type enum is passed as its int value; vsNames is replaced only when the
			// call succeeds.
			rc = m_cInterfaceApp.GetNamesForSeriesType( nDocHandle, nViewHandle, (int)nTreeSeriesType, ref vwNames );
			
			if ( rc == RCResult.Success )
			{
				vsNames = PAVariantWrapper.StringArrayOut( vwNames );
			}

			return( rc == RCResult.Success );
		}

		public bool GetColourLookupTableList( int nDocID, int nViewID, ref string[] pvsTables )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( !IsValid )
			{
				return( false );
			}

			object vwTables = PAVariantWrapper.StringArray();

			rc = m_cInterfaceApp.GetColourLookupTableList( nDocID, nViewID, ref vwTables );

			// The table list is copied out whatever rc was, so a failed call can still overwrite
			// pvsTables.
			pvsTables = PAVariantWrapper.StringArrayOut( vwTables );

			return( rc == RCResult.Success );
		}
		
		public bool SetProperties( int nDocHandle, int nViewHandle, ref object vwProperties )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( !IsValid )
			{
				return( false );
			}

			// The caller builds and owns the properties variant, which is forwarded by reference
			// and may be modified by the call.
			rc = m_cInterfaceApp.SetProperties( nDocHandle, nViewHandle, ref vwProperties );

			return( rc == RCResult.Success );
		}
		
		public bool StopFlyThrough( int nDocHandle, int nViewHandle )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( IsValid )
			{
				rc = m_cInterfaceApp.StopFlyThrough( nDocHandle, nViewHandle );
			}

			return( rc == RCResult.Success );
		}

		public bool InitDefaultProperties( int nDocHandle, int nViewHandle )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( IsValid )
			{
				rc = m_cInterfaceApp.InitDefaultProperties( nDocHandle, nViewHandle );
			}

			return( rc == RCResult.Success );
		}

		public bool ResetProperties( int nDocHandle, int nViewHandle )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( IsValid )
			{
				rc = m_cInterfaceApp.ResetProperties( nDocHandle, nViewHandle );
			}

			return( rc == RCResult.Success );
		}

		
		public bool FlyToPosition( int nDocHandle, int nViewHandle, double dEyeX, double dEyeY, double dEyeZ, double dLookX, double dLookY, double dLookZ, double dTime )
		{
			RCResult rc = RCResult.UnSpecified;
			
			if ( IsValid )
			{
				rc = m_cInterfaceApp.FlyToPosition( nDocHandle, nViewHandle, dEyeX, dEyeY, dEyeZ, dLookX, dLookY, dLookZ, dTime );
			}

			return( rc == RCResult.Success );
		}

		public bool SetSilentRunning( bool bSilent )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( IsValid )
			{
				// The wrapper's bool becomes the int flag that SilentRunning expects.
				rc = m_cInterfaceApp.SilentRunning( PAVariantWrapper.bool2int( bSilent ) );
			}

			return( rc == RCResult.Success );
		}

		public bool SetObjectProperties( int nDocHandle, string pvObjectID, string[] pvsProperties )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( !IsValid )
			{
				return( false );
			}

			// The object id and property strings are packed into variants; a null pvsProperties is
			// handed to StringArray as is.
			object vwObjectID = PAVariantWrapper.String( pvObjectID );
			object vwProperties = PAVariantWrapper.StringArray( pvsProperties );

			rc = m_cInterfaceApp.SetObjectProperties( nDocHandle, ref vwObjectID, ref vwProperties );

			return( rc == RCResult.Success );
		}

		public bool GetObjectProperties( int nDocHandle, string pvObjectID, ref string[] pvsProperties )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( !IsValid )
			{
				return( false );
			}

			object vwObjectID = PAVariantWrapper.String( pvObjectID );
			object vwProperties = PAVariantWrapper.StringArray();

			rc = m_cInterfaceApp.GetObjectProperties( nDocHandle, ref vwObjectID, ref vwProperties );
			pvsProperties = PAVariantWrapper.StringArrayOut( vwProperties );

			return( rc == RCResult.Success );
		}

		public bool GetObjectPropertiesXML( int[] nDocHandles, string[] pvsSerieses, ref string[] pvsProperties )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( !IsValid )
			{
				return( false );
			}

			object vwDocHandles = PAVariantWrapper.IntArray( nDocHandles );
			object vwSerieses;

			// Each series string is copied into an object array so that the VariantWrapper below
			// marshals it as a variant holding an array of variants; a null pvsSerieses throws on
			// .Length.
			object[] vwTmp = new object[pvsSerieses.Length];

			for ( int i = 0; i < pvsSerieses.Length; i++ )
			{
				vwTmp[i] = pvsSerieses[i];
			}

			// VariantWrapper makes the interop layer pass the value as a by-reference VARIANT.
			vwSerieses = new VariantWrapper( vwTmp );

			object vwProperties = PAVariantWrapper.StringArray();

			rc = m_cInterfaceApp.GetObjectPropertiesXML( ref vwDocHandles, ref vwSerieses, ref vwProperties );
			// The XML property strings are read back regardless of rc.
			pvsProperties = PAVariantWrapper.StringArrayOut( vwProperties );

			return( rc == RCResult.Success );
		}

		public bool SetObjectPropertiesXML( int[] nDocHandles, string[] pvsSerieses, string[] pvsProperties, ref bool bUpdated )
		{
			RCResult rc = RCResult.UnSpecified;

			// Cleared first, so a disconnected call or one that never sets iRes reports false.
			bUpdated = false;

			if ( !IsValid )
			{
				return( false );
			}

			object vwDocHandles = PAVariantWrapper.IntArray( nDocHandles );
			object vwSerieses;

			object[] vwTmp = new object[pvsSerieses.Length];
			int i;

			// Both input string arrays get the same object-array-in-VariantWrapper treatment as in
			// GetObjectPropertiesXML, with i reused for the second copy.
			for ( i = 0; i < pvsSerieses.Length; i++ )
			{
				vwTmp[i] = pvsSerieses[i];
			}
			vwSerieses = new VariantWrapper( vwTmp );

			object vwProperties;

			vwTmp = new object[pvsProperties.Length];
			for ( i = 0; i < pvsProperties.Length; i++ )
			{
				vwTmp[i] = pvsProperties[i];
			}
			vwProperties = new VariantWrapper( vwTmp );

			int iRes = 0;

			rc = m_cInterfaceApp.SetObjectPropertiesXML( ref vwDocHandles, ref vwSerieses, ref vwProperties, ref iRes );

			// Only an iRes of exactly 1 counts as updated; zero or any other value gives false,
			// and this is decided separately from rc.
			if ( iRes == 1 )
			{
				bUpdated = true;
			}
			else
			{
				bUpdated = false;
			}

			return( rc == RCResult.Success );
		}		

		public bool DefineContent_Grid( int nDocHandle, string sFileName, bool bReload )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( IsValid )
			{
				// The three DefineContent methods differ only in the COM setter they call; bReload
				// is sent as an int flag.
				rc = m_cInterfaceApp.SetGridFile( nDocHandle, sFileName, PAVariantWrapper.bool2int( bReload ) );
			}

			return( rc == RCResult.Success );
		}

		public bool DefineContent_2DVector( int nDocHandle, string sFileName, bool bReload )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( IsValid )
			{
				rc = m_cInterfaceApp.Set2DVecFile( nDocHandle, sFileName, PAVariantWrapper.bool2int( bReload ) );
			}

			return( rc == RCResult.Success );
		}

		public bool DefineContent_3DVector( int nDocHandle, string sFileName, bool bReload )
		{
			RCResult rc = RCResult.UnSpecified;

			if ( IsValid )
			{
				rc = m_cInterfaceApp.Set3DVecFile( nDocHandle, sFileName, PAVariantWrapper.bool2int( bReload ) );
			}

			return( rc == RCResult.Success );
		}

		public bool GetLayers( int docHandle, ref PACLayer[] layer )
		{
			bool bSuccess = false;
			int nObjects = 0;
			string[] pvsNames = null;
			RCTreeSeries[] pvnTypes = null;
			bool[] pvnState = null;

			// The output is an empty array up front, so the caller gets a non-null, zero-length
			// result on disconnection or failure.
			layer = new PACLayer[0];

			if (!IsValid)
			{
				return( false );
			}

			// Layers are built from the tree-object enumeration, reusing its parallel name, type
			// and state arrays.
			bSuccess = EnumerateTreeObjects(docHandle, ref nObjects, ref pvsNames, ref pvnTypes, ref pvnState );

			if( bSuccess )
			{
				layer = new PACLayer[nObjects];
				// Loops to nObjects from the COM call, so it relies on each returned array holding
				// at least that many entries; a shorter array would throw.
				for( int i = 0; i < nObjects; i++ )
				{
					// Each layer also records i, its position in the enumeration, which is the
					// same index the tree-object methods take as nTreeObjectIndex.
					layer[i] = new PACLayer( pvsNames[i], pvnTypes[i], pvnState[i], i );
				}
			}
			return( bSuccess );
		}
	}
}
