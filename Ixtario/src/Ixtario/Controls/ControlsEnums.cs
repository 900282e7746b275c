/*
 * Defines table layouts, two numbered sets of map sources, and a struct pairing a monitoring
 * identifier with a filter choice.
 */
namespace Ixtario.Controls
{
    using System.Runtime.InteropServices;

    public enum EventTableConfiguration
    {
        TableTop,
        TableLeft,
        Vertical,
        Horizontal
    }

    /// <summary>
    /// Values are sparse and, for same-named members, differ from TypeMap: the second member of
    /// each is 4 here and 2 there, so converting between the two enums by integer cast does not
    /// preserve the member.
    /// </summary>
    public enum TypeLayer
    {
        YandexPeoplsMap = 2,
        MailSat = 4,
        YandexMap = 6,
        YandexSat = 8,
        YandexHibrid = 9,
        Navitel = 10,
        GoogleMap = 12,
        GoogleSat = 14,
        GoogleHibrid = 15,
        OpenStreetMap = 16,
        OpenStreetMapnik = 18,
        DGis = 22,
        Traffic = 100
    }

    public enum TypeMap
    {
        YandexPeoplsMap = 1,
        MailSat = 2,
        YandexMap = 3,
        YandexSat = 4,
        Navitel = 5,
        GoogleMap = 6,
        GoogleSat = 7,
        OpenStreetMap = 8,
        OpenStreetMapnik = 9,
        DGis = 11
    }

    /// <summary>
    /// Sequential layout keeps the integer ahead of the filter value in memory.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ValueFiltr
    {
        public int idCentralMonitoring;
        public enumFiltrGU filtr;
    }
}
