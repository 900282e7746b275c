/*
 * Builds a printable caption/value table from a grid, using each visible row's caption and its
 * first-column cell, for the communicator page of the printed card.
 */
namespace SettingPribors
{
    using System.Data;
    using VIBlend.WinForms.DataGridView;

    public partial class Form1
    {
        private DataView printKomm(vDataGridView dgv)
        {
            DataTable table = new DataTable();
            DataColumn captionColumn = new DataColumn();
            DataColumn valueColumn = new DataColumn();
            table.Columns.Add(captionColumn);
            table.Columns.Add(valueColumn);
            // The view wraps the table before any rows exist; rows added later still appear in it.
            DataView view = new DataView(table);
            for (int i = 0; i < dgv.RowsHierarchy.Items.Count; i++)
            {
                // Rows with zero height count as hidden and are left out of the printout.
                if (dgv.RowsHierarchy.Items[i].Height != 0)
                {
                    DataRow row = table.NewRow();
                    // A failed read, such as a null cell whose ToString throws, leaves that row's
                    // value blank, but the row is still added.
                    try
                    {
                        row[0] = dgv.RowsHierarchy.Items[i].Caption;
                        row[1] = dgv.CellsArea.GetCellValue(dgv.RowsHierarchy.Items[i], dgv.ColumnsHierarchy.Items[0]).ToString();
                    }
                    catch
                    {
                    }
                    table.Rows.Add(row);
                }
            }
            return view;
        }
    }
}
