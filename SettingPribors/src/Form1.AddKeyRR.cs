/*
 * Adds a radio device. With deviceIndex set to 10, it queues three writes in order: switch to
 * radio write mode, the add request, and its state check. It then shows the press-all-buttons
 * prompt. After the prompt closes, it queues the switch back out of write mode and refreshes the
 * device grid and controls.
 */
namespace SettingPribors
{
    using System;
    using System.Windows.Forms;

    public partial class Form1 : Form
    {
        private void btAddKeyRR_Click(object sender, EventArgs e)
        {
            this.HideEditingControls();
            this.actionKey = "addKey";
            this.vLabelInfoKey.Text = "";
            this.msBoxAddKey = new AddKey(this);
            this.msBoxAddKey._brelok = true;
            this.msBoxAddKey._text = "Подождите...";
            this.deviceIndex = 10;
            // Clearing first drops any pending commands, so the three entries below run in exactly
            // this order.
            this.queue.Clear();
            this.fillQueueWriteEntity("modeWriteRR");
            this.fillQueueWriteEntity("AddDevice");
            this.fillQueueWriteEntity("stateAddDevice");
            this.msBoxAddKey._text = "Нажмите одновременно все кнопки!!!";
            this.msBoxAddKey.ShowDialog(this);
            this.action = "";
            this.actionKey = "";
            // The queue is cleared again so that the mode-off write is the only entry left after
            // the dialog.
            this.queue.Clear();
            this.fillQueueWriteEntity("modeNoWriteRR");
            this.fillGridDeviceZone();
            this.EnabledP();
        }
    }
}
