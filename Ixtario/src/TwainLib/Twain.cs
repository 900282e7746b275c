/*
 * Declares TWAIN capability codes, data group flags, container kinds, an event struct and the
 * result of processing a message.
 */
namespace TwainLib
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Image capabilities sit in the 0x100 range, while XferCount is 1.
    /// </summary>
    internal enum TwCap : short
    {
        IPixelType = 0x101,
        ICompression = 0x100,
        IUnits = 0x102,
        IXferMech = 0x103,
        XferCount = 1
    }

    [Flags]
    internal enum TwDG : short
    {
        Audio = 4,
        Control = 1,
        Image = 2
    }

    /// <summary>
    /// Pack=2 places Message straight after the pointer, giving 6 bytes on 32-bit and 10 bytes on
    /// 64-bit processes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=2)]
    internal struct TwEvent
    {
        public IntPtr EventPtr;
        public short Message;
    }

    internal enum TwOn : short
    {
        Array = 3,
        DontCare = -1,
        Enum = 4,
        One = 5,
        Range = 6
    }

    /// <summary>
    /// Not is -1 and Null is 0; other commands are positive.
    /// </summary>
    public enum TwainCommand
    {
        CloseOk = 3,
        CloseRequest = 2,
        DeviceEvent = 4,
        Not = -1,
        Null = 0,
        TransferReady = 1
    }
}
