/*
 * Internal contract for toolbars that expose a readable, writable Active flag.
 */
namespace Graphing.Panels
{
    internal interface IPopupToolbar
    {
        bool Active { get; set; }
    }
}
