/*
 * Deletes a user through deleteUserInDB, then refreshes the users grid so the change shows.
 */
namespace SettingPribors
{
    using System;
    using System.Windows.Forms;

    public partial class Form1 : Form
    {
        private void btDelUsers_Click(object sender, EventArgs e)
        {
            this.HideEditingControls();
            this.deleteUserInDB();
            this.DGVUsers.Refresh();
        }
    }
}
