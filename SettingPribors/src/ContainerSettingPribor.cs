/*
 * Enumerations that code the kind of data a setting holds, how an array of values is given, which
 * control shows a setting, and a left, center or right position; each is marked serializable.
 */
using System;
using System.Xml.Serialization;
using System.Windows.Forms;


namespace SettingPribors
{
    /// <summary>
    /// Each member carries an explicit integer value, so casting an int to enTypeData and back maps
    /// to fixed numbers.
    /// </summary>
    [Serializable]
    public enum enTypeData : int
    {
        None = 0,
        String = 1,
        Byte = 2,
        Int16 = 3,
        Int32 = 4,
        Bool = 5,
        Ole = 6,
        IpAddress = 7,
        Referens = 8,
        StringHex = 9
    }


    [Serializable]
    public enum enTypeArrValue
    {
        query = 0,
        rangeNumber = 1,
        enumerable = 2
    }

    [Serializable]
    public enum enType
    {
        None = 0,
        TextBox = 1,
        ComboBox = 2,
        CheckBox = 3,
        PictureBox = 4
    }
    [Serializable]
    public enum tp
    {
        left = 0,
        center,
        right
    }
}
