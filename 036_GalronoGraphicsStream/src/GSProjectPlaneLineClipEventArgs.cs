/*
 * Immutable event payload that pairs an original 3D point with a 2D clip point and an integer
 * index. The constructor sets all six values once, and they are exposed as readonly fields.
 */
using System;
namespace Galrono.GraphicsStream
{
  public class GSProjectPlaneLineClipEventArgs : EventArgs
  {
    public readonly double OrigPointX;
    public readonly double OrigPointY;
    public readonly double OrigPointZ;
    public readonly double ClipPointX;
    public readonly double ClipPointY;
    public readonly int Index;

    public GSProjectPlaneLineClipEventArgs(double origPointX, double origPointY, double origPointZ, double clipPointX, double clipPointY, int index)
    {
      OrigPointX = origPointX;
      OrigPointY = origPointY;
      OrigPointZ = origPointZ;
      ClipPointX = clipPointX;
      ClipPointY = clipPointY;
      Index = index;
    }
  }
}
