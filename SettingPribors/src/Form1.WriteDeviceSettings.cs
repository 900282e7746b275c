/*
 * Queues the "SettingDevice" write without clearing the queue, so any pending commands stay ahead
 * of it.
 */
namespace SettingPribors
{
    using System;
    using System.Windows.Forms;

    public partial class Form1 : Form
    {
        private void vButton1_Click(object sender, EventArgs e)
        {
            this.HideEditingControls();
            this.fillQueueWriteEntity("SettingDevice");
        }
    }
}
