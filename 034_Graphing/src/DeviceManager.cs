using System;
using System.Windows.Forms;
using SlimDX.Direct3D9;

namespace Graphing
{
	/// <summary>
	/// The one Direct3D device shared by every graph display. The program sets Viewport (the
	/// control the device is created over) and the driver choices, then calls StartDirect3D; the
	/// displays draw into their own swap chains on this device.
	/// </summary>
	public class DeviceManager
	{
		private static DeviceManager _instance;
		private Direct3D _direct3D;
		private Device _device;
		private PresentParameters _presentParameters;

		public static DeviceManager Instance
		{
			get
			{
				if (_instance == null)
					_instance = new DeviceManager();
				return _instance;
			}
		}

		public Control Viewport { get; set; }
		public bool ForceSoftwareDrivers { get; set; }
		public bool HardwareAccelerate { get; set; }
		public bool UsePureDeviceIfAvailable { get; set; }

		public Device Device { get { return _device; } }

		/// <summary>
		/// A copy of the device's present parameters, for a display to size its own swap chain.
		/// </summary>
		public PresentParameters PresentParameters
		{
			get
			{
				PresentParameters p = new PresentParameters();
				p.Windowed = _presentParameters.Windowed;
				p.SwapEffect = _presentParameters.SwapEffect;
				p.BackBufferFormat = _presentParameters.BackBufferFormat;
				p.EnableAutoDepthStencil = _presentParameters.EnableAutoDepthStencil;
				p.AutoDepthStencilFormat = _presentParameters.AutoDepthStencilFormat;
				return p;
			}
		}

		/// <summary>Every display draws its frame on this event.</summary>
		public event EventHandler Render;
		public event EventHandler DeviceRecreated;
		public event EventHandler InvalidateDeviceObjects;

		public void StartDirect3D()
		{
			_presentParameters = new PresentParameters();
			_presentParameters.Windowed = true;
			_presentParameters.SwapEffect = SwapEffect.Discard;
			_presentParameters.EnableAutoDepthStencil = true;
			_presentParameters.AutoDepthStencilFormat = Format.D16;
			_presentParameters.DeviceWindowHandle = Viewport.Handle;
			_presentParameters.BackBufferWidth = Math.Max(1, Viewport.ClientSize.Width);
			_presentParameters.BackBufferHeight = Math.Max(1, Viewport.ClientSize.Height);

			DeviceType deviceType = ForceSoftwareDrivers ? DeviceType.Reference : DeviceType.Hardware;
			CreateFlags flags = HardwareAccelerate ? CreateFlags.HardwareVertexProcessing : CreateFlags.SoftwareVertexProcessing;
			if (HardwareAccelerate && UsePureDeviceIfAvailable)
				flags |= CreateFlags.PureDevice;

			bool recreated = _device != null;
			StopDirect3D();
			_direct3D = new Direct3D();
			_device = new Device(_direct3D, 0, deviceType, Viewport.Handle, flags, _presentParameters);
			Application.Idle += Application_Idle;
			if (recreated && DeviceRecreated != null)
				DeviceRecreated(this, EventArgs.Empty);
		}

		public void StopDirect3D()
		{
			if (InvalidateDeviceObjects != null && _device != null)
				InvalidateDeviceObjects(this, EventArgs.Empty);
			Application.Idle -= Application_Idle;
			if (_device != null)
				_device.Dispose();
			if (_direct3D != null)
				_direct3D.Dispose();
			_device = null;
			_direct3D = null;
		}

		/// <summary>
		/// Each time the message queue empties, every display draws a frame.
		/// </summary>
		private void Application_Idle(object sender, EventArgs e)
		{
			if (_device != null && Render != null)
				Render(this, EventArgs.Empty);
		}

		/// <summary>
		/// Draws the one display that asks for it, rather than all displays.
		/// </summary>
		public void OnRenderSingleView(object sender, RenderSingleViewEventArgs e)
		{
			if (_device == null)
				return;
			GraphDisplay display = e.View as GraphDisplay;
			if (display != null)
				display.Render(this, EventArgs.Empty);
			else if (Render != null)
				Render(this, EventArgs.Empty);
		}
	}
}
