/*
 * Claims the first free user slot reported by findLeerUsers, giving it phone "8" and line id
 * 0xfff, and redraws just that row; a result of -1 means no free slot and changes nothing.
 */
namespace SettingPribors
{
    using System;
    using System.Windows.Forms;

    public partial class Form1 : Form
    {
        private void btAddUsers_Click(object sender, EventArgs e)
        {
            this.HideEditingControls();
            int index = this.findLeerUsers();
            if (index != -1)
            {
                this.pribor._arrUsers[index]._NumberPhone = "8";
                this.pribor._arrUsers[index]._IdLine = 0xfff;
                this.fillGridOneUser(index, index);
                this.DGVUsers.Refresh();
            }
        }
    }
}
