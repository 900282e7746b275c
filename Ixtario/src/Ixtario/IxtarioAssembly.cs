/*
 * Enumerates drawing actions, layer ordering, alignment, sizing, increments, navigation, element
 * states, graphic element kinds and display options.
 */
namespace Ixtario
{
    /// <summary>
    /// Members up to newActIcon run implicitly from 0 to 13; Mark, Select and addCoverageArea jump
    /// to 50, 51 and 63, leaving gaps between.
    /// </summary>
    public enum enumActionEl
    {
        None,
        newLine,
        newRectangle,
        newEllipse,
        newArc,
        newPie,
        newMultyLine,
        newRegion,
        newString,
        newStringBD,
        newPicture,
        newPictureBD,
        newIcon,
        newActIcon,
        Mark = 50,
        Select = 51,
        addCoverageArea = 63
    }

    public enum enumActionLevel
    {
        Up,
        Down,
        UpAll,
        DownAll
    }

    public enum enumAllignElements
    {
        OnLeft,
        OnCenter,
        OnRight,
        OnTop,
        OnMidle,
        OnBottom,
        OnHorizont,
        OnVertical
    }

    /// <summary>
    /// Eight positions on a rectangle's edge; no member stands for the centre itself.
    /// </summary>
    public enum enumAngle
    {
        LeftTop,
        CenterTop,
        RightTop,
        LeftCenter,
        RightCenter,
        LeftBottom,
        CenterBottom,
        RightBottom
    }

    public enum enumArrow
    {
        None,
        Start,
        End,
        Both
    }

    public enum enumEqualSize
    {
        EqualWidth,
        EqualHeight,
        EqualSize
    }

    /// <summary>
    /// Four members, numbered 0 to 3 by default.
    /// </summary>
    public enum enumIncriment
    {
        Whole,
        OneDecimal,
        OneHundredth,
        OneThousand
    }

    public enum enumNavigate
    {
        Forward,
        Back
    }

    public enum enumStatusOfElement
    {
        None,
        Passive,
        Active,
        Alarm
    }

    /// <summary>
    /// Numbering starts at 0 with Groupe, so Line is 2 here while newLine is 1 in enumActionEl; the
    /// two enums cannot be cast into each other by value.
    /// </summary>
    public enum enumTypeGrahpElement
    {
        Groupe,
        Fone,
        Line,
        Rectangle,
        Ellipse,
        Arc,
        Pie,
        MultyLine,
        Region,
        TextHand,
        TextBD,
        PictureHand,
        PictureBD,
        Icon,
        IconAct
    }

    public enum enumViewIpDns
    {
        IP,
        DNS,
        IPandDNS
    }

    public enum enumViewPict
    {
        Rectangle,
        Ellips
    }
}
