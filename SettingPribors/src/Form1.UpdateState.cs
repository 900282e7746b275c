/*
 * Queues reads of the device's current state. General and line state are always read; communicator
 * state only when isGSMKomm1 is non-empty; and radio line state only when isRRKomm is set. It also
 * resets the progress counters and shows the state grids.
 */
namespace SettingPribors
{
    using System;
    using System.Windows.Forms;

    public partial class Form1 : Form
    {
        private void btUpdateStateGen_Click(object sender, EventArgs e)
        {
            this.HideEditingControls();
            this.labelInfo.Text = "Чтение состояния...";
            this.actionRead = "configParamm";
            // Clearing first drops pending commands, so the progress total below counts only these
            // reads.
            this.queue.Clear();
            this.fillQueueReadEntity("stateGenParamm");
            this.fillQueueReadEntity("stateLineParamm");
            if (this.isGSMKomm1 != "")
            {
                this.fillQueueReadEntity("stateKommGSMParamm");
            }
            if (this.isRRKomm)
            {
                this.fillQueueReadEntity("stateLineRR");
            }
            // The total is taken after all reads are queued; with both options set it is 4, and
            // the label's percentage is measured against it.
            this.countCMDforPercent = this.queue.Count;
            this.percentLoadForLabel = 0;
            this.DGVStateGenParamm.Visible = true;
            this.DGVStateLine.Visible = true;
        }
    }
}
