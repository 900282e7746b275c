/*
 * Delegate types for updates to status labels, device and line state, connection state, progress
 * and key data, plus a menu handler that exports the device settings. The export hides the editing
 * controls, asks for a target file, then serializes the container returned by
 * pribor.GetContainer() to XML.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace SettingPribors
{
    public partial class Form1 : Form
    {
        private delegate void ChangeAnalisTypeDelegate(string act);
        private delegate void isKomm1D(ToolStripStatusLabel ctrl, int posByte, string textKomm);
        private delegate void isKomm2D(ToolStripStatusLabel ctrl, int posByte, string textKomm);
        private delegate void isRRD(ToolStripStatusLabel ctrl, int posByte, string textKomm);
        private delegate void ChangeStateLabel(ToolStripStatusLabel ctrl, string text, Color color);
        private delegate void ChangeStateLabelTest(Control ctrl, string text, byte[] b);
        private delegate void percentD();
        private delegate void ChangeStateDevice(string text, string type, int address, Color color);
        private delegate void ChangeStateLineRRD(int bt);
        private delegate void isConnectD(bool isConn);
        private delegate void AddDeviceRREventD(int nummZone, int type, int address);
        private delegate void AddIdentifKeyDelegate(string action, byte[] keyData, int type);

        /// <summary>
        /// Экспорт настроек прибора в XML файл
        /// </summary>
        private void ExportToFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            HideEditingControls();
            // If the dialog is cancelled, nothing is written.
            if (saveFileDialog1.ShowDialog(this) == DialogResult.OK)
            {
                // The serializer is built for Container; an object returned by GetContainer of a
                // type it does not know makes Serialize throw.
                XmlSerializer serializer = new XmlSerializer(typeof(Container));
                // The StreamWriter replaces any existing file, and the using block closes it even
                // when Serialize throws.
                using (System.IO.StreamWriter writer = new System.IO.StreamWriter(saveFileDialog1.FileName))
                {
                    serializer.Serialize(writer, pribor.GetContainer());
                }
            }
        }
    }


    /// <summary>
    /// Members take the implicit values 0, 1 and 2.
    /// </summary>
    [Serializable]
    public enum typeRef
    {
        LineIn = 0,
        LineOUT,
        LineCANALS
    }

}
