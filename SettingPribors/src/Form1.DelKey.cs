/*
 * Clears the key info label and hands the deletion to deleteKeyInDB.
 */
namespace SettingPribors
{
    using System;
    using System.Windows.Forms;

    public partial class Form1 : Form
    {
        private void btDelKey_Click(object sender, EventArgs e)
        {
            this.HideEditingControls();
            this.vLabelInfoKey.Text = "";
            this.deleteKeyInDB();
        }
    }
}
