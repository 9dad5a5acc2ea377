/*
 * Declares the entry points of the native CeasrHL library and controls where that library is
 * loaded from. The static constructor runs before the first call to any of these methods. It
 * installs ResolveNativeLibrary, which loads the library from CyberonRuntime.RuntimeDirectory. The
 * nint returned by CeasrHL_Init is the handle passed to every other call.
 */
using System.Reflection;
using System.Runtime.InteropServices;

namespace Dormetro.LocalASR.Core.Cyberon;

internal static class CeasrHLInterop
{
    private const string DllName = "CeasrHL.dll";

    static CeasrHLInterop()
    {
        // The resolver covers every DllImport in this assembly, and the runtime accepts only one
        // resolver per assembly.
        NativeLibrary.SetDllImportResolver(typeof(CeasrHLInterop).Assembly, ResolveNativeLibrary);
    }

    private static IntPtr ResolveNativeLibrary(string libraryName, Assembly assembly, DllImportSearchPath? searchPath)
    {
        // Returning IntPtr.Zero, whether for another library name or a failed load, makes the
        // runtime fall back to its default probing.
        if (libraryName is not DllName
            || !NativeLibrary.TryLoad(Path.Combine(CyberonRuntime.RuntimeDirectory, DllName), out var handle))
        {
            return IntPtr.Zero;
        }

        return handle;
    }

    /// <summary>
    /// The three paths are marshalled as ANSI strings, and the error code comes back through pnErr.
    /// </summary>
    [DllImport(DllName, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, ExactSpelling = true)]
    public static extern nint CeasrHL_Init([MarshalAs(UnmanagedType.LPStr)] string pszModelDir, [MarshalAs(UnmanagedType.LPStr)] string pszLicenseFile, [MarshalAs(UnmanagedType.LPStr)] string pszLogfile, out int pnErr);

    [DllImport(DllName, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
    public static extern int CeasrHL_Release(nint hCeasrHL);

    [DllImport(DllName, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
    public static extern int CeasrHL_RecogStart(nint hCeasrHL);

    [DllImport(DllName, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
    public static extern int CeasrHL_RecogStop(nint hCeasrHL);

    [DllImport(DllName, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
    public static extern int CeasrHL_Add_Sample(nint hCeasrHL, [In] byte[] pbSample, int nNumSamples);

    [DllImport(DllName, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
    public static extern int CeasrHL_Is_Start(nint hCeasrHL, out int pnErr);

    [DllImport(DllName, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
    public static extern int CeasrHL_Is_Finish(nint hCeasrHL, out int pnErr);

    /// <summary>
    /// The caller allocates the result buffer and passes its size in nResultLen.
    /// </summary>
    [DllImport(DllName, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
    public static extern int CeasrHL_Get_Partial_Result(nint hCeasrHL, [Out] byte[] pszResultBuf, int nResultLen);

    [DllImport(DllName, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
    public static extern int CeasrHL_Get_Final_Result(nint hCeasrHL, [Out] byte[] pszResultBuf, int nResultLen, out int pnStartTime, out int pnEndTime);

    /// <summary>
    /// pnNumBest is passed by ref, so the native side both reads it and can overwrite it.
    /// </summary>
    [DllImport(DllName, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
    public static extern int CeasrHL_Get_Final_Result_N(nint hCeasrHL, ref int pnNumBest, [Out] byte[] pszResultBuf, int nResultLen, out int pnStartTime, out int pnEndTime);

    [DllImport(DllName, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
    public static extern int CeasrHL_Set_EPD_Length(nint hCeasrHL, int nEPD);

    [DllImport(DllName, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
    public static extern int CeasrHL_Get_EPD_Length(nint hCeasrHL);
}
