/*
 * Declares a Direct3D 9 drawing target: its swap chain, client size, depth-stencil and
 * render-target surfaces, and two calls marking the start and end of rendering.
 */
using SlimDX;
using SlimDX.Direct3D9;

namespace Graphing
{
    public interface IRenderSurface
    {
        SwapChain SwapChain
        {
            get;
        }
        int ClientWidth
        {
            get;
        }
        int ClientHeight
        {
            get;
        }
        Surface DepthStencil
        {
            get;
        }
        Surface RenderTarget
        {
            get;
        }

        void RenderingBegining();
        void RenderingCompleted();
    }
}
