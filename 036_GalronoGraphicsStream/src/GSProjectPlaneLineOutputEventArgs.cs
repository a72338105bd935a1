/*
 * Immutable event payload that describes one line segment twice: by its two original 3D endpoints
 * and by its two resulting 2D output endpoints. The constructor takes all ten values in that
 * order, with endpoint 1 before endpoint 2 in each group. It stores them in readonly fields that
 * cannot change after construction.
 */
using System;
namespace Galrono.GraphicsStream
{
  public class GSProjectPlaneLineOutputEventArgs : EventArgs
  {
    public readonly double OrigPointX1;
    public readonly double OrigPointY1;
    public readonly double OrigPointZ1;
    public readonly double OrigPointX2;
    public readonly double OrigPointY2;
    public readonly double OrigPointZ2;
    public readonly double OutputPointX1;
    public readonly double OutputPointY1;
    public readonly double OutputPointX2;
    public readonly double OutputPointY2;

    public GSProjectPlaneLineOutputEventArgs(double origPointX1, double origPointY1, double origPointZ1, double origPointX2,
    double origPointY2, double origPointZ2, double outputPointX1, double outputPointY1, double outputPointX2, double outputPointY2)
    {
      OrigPointX1 = origPointX1;
      OrigPointY1 = origPointY1;
      OrigPointZ1 = origPointZ1;
      OrigPointX2 = origPointX2;
      OrigPointY2 = origPointY2;
      OrigPointZ2 = origPointZ2;
      OutputPointX1 = outputPointX1;
      OutputPointY1 = outputPointY1;
      OutputPointX2 = outputPointX2;
      OutputPointY2 = outputPointY2;
    }
  }
}
