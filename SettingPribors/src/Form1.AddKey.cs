/*
 * Starts adding a key. It clears the key info label, keeps actionKey at "addKey" only while the
 * modal touch-key prompt is open, and afterwards clears both action and actionKey.
 */
namespace SettingPribors
{
    using System;
    using System.Windows.Forms;

    public partial class Form1 : Form
    {
        private void btAddKey_Click(object sender, EventArgs e)
        {
            this.HideEditingControls();
            this.vLabelInfoKey.Text = "";
            this.actionKey = "addKey";
            this.msBoxAddKey = new AddKey(this);
            this.msBoxAddKey._brelok = false;
            this.msBoxAddKey._text = "Прикоснитесь ключом к скважине ТМ!!!";
            this.msBoxAddKey.ShowDialog(this);
            this.action = "";
            this.actionKey = "";
        }
    }
}
