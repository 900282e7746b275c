/*
 * Declares native entry points for COM object binding, raw memory copying and property page
 * display, all marshalled through platform invoke. CreateBindCtx supplies the bind context that
 * MkParseDisplayName needs, which turns a display string into a moniker; pchEaten reports how many
 * characters of the string were consumed.
 */
namespace AForge.Video.DirectShow.Internals
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    internal static class Win32
    {
        [DllImport("ole32.dll", EntryPoint="CreateBindCtx")]
        public static extern int CreateBindCtx(int reserved, out IBindCtx ppbc);
        /// <summary>
        /// CharSet.Unicode makes the runtime marshal szUserName as a wide-character string.
        /// </summary>
        [DllImport("ole32.dll", CharSet=CharSet.Unicode, EntryPoint="MkParseDisplayName")]
        public static extern int MkParseDisplayName(IBindCtx pbc, string szUserName, ref int pchEaten, out IMoniker ppmk);
        /// <summary>
        /// Cdecl is required because the caller, not memcpy, pops the arguments; count is in bytes.
        /// </summary>
        [DllImport("ntdll.dll", EntryPoint="memcpy", CallingConvention=CallingConvention.Cdecl)]
        public static extern IntPtr memcpy(IntPtr dst, IntPtr src, int count);
        [DllImport("oleaut32.dll", EntryPoint="OleCreatePropertyFrame")]
        public static extern int OleCreatePropertyFrame(IntPtr hwndOwner, int x, int y, [MarshalAs(UnmanagedType.LPWStr)] string caption, int cObjects, [MarshalAs(UnmanagedType.Interface)] ref object ppUnk, int cPages, IntPtr lpPageClsID, int lcid, int dwReserved, IntPtr lpvReserved);
    }
}
