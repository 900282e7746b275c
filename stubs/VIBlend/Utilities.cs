// Stands in for the VIBlend WinForms controls (VIBlend.Utilities: themes, licence, fill styles).
// Written only from how this project's code uses them.
using System.Drawing;

namespace VIBlend.Utilities
{
    /// <summary>
    /// Тема оформления (только запоминается)
    /// </summary>
    public enum VIBLEND_THEME
    {
        OFFICEBLACK,
        BLUEBLEND,
        OFFICE2007SILVER
    }

    /// <summary>
    /// Лицензия: строка только запоминается
    /// </summary>
    public static class Licensing
    {
        public static string LicenseContent { get; set; }
    }

    /// <summary>
    /// Заливка ячейки
    /// </summary>
    public abstract class FillStyle
    {
        internal Color _color;
    }

    /// <summary>
    /// Заливка одним цветом
    /// </summary>
    public class FillStyleSolid : FillStyle
    {
        public FillStyleSolid(Color color)
        {
            _color = color;
        }
    }
}
