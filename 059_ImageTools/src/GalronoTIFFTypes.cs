namespace Galrono.Images
{
    /// <summary>
    /// The image file formats of the CxImage library, by its format codes; 0 is unknown.
    /// </summary>
    public enum GalronoTIFFTypes
    {
        Unknown = 0,
        BMP = 1,
        GIF = 2,
        JPG = 3,
        PNG = 4,
        ICO = 5,
        TIFF = 6,
        TGA = 7,
        PCX = 8,
        WBMP = 9,
        WMF = 10,
        JP2 = 11,
        JPC = 12,
        PGX = 13,
        PNM = 14,
        RAS = 15
    }
}
