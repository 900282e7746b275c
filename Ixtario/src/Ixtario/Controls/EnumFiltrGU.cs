/*
 * Declares selection, edit-mode and filter enumerations, plus a bit-flag set for alarm conditions.
 */
namespace Ixtario.Controls
{
    using System;

    public enum enumBitsOne
    {
        None,
        Null,
        NoAll,
        All
    }

    public enum enumEditModeGU
    {
        None,
        SetKoordinate,
        EditKoordinate,
        DelKoordinate,
        BeginDrag
    }

    public enum enumFiltrGU
    {
        All,
        InStartProcessing,
        InProcessing,
        InAlarm,
        InBadOrder,
        WhenConnectionIsBroken,
        Static,
        Moove
    }

    /// <summary>
    /// None takes bit value 1 rather than 0, so a combined value of 0 matches no named member and
    /// None|InAlarm equals 5.
    /// </summary>
    [Flags]
    public enum enumMoveOnAlarm
    {
        None = 1,
        InProcessing = 2,
        InAlarm = 4,
        InBadOrder = 8,
        WhenConnectionIsBroken = 16
    }
}
