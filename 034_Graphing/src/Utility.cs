/*
 * Collects static helpers for the Direct3D graphing code: angle conversion, unmanaged sizes,
 * bounds of vertex streams, texture creation from bitmaps, and capturing a display's screen area
 * to a bitmap or PNG file. ComputeBoundingSphere builds on ComputeBoundingBox, and SaveImage
 * builds on GetBitmap.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using static Galrono.NativeWIN32;
using SlimDX;
using SlimDX.Direct3D9;

namespace Graphing
{
	public class Utility
	{
		/// <summary>
		/// These approximate pi/180 and 180/pi. Both DegreeToRadian overloads use the first
		/// constant, so even the double overload carries its single-precision rounding.
		/// </summary>
		public const float DEGREES_TO_RADIANS = 0.0174533f;
		public const float RADIANS_TO_DEGREES = 57.2958f;

		[DllImport("user32.dll")]
		static extern bool ClientToScreen(IntPtr hWnd, ref POINT lpPoint);

		public static int SizeOf(Type type, int numItems)
		{
			// Marshal.SizeOf gives the unmanaged size of one item, so the total is that size times
			// the count; for example, a 16-byte struct and 10 items give 160.
			int size = Marshal.SizeOf(type);
			return size * numItems;
		}

		/// <summary>
		/// Compute the Eucleadian distance from the center to any vertex, using the vertex furthest from the center.
		/// </summary>
		public static float ComputeBoundingSphere(DataStream stm, int vertexCount, SlimDX.Direct3D9.VertexFormat vertexFormat,
													out Vector3 center)
		{
			Vector3 maxBound;
			Vector3 minBound;
			ComputeBoundingBox(stm, vertexCount, vertexFormat,
												out minBound, out maxBound);

			// The center is the midpoint of the box, and the radius is the distance from it to the
			// max corner. For min (0,0,0) and max (2,4,4), the center is (1,2,2) and the radius is
			// sqrt(1+4+4) = 3.
			center = new Vector3((float)((maxBound.X - minBound.X) / 2.0f + minBound.X),
								   (float)((maxBound.Y - minBound.Y) / 2.0f + minBound.Y),
								   (float)((maxBound.Z - minBound.Z) / 2.0f + minBound.Z));
			return (float)Math.Pow(
				Math.Pow(Convert.ToDouble((float)(maxBound.X - center.X)), 2) +
				Math.Pow(Convert.ToDouble((float)(maxBound.Y - center.Y)), 2) +
				Math.Pow(Convert.ToDouble((float)(maxBound.Z - center.Z)), 2),
				.5);

		}

		/// <summary>
		/// Compute the bounding box along each axis (aligned against the graph axes).
		/// </summary>
		internal static void ComputeBoundingBox(DataStream stm, int vertexCount, SlimDX.Direct3D9.VertexFormat vertexFormat,
												out Vector3 min, out Vector3 max)
		{
			// The running values on each axis start at 0, and the minimums only decrease while the
			// maximums only increase. The resulting box therefore always contains the origin, and
			// with vertexCount 0 both corners are zero vectors.
			float x = 0f;
			float minx = 0f;
			float y = 0f;
			float miny = 0f;
			float z = 0f;
			float minz = 0f;;
			// Reads vertexCount PositionColored records starting at the stream's current position
			// and leaves the stream advanced past them.
			for (int i = 0; i < vertexCount; i++)
			{
				PositionColored pos = stm.Read<PositionColored>();
                if (x > pos.X)
                {
					if( pos.X < minx ){
						minx = pos.X;
					}
                }
				else if (x > pos.X && pos.X > minx)
				{
					x = pos.X;
				}
				else
				{
					x = pos.X;
				}

                if (y > pos.Y)
                {
					if( pos.Y < miny ){
						miny = pos.Y;
					}
                }
				else if (y > pos.Y && pos.Y > miny)
				{
					y = pos.Y;
				}
				else
				{
					y = pos.Y;
				}

                if (z > pos.Z)
                {
					if( pos.Z < minz ){
						minz = pos.Z;
					}
                }
				else if (z > pos.Z && pos.Z > minz)
				{
					z = pos.Z;
				}
				else
				{
					z = pos.Z;
				}
			}
			max = new Vector3(x, y, z);
			min = new Vector3(minx, miny, minz);
		}


		public static void EnsureCopiedToArray<T>(DataStream stm, int count, ref T[] copy) where T : struct 
		{
			// Only a null array triggers a copy, so the first call fills the cache and later calls
			// leave it as is. The stream is rewound so that count items are read from its start.
			if (copy == null)
			{
                stm.Seek(0, SeekOrigin.Begin);
				copy = stm.ReadRange<T>(count);
			}
		}
		/// <summary>
		/// Gets the length.
		/// </summary>
		/// <param name="vector">The vector.</param>
		public static float Length(Vector3 vector)
		{
			return (float)Math.Sqrt((double)(vector.X * vector.X + vector.Y * vector.Y + vector.Z * vector.Z));
		}

		/// <summary>
		/// Degrees to radian.
		/// </summary>
		/// <param name="degree">The degree.</param>
		public static float DegreeToRadian(float degree) 
		{ 
			return degree * DEGREES_TO_RADIANS;
		}

		/// <summary>
		/// Degrees to radian.
		/// </summary>
		/// <param name="degree">The degree.</param>
		public static double DegreeToRadian(double degree) 
		{ 
			return degree * DEGREES_TO_RADIANS;
		}

		public static Texture TextureFromBitmap(Device device, System.Drawing.Bitmap bitmap, Usage usage, Pool pool)
		{
			// must load texture from stream, as the file is already open,
			// and can't be locked for renaming.
			Texture texture = null;
			// The bitmap is re-encoded as PNG in memory, and the stream is rewound to 0 so that
			// Texture.FromStream reads it from the beginning.
			MemoryStream bmp = new MemoryStream();
			bitmap.Save(bmp, System.Drawing.Imaging.ImageFormat.Png);
			bmp.Position = 0;
			texture = Texture.FromStream(device, bmp, usage, pool);
			return texture;
		}
		
		internal static Matrix ZeroMatrix()
		{
			return new Matrix() { M11 = 0f, M12 = 0f, M13 = 0f, M14 = 0f,
								M21 = 0f, M22 = 0f, M23 = 0f, M24 = 0f,
								M31 = 0f, M32 = 0f, M33 = 0f, M34 = 0f,
								M41 = 0f, M42 = 0f, M43 = 0f, M44 = 0f
			};
		}


		public static bool SaveImage(IGraphDisplay display, string strFilename, bool bMetafile, bool showErrors)
		{
			bool saved = false;
			try
			{
				// A null bitmap from GetBitmap makes Save throw; like any other failure, it is
				// caught and reported as false.
				System.Drawing.Bitmap image = Utility.GetBitmap(display);
				image.Save(strFilename, System.Drawing.Imaging.ImageFormat.Png);
				
				//Safe disposing of image object
				image.Dispose();
				saved = true;
			}
			catch
			{
				saved = false;
			}
			return saved;
		}


		/// <summary>
		/// Captures the area of the display from the screen as a bitmap.
		/// </summary>
		public static System.Drawing.Bitmap GetBitmap(IGraphDisplay iDisplay)
		{
			System.Drawing.Bitmap image = null;
			// Only a GraphDisplay can be captured; any other display, or any failure while
			// copying, gives null.
			if (iDisplay is GraphDisplay)
			{
				GraphDisplay display = (GraphDisplay)iDisplay;
				try
				{
					float fHeight         = display.Height;
					float fWidth         = display.Width;
					image = new System.Drawing.Bitmap((int)fWidth, (int)fHeight);

					System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(image);

					POINT p; 
					System.Drawing.Point ptLocation = display.Location;
					p.x = ptLocation.X;
					p.y = display.Location.Y;
					// The display's location is converted to screen coordinates through its form's
					// window handle. CopyFromScreen then copies a region of the display's size
					// from that point into the bitmap's top-left corner.
					ClientToScreen(display.FindForm().Handle, ref p);

					g.CopyFromScreen(p.x, p.y, 0, 0, new System.Drawing.Size((int)(display.Width), (int)(display.Height)));
					g.Dispose();
				}
				catch {
					image = null;
				}
			}
			return image;
		}
	}
}
