/*
 * Groups the colours used to draw a unit: nine background colours for its states, then connection
 * and device colours, each in none, normal and alarm variants.
 */
namespace Ixtario.Controls
{
    using System.Drawing;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Sequential layout keeps the fields in declared order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ColorsUnit
    {
        public Color ColBkGrdDel;
        public Color ColBkGrdNone;
        public Color ColBkGrdAlarm;
        public Color ColBkGrdAttention;
        public Color ColBkGrdActivN;
        public Color ColBkGrdActiv;
        public Color ColBkGrdPassivN;
        public Color ColBkGrdPassiv;
        public Color ColBkGrdHalfActiv;
        public Color ColConnectNone;
        public Color ColConnectNormal;
        public Color ColConnectAlarm;
        public Color ColDeviceNone;
        public Color ColDeviceNormal;
        public Color ColDeviceAlarm;
    }
}
