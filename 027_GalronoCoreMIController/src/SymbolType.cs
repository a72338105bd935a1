namespace Galrono.Core.MIController
{
    /// <summary>
    /// Symbol styles: Simple is the MapInfo 3.0 font symbol Symbol(shape,color,size), Font a
    /// TrueType font symbol, Custom a bitmap symbol from a file.
    /// </summary>
    public enum SymbolType
    {
        Simple = 1, FontSymbol = 1,
        Font = 2, TrueType = 2,
        Custom = 3, Bitmap = 3
    }
}
