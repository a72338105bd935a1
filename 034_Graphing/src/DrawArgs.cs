/*
 * Bundles the Direct3D device with the local time the draw arguments were created.
 */
using System;
using SlimDX.Direct3D9;

namespace Graphing
{
    public class DrawArgs
    {
      public SlimDX.Direct3D9.Device _device;
      public DateTime _frameDrawTime;
  
      public DrawArgs(Device device)
      {
        _device = device;
        _frameDrawTime = DateTime.Now;
      }    
    }
}
