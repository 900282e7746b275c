namespace SettingPribors
{
    using System;
    using System.Windows.Forms;
    using VIBlend.WinForms.DataGridView;

    public partial class Form1 : Form
    {
        /// <summary>
        /// Deletes the devices checked in the device grid. Their addresses go to arrDelDevice
        /// (0xFF marks an unused entry) and the first of the three delete rounds is queued.
        /// </summary>
        private void vBtDelDeviceZone1_Click(object sender, EventArgs e)
        {
            this.HideEditingControls();
            int count = 0;
            for (int i = 0; i < this.arrDelDevice.Length; i++)
            {
                this.arrDelDevice[i] = 0xFF;
            }
            for (int i = 0; i < this.DGVDeviceZone.RowsHierarchy.Items.Count; i++)
            {
                CheckBoxEditor cb = (CheckBoxEditor)this.DGVDeviceZone.CellsArea.GetCellEditor(this.DGVDeviceZone.RowsHierarchy.Items[i], this.DGVDeviceZone.ColumnsHierarchy.Items[0]);
                if (Convert.ToBoolean(cb.EditorValue))
                {
                    this.arrDelDevice[count] = Convert.ToByte(this.DGVDeviceZone.CellsArea.GetCellValue(this.DGVDeviceZone.RowsHierarchy.Items[i], this.DGVDeviceZone.ColumnsHierarchy.Items[4]));
                    count++;
                }
            }
            if (count != 0)
            {
                this.indexPocketDelDevice = 0;
                this.queue.Clear();
                this.fillQueueWriteEntity("DelDevice");
            }
        }
    }
}
