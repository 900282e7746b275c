/*
 * Looks up a key. It shows the same touch-key prompt as adding, but with actionKey set to
 * "findKey" while the modal dialog is open; both action fields are cleared once it closes.
 */
namespace SettingPribors
{
    using System;
    using System.Windows.Forms;

    public partial class Form1 : Form
    {
        private void btFindKey_Click(object sender, EventArgs e)
        {
            this.HideEditingControls();
            this.vLabelInfoKey.Text = "";
            this.actionKey = "findKey";
            this.msBoxAddKey = new AddKey(this);
            this.msBoxAddKey._brelok = false;
            this.msBoxAddKey._text = "Прикоснитесь ключом к скважине!!!";
            this.msBoxAddKey.ShowDialog(this);
            this.action = "";
            this.actionKey = "";
        }
    }
}
