namespace SettingPribors
{
    using System;
    using System.Windows.Forms;

    public partial class Form1 : Form
    {
        /// <summary>
        /// Does nothing when clicked.
        /// </summary>
        private void vBtDelDeviceZone1_Click(object sender, EventArgs e)
        {
        }
    }
}
