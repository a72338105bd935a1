using System;
using System.Security;
using System.Runtime.InteropServices;

namespace Graphing
{
    /// <summary>
    /// We cannot access more fundamental methods so we use QI and these defs to reach what we want.
    /// Therefore, WE EXPECT REGISTERED COM ASSEMBLIES THAT IMPLEMENT THIS CODE ELSEWHERE!
    /// </summary>
    [ComImport]
    [Guid("81BDCBCA-64D4-426d-AE8D-AD0147F4275C")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ID3D9
    {
        /// <summary>
        /// PreserveSig returns the HRESULT as an int instead of raising an exception, so callers
        /// must check it.
        /// </summary>
        [PreserveSig]
        int RegisterSoftwareDevice([In] IntPtr fnction);
    };
};
