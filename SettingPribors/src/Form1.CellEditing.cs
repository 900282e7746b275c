/*
 * Drives in-place cell editing and related checks for the form's vDataGridView tables. A cell
 * event goes to clickCells, which stores the row, column and grid name in form fields, hides cb
 * and tb, moves the cell rectangle into the parent's coordinates and calls SetEditControl.
 * SetEditControl asks pribor.controlField about that cell, fills cb or tb, places it with
 * ShowEditControl and returns the text that is written back into the cell. saveTextCells later
 * stores tb.Text into the matching pribor member using the same rowGrid, columnGrid and nameGrid,
 * so it must run while those fields still describe the edited cell. Other helpers switch parts of
 * the UI by device flags, move FailtGSM bits between UsersParamm rows and dataSettings, and search
 * pribor's key, user, partition and RR lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Resources;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using VIBlend.Utilities;
using VIBlend.WinForms.Controls;
using VIBlend.WinForms.DataGridView;

namespace SettingPribors
{
    public partial class Form1 : Form
    {
        #region  Work connect to Grid
        /// <summary> 
        /// Анализ типа прибора и соответствующее изменеие в интерфейсе
        /// </summary>
        private void analizTypePribor()
        {
            // Any exception in the updates below is swallowed, so changes already applied before
            // it stay in place and the method returns normally.
            try
            {
                // With isRRKomm set, the RR tab, menu item and RR state grid are enabled and
                // shown. Column 4 of DGVSHParamm takes the grid width minus 585 and column 2 of
                // DGVStateLine collapses to zero. The else branch reverses both widths: 0 and 70.
                if (isRRKomm)
                {
                    vTabPage1.Enabled = true;
                    радиоустройстваToolStripMenuItem.Enabled = true;
                    // btAddKeyRR is only switched on when btAddKey is already enabled, so the RR
                    // add button never becomes available on its own here. It is always disabled
                    // when isRRKomm is false.
                    if (btAddKey.Enabled)
                    {
                        btAddKeyRR.Enabled = true;
                    }
                    DGVStateDeviceRR.Visible = true;
                    DGVSHParamm.ColumnsHierarchy.Items[4].Width = DGVSHParamm.Width - 585;
                    DGVStateLine.ColumnsHierarchy.Items[2].Width = 0;
                }
                else
                {
                    vTabPage1.Enabled = false;
                    радиоустройстваToolStripMenuItem.Enabled = false;
                    btAddKeyRR.Enabled = false;
                    DGVStateDeviceRR.Visible = false;
                    DGVSHParamm.ColumnsHierarchy.Items[4].Width = 0;
                    DGVStateLine.ColumnsHierarchy.Items[2].Width = 70;
                }
                // Refresh redraws DGVSHParamm so the new column widths take effect at once.
                DGVSHParamm.Refresh();
                // The GSM state grid is visible only when isKomm is set. It is refreshed in both
                // cases.
                if (isKomm)
                {
                    dgvStateKommGSM.Visible = true;
                }
                else
                {
                    dgvStateKommGSM.Visible = false;
                }
                dgvStateKommGSM.Refresh();
            }
            catch
            {
            }
        }

        /// <summary> 
        /// Конвертирует биты с FailtGSM в инфо за номер в байт для записи в массив
        /// </summary>
        private void convertFailtGSMtoByte()
        {
            // Builds a mask in which bit k holds the FailtGSM value of the k-th UsersParamm row
            // for this device. With 0/1 values, rows 1, 0, 1 give 1 + (0 << 1) + (1 << 2) = 5.
            Int32 FailtGSM = 0;
            DataView dv = Func.getSelectDb(conn, "select FailtGSM, [Position] from UsersParamm where IdPribor = "+ idPriborDB);
            // Sorting by Position first makes bit k follow the row order by Position. The loop
            // reads dv[k] rather than o, which is the same row in this sorted order.
            dv.Sort = "[Position] asc";
            int k = 0;
            foreach (DataRowView o in dv)
                       {
                FailtGSM += Convert.ToInt32(dv[k]["FailtGSM"]) << k;
                k++;
            }
            // BitConverter uses the machine's byte order, little-endian on usual x86/x64. Only the
            // two low bytes are copied to dataSettings at offset 114, so only bits 0 to 15 of the
            // mask are kept.
            byte[] failtGSMBytes = BitConverter.GetBytes(FailtGSM);
            Array.Copy(failtGSMBytes, 0, dataSettings, 114, 2);
        }

        /// <summary> 
        /// Конвертирует данные с массива в биты FailtGSM для базы данных
        /// </summary>
        private void convertFailtGSMtoDB()
        {
            // Reverse of convertFailtGSMtoByte. It reads the two bytes at offset 114 as a signed
            // 16-bit value and writes each bit back to the row with the matching Position.
            byte[] twoBytes = new byte[2];
            Array.Copy(dataSettings, 114, twoBytes, 0, 2);
            Int16 FailtGSM = BitConverter.ToInt16(twoBytes, 0);
            // Only bits 0 to 13 are written, so only Positions 0 to 13 are updated. A value of 5
            // sets Positions 0 and 2 to 1 and the other twelve to 0, with one UPDATE statement per
            // position.
            for (int i = 0; i < 14; i++)
            {
                int bitFailtGSM = (FailtGSM >> i) & 1;
                Func.getUpdateDb(conn, "update UsersParamm set FailtGSM = "+ bitFailtGSM + " where idPribor = "+ idPriborDB + " and [Position] = "+ i);
            }
        }

        /// <summary> 
        /// Выделяем ячейку знающую о соответствующем разделе
        /// </summary>
        private void SelectKeyPartition(int index)
        {
            // Paints every DGVKey row green when its column-3 editor has a selected item whose
            // Value equals index, and white otherwise. isFirst keeps only the first green row for
            // scrolling.
            bool isFirst = true;
            int rowGridSelect = -1;
            for (int i = 0; i < DGVKey.RowsHierarchy.Items.Count; i++)
            {
                // On each pass a style is taken from the grid's default theme, its fills are set,
                // and it is applied to the whole row.
                GridCellStyle gcs = GridTheme.GetDefaultTheme(DGVKey.VIBlendTheme).GridCellStyle;
                ComboBoxEditor cbe = (ComboBoxEditor)DGVKey.CellsArea.GetCellEditor(DGVKey.RowsHierarchy.Items[i], DGVKey.ColumnsHierarchy.Items[3]);
                // The SelectedIndex check runs first, so SelectedItem is never read for a row with
                // no selection. Such rows are always painted white.
                if (cbe.SelectedIndex != -1 && Convert.ToInt32(cbe.SelectedItem.Value) == index)
                {
                    if (isFirst)
                    {
                        rowGridSelect = i;
                        isFirst = false;
                    }
                    gcs.FillStyle = new FillStyleSolid(Color.Green);
                    gcs.FillStyleSelected = new FillStyleSolid(Color.Green);
                }
                else
                {
                    gcs.FillStyle = new FillStyleSolid(Color.White);
                    gcs.FillStyleSelected = new FillStyleSolid(Color.White);
                }
                DGVKey.CellsArea.SetCellDrawStyle(DGVKey.RowsHierarchy.Items[i], gcs);
            }
            // When no row matched, nothing is scrolled, but every row has still been repainted
            // white.
            if (rowGridSelect != -1)
            {
                DGVKey.EnsureVisible(DGVKey.RowsHierarchy.Items[rowGridSelect]);
            }
            DGVKey.Refresh();
        }

        private void checkOverflow()
        {
        }

        /// <summary> 
        /// Увеличивает высоту списка ComboBox
        /// </summary>
        /// <param name="cb">ComboBoxEditor DataGridView </param>
        /// <param name="countItems">Количество элементов в списке</param>
        private void measureHeightCB(ComboBoxEditor cb, int countItems)
        {
            ((vComboBox)cb).DropDownHeight = countItems * (((vComboBox)cb).ItemHeight + 5) + 15;//Подгоняем под размер кол-ва тревог+5(+отступ между тревогами)+2(отступ первой тревоги от верха)+6(отступ последней от низа)
        }

        /// <summary> 
        /// Запрет выбора режим удаленного доступа к комплексу, так как существует ключ с таким функционалом
        /// </summary>
        private void EnableKeyAttribute()
        {
            // The query returns rows only if some key of this device has Attribute 3. A null view
            // counts the same as an empty one.
            DataView dvAT = Func.getSelectDb(conn, "select Attribute from KeyAttribute where IdPribor = " + idPriborDB + " and Attribute = 3");
            ComboBoxEditor cbe; 

            // For each DGVKey row, item 1 of the column-2 editor is disabled when such a key
            // exists and enabled otherwise. Every row gets the same state.
            for (int i = 0; i < DGVKey.RowsHierarchy.Items.Count; i++)
            {
                cbe = (ComboBoxEditor)DGVKey.CellsArea.GetCellEditor(DGVKey.RowsHierarchy.Items[i], DGVKey.ColumnsHierarchy.Items[2]).Control;
                if (dvAT != null && dvAT.Count != 0)
                {
                    ((vComboBox)cbe).Items[1].Enabled = false;
                }
                else
                {
                    ((vComboBox)cbe).Items[1].Enabled = true;
                }
            }            
        }

        /// <summary> 
        /// Контролируем количество сим в GSM интерфейсе
        /// </summary>
        private void validCountSim()
        {
            // Reads the selected Value of the editor in row 2, column 0 of DGVKomm. If reading it
            // throws, the catch below leaves all row heights unchanged.
            try
            {
                //1 - одна СИМ карта; 2 - две СИМ карте
                int countSimKomm = Convert.ToInt32(((vComboBox)((ComboBoxEditor)DGVKomm.CellsArea.GetCellEditor(DGVKomm.RowsHierarchy.Items[2], DGVKomm.ColumnsHierarchy.Items[0]).Control)).SelectedItem.Value);
                // With value 1, rows 2 and 3 of DGVBalans and rows 6 to 9 of dgvStateKommGSM are
                // hidden by giving them zero height. Any value other than 1 or 2 changes nothing.
                if (countSimKomm == 1)
                {
                    DGVBalans.RowsHierarchy.Items[2].Height = 0;
                    DGVBalans.RowsHierarchy.Items[3].Height = 0;
                    dgvStateKommGSM.RowsHierarchy.Items[6].Height = 0;
                    dgvStateKommGSM.RowsHierarchy.Items[7].Height = 0;
                    dgvStateKommGSM.RowsHierarchy.Items[8].Height = 0;
                    dgvStateKommGSM.RowsHierarchy.Items[9].Height = 0;
                }
                else if (countSimKomm == 2)
                {
                    // Shown rows copy the height of row 0 of their own grid instead of using a
                    // fixed number, so they match the grid's current row height.
                    DGVBalans.RowsHierarchy.Items[2].Height = DGVBalans.RowsHierarchy.Items[0].Height;
                    DGVBalans.RowsHierarchy.Items[3].Height = DGVBalans.RowsHierarchy.Items[0].Height;
                    dgvStateKommGSM.RowsHierarchy.Items[6].Height = dgvStateKommGSM.RowsHierarchy.Items[0].Height;
                    dgvStateKommGSM.RowsHierarchy.Items[7].Height = dgvStateKommGSM.RowsHierarchy.Items[0].Height;
                    dgvStateKommGSM.RowsHierarchy.Items[8].Height = dgvStateKommGSM.RowsHierarchy.Items[0].Height;
                    dgvStateKommGSM.RowsHierarchy.Items[9].Height = dgvStateKommGSM.RowsHierarchy.Items[0].Height;
                }
            }
            catch
            {
            }
        }
        #endregion

        /// <summary>
        /// Выбор ячейки в таблице и соответсвующий создание компонента под нее
        /// </summary>
        /// <param name="dgv">Таблица DataGridView</param>
        /// <param name="args">Парметры выбранной ячейки</param>
        private void clickCells(vDataGridView dgv, CellMouseEventArgs args)
        {
            // These form fields are read later by SetEditControl, ShowEditControl and
            // saveTextCells. The editor placed now belongs to this cell until the next click.
            rowGrid = args.Cell.RowItem.ItemIndex;
            columnGrid = args.Cell.ColumnItem.ItemIndex;
            nameGrid = dgv.Name;

            Rectangle dgvCellBounds = args.Cell.Bounds;
            // The previous editor is hidden before the new one is placed, so only one of cb and tb
            // shows at a time.
            HideEditingControls();

            // cb and tb are moved into the grid's parent so the bounds computed below are in that
            // container's coordinates.
            cb.Parent = dgv.Parent;
            tb.Parent = dgv.Parent;
            // Set the bounds of the cell based on scroll
            dgvCellBounds.Offset(dgv.RowsHierarchy.Width + dgv.Location.X - dgv.HorizontalScroll, dgv.ColumnsHierarchy.Height - dgv.VerticalScroll + dgv.Location.Y);
            string text = SetEditControl(dgvCellBounds);

            // The editor's starting text is written into the cell at once, so the cell shows the
            // preselected cb item or the tb text even before any edit.
            dgv.CellsArea.SetCellValue(dgv.RowsHierarchy.Items[rowGrid], dgv.ColumnsHierarchy.Items[columnGrid], text);
        }

        /// <summary>
        /// Выбор ячейки в таблице и соответсвующий создание компонента под нее CellEventArgs
        /// </summary>
        /// <param name="dgv">Таблица DataGridView</param>
        /// <param name="args">Парметры выбранной ячейки</param>
        private void clickCells(vDataGridView dgv, CellEventArgs args)
        {
            // Same steps as the CellMouseEventArgs overload but for CellEventArgs. Both must stay
            // in step when either is changed.
            rowGrid = args.Cell.RowItem.ItemIndex;
            columnGrid = args.Cell.ColumnItem.ItemIndex;
            nameGrid = dgv.Name;

            Rectangle dgvCellBounds = args.Cell.Bounds;
            HideEditingControls();

            cb.Parent = dgv.Parent;
            tb.Parent = dgv.Parent;

            dgvCellBounds.Offset(
                 dgv.RowsHierarchy.Width + dgv.Location.X - dgv.HorizontalScroll,
                 dgv.ColumnsHierarchy.Height - dgv.VerticalScroll + dgv.Location.Y);
            string text = SetEditControl(dgvCellBounds);

            dgv.CellsArea.SetCellValue(dgv.RowsHierarchy.Items[rowGrid], dgv.ColumnsHierarchy.Items[columnGrid], text);
        }

        /// <summary>
        /// Прячем ранее объявленные компоненты при выборе новой ячейки
        /// </summary>
        private void HideEditingControls()
        {
            // Back colors are reset to white on every hide, so the next editor always starts
            // white.
            tb.Hide();
            tb.BackColor = Color.White;
            cb.Hide();
            cb.BackColor = Color.White;
        }

        /// <summary>
        /// Устанавливает параметры компонента и возвращает результат
        /// </summary>
        /// <param name="cellbounds">Прямоугольник с начальными кординатами 0 0 </param>
        private string SetEditControl(Rectangle cellbounds)
        {
            // Stays empty for an unknown _typeControl or an unmatched row, and clickCells then
            // writes that empty text into the cell.
            string result = "";

            // The arguments to pribor.controlField depend on the grid layout.
            // One-parameter-per-row grids pass rowGrid and 0, and DGVSHParamm passes column then
            // row. DGVKey and DGVUsers pass the column and the row caption minus one, so caption 3
            // maps to item 2 whatever the row's display position.
            switch (nameGrid)
            {
                case "DGVGenParamm":
                    pribor.controlField(rowGrid, 0, nameGrid, connIntegr);
                    cb.DropDownStyle = ComboBoxStyle.DropDownList;
                    break;
                case "DGVSHParamm":
                    pribor.controlField(columnGrid, rowGrid, nameGrid, connIntegr);
                    cb.DropDownStyle = ComboBoxStyle.DropDownList;
                    break;
                case "DGVKey":
                    pribor.controlField(columnGrid, Convert.ToInt32(DGVKey.RowsHierarchy.Items[rowGrid].Caption)-1, nameGrid, connIntegr);
                    cb.DropDownStyle = ComboBoxStyle.DropDownList;
                    break;
                case "DGVKomm":
                    pribor.controlField(rowGrid, 0, nameGrid, connIntegr);
                    cb.DropDownStyle = ComboBoxStyle.DropDownList;
                    break;
                case "DGVBalans":
                    pribor.controlField(rowGrid, 0, nameGrid, connIntegr);
                    cb.DropDownStyle = ComboBoxStyle.DropDownList;
                    break;
                case "DGVTemperature":
                    pribor.controlField(rowGrid, 0, nameGrid, connIntegr);
                    cb.DropDownStyle = ComboBoxStyle.DropDownList;
                    break;
                case "DGVUsers":
                    pribor.controlField(columnGrid, Convert.ToInt32(DGVUsers.RowsHierarchy.Items[rowGrid].Caption) - 1, nameGrid, connIntegr);
                    // Only DGVUsers uses DropDown style, so typed text is allowed there. All other
                    // grids restrict cb to the listed items.
                    cb.DropDownStyle = ComboBoxStyle.DropDown;
                    break;
                default:
                    break;
            }
           
            // The editor kind comes from pribor._typeControl, and the list items come from
            // pribor._arrNV, both read right after the controlField call above.
            switch (pribor._typeControl)
            {

                case "ComboBox":
                    {
                    cb.Items.Clear();
                    result = "";
                    int countItemList = 0;
                    // Items are added in _arrNV order. An item whose value equals nv.select
                    // becomes selected, and if several match, the last one wins. If none matches,
                    // no index is set here.
                    foreach (NV nv in pribor._arrNV)
                    {
                        ListItem li = new ListItem();
                        try
                        {
                            li.Description = nv.name;
                        }
                        catch
                        {
                            li.Description = "Неизвестный параметр.";
                        }
                        li.Text = nv.name;
                        li.Value = nv.value;
                        cb.Items.Add(li);
                        if (nv.value == nv.select)
                        {
                            cb.SelectedIndex = countItemList;
                        }
                        countItemList++;
                    }
                    // result is the displayed text of the selected item, which is then copied into
                    // the cell.
                    result = cb.Text;
                    ShowEditControl(cb, cellbounds);
                    break;
                    
                }
                case "TextBox":
                    {
                        switch (nameGrid)
                        {
                            case "DGVGenParamm":
                                {
                                    // The maximum length comes from ДЛИНА_GSM of the ГОРОД row
                                    // marked Default. It falls back to 10 when the view is null or
                                    // empty.
                                    DataView dv = Func.getSelectDb(connIntegr, "select ДЛИНА_GSM  from ГОРОД where Default = true");
                                    int countNum = 10;
                                    if (dv != null && dv.Count > 0)
                                    {
                                        countNum = Convert.ToInt32(dv[0][0]);
                                    }

                                    // Rows 11 and 12 edit _nummSim1 and _nummSim2, capped at
                                    // countNum characters. Other rows leave tb and result
                                    // untouched, but tb is still shown below.
                                    if (rowGrid == 11)
                                    {
                                        tb.MaxLength = countNum;
                                        tb.Text = pribor._nummSim1;
                                        result = tb.Text;
                                        break;
                                    }
                                    else if (rowGrid == 12)
                                    {
                                        tb.MaxLength = countNum;
                                        tb.Text = pribor._nummSim2;
                                        result = tb.Text;
                                        break;
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            case "DGVSHParamm":
                                {
                                    // Each DGVSHParamm row maps directly to the _arrLineIN entry
                                    // with the same index, and tb starts with that line's zone
                                    // name.
                                    tb.Text = pribor._arrLineIN[rowGrid]._nameZone;
                                    result = tb.Text;
                                    break;
                                }
                            case "DGVKey":
                                {
                                    tb.Text = pribor._arrKey[rowGrid]._def;
                                    result = tb.Text;
                                    break;
                                }
                            case "DGVBalans":
                                {
                                    // Only rows 0 and 2 map to the first modem's _NummBalans1 and
                                    // _NummBalans2. For other rows tb.Text keeps whatever it held
                                    // before.
                                    if(rowGrid == 0)
                                    {
                                        tb.Text = ((ModemGSM)pribor._arrModem[0])._NummBalans1;
                                    }
                                    else if(rowGrid == 2)
                                    {
                                        tb.Text = ((ModemGSM)pribor._arrModem[0])._NummBalans2;
                                    }
                                    result = tb.Text;
                                    break;
                                }
                            case "DGVUsers":
                                {
                                  
                                    // Column 1 edits the phone number and column 9 the password.
                                    // The user is found by row caption minus one, as in
                                    // saveTextCells.
                                    if (columnGrid == 1)
                                    {
                                        tb.Text = pribor._arrUsers[Convert.ToInt32(DGVUsers.RowsHierarchy.Items[rowGrid].Caption) - 1]._NumberPhone;
                                    }
                                    else if (columnGrid == 9)
                                    {
                                        tb.Text = pribor._arrUsers[Convert.ToInt32(DGVUsers.RowsHierarchy.Items[rowGrid].Caption) - 1]._Password;
                                    }
                                    result = tb.Text;
                                    break;
                                }
                        }
                        // tb is shown for every TextBox case, including rows that set no text.
                        ShowEditControl(tb, cellbounds);
                        break;
                    }
                case "ComboBoxText":
                    {
                        // For column 1, entries with empty names are skipped. The entry whose name
                        // equals the user's phone is preselected, and cb.Text is then set to the
                        // phone so a number not in the list still appears.
                        if (columnGrid == 1)
                        {
                            cb.Items.Clear();
                            result = "";
                            int countItemList = 0;
                            foreach (NV nv in pribor._arrNV)
                            {
                                if (nv.name != "")
                                {
                                    ListItem li = new ListItem();
                                    try
                                    {
                                        li.Description = nv.name;
                                    }
                                    catch
                                    {
                                        li.Description = "Неизвестный параметр.";
                                    }
                                    li.Text = nv.name;
                                    li.Value = nv.value;
                                    cb.Items.Add(li);
                                    if (nv.name == pribor._arrUsers[Convert.ToInt32(DGVUsers.RowsHierarchy.Items[rowGrid].Caption) - 1]._NumberPhone)
                                    {
                                        cb.SelectedIndex = countItemList;
                                }
                                countItemList++;
                            }
                        }
                        cb.Text = pribor._arrUsers[Convert.ToInt32(DGVUsers.RowsHierarchy.Items[rowGrid].Caption) - 1]._NumberPhone;
                          result = cb.Text;
                            ShowEditControl(cb, cellbounds);
                        }
                        result = cb.Text;
                        ShowEditControl(cb, cellbounds);
                        break;
                    }
                default:
                    {
                        break;
                    }
            }

            return result;
        }

        /// <summary>
        /// Определяет ширину и отображает созданные компоненты
        /// </summary>
        /// <param name="control">Создаваемый компонент</param>
        /// <param name="cellbounds">Координаты конкретного компонента</param>
        private void ShowEditControl(Control control, Rectangle cellbounds)
        {
            // Bounds are set before Show so the editor appears directly over the cell.
            // BringToFront puts it above the grid, and Focus sends keystrokes to it. The font is
            // 16 pt for DGVSHParamm and 9 pt otherwise.
            control.Bounds = cellbounds;
            control.Show();
            control.BringToFront();
            control.Focus();
            if (nameGrid == "DGVSHParamm")
            {
                control.Font = new Font(new FontFamily("Tahoma"), 16f);
            }
            else
            {
                control.Font = new Font(new FontFamily("Tahoma"), 9f);
            }
            
        }

        /// <summary>
        /// Испольщуется для записи текстаи настеройки комплекса в базу данных + регистровый код
        /// </summary>
        private void saveTextCells()
        {
            // Only tb.Text is saved here. There is no case for DGVKomm or DGVTemperature, so a
            // call while one of those grids is current changes nothing.
            switch (nameGrid)
            {
                case "DGVGenParamm":
                    {
                        Regex reg = new Regex(@"{/d}*");
                        Match mat = reg.Match(tb.Text);
                        if (rowGrid == 11)
                        {
                            if (!mat.Success)
                            {
                                pribor._nummSim1 = Regex.Replace(tb.Text, @"[^{\d}]*", "");
                                tb.Text = pribor._nummSim1;
                                DGVGenParamm.CellsArea.SetCellValue(DGVGenParamm.RowsHierarchy.Items[rowGrid], DGVGenParamm.ColumnsHierarchy.Items[columnGrid], pribor._nummSim1);
                            }
                        }
                        else if (rowGrid == 12)
                        {
                            if (!mat.Success)
                            {
                                pribor._nummSim2 = Regex.Replace(tb.Text, @"[^{\d}]*", "");
                                tb.Text = pribor._nummSim2;
                                DGVGenParamm.CellsArea.SetCellValue(DGVGenParamm.RowsHierarchy.Items[rowGrid], DGVGenParamm.ColumnsHierarchy.Items[columnGrid], pribor._nummSim2);
                            }
                        }
                        break;
                    }
                case "DGVSHParamm":
                    {
                        // The zone name goes into the _arrLineIN entry with the same row index,
                        // and the cell is updated to match.
                        pribor._arrLineIN[rowGrid]._nameZone = tb.Text;
                        DGVSHParamm.CellsArea.SetCellValue(DGVSHParamm.RowsHierarchy.Items[rowGrid], DGVSHParamm.ColumnsHierarchy.Items[columnGrid], tb.Text);
                        break;
                    }
                case "DGVKey":
                    {
                        // The key is found by row caption minus one, so the right entry is updated
                        // whatever the row's display position.
                        pribor._arrKey[Convert.ToInt32(DGVKey.RowsHierarchy.Items[rowGrid].Caption) - 1]._def = tb.Text;
                        DGVKey.CellsArea.SetCellValue(DGVKey.RowsHierarchy.Items[rowGrid], DGVKey.ColumnsHierarchy.Items[columnGrid], tb.Text);
                        break;
                    }
                case "DGVBalans":
                    {
                        // Only rows 0 and 2 change the modem's balance numbers, but the cell is
                        // updated for any row.
                        if (rowGrid == 0)
                        {
                            ((ModemGSM)pribor._arrModem[0])._NummBalans1 = tb.Text;
                        }
                        else if (rowGrid == 2)
                        {
                            ((ModemGSM)pribor._arrModem[0])._NummBalans2 = tb.Text;
                        }
                        DGVBalans.CellsArea.SetCellValue(DGVBalans.RowsHierarchy.Items[rowGrid], DGVBalans.ColumnsHierarchy.Items[columnGrid], tb.Text);
                        break;
                    }
                case "DGVUsers":
                    {
                        if (columnGrid == 1)
                        {
                            // Apostrophes and surrounding spaces are ignored for the empty check.
                            // On empty input the user is warned, and "8" is stored as the phone.
                            // The break leaves the switch before the cell update, so the cell is
                            // not rewritten here.
                            if (tb.Text.Replace("'", "").Trim() == "")
                            {
                                MessageBox.Show("Не заполнено поле 'Номер телефона'", nameProgramms, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                tb.Text = "8";
                                pribor._arrUsers[Convert.ToInt32(DGVUsers.RowsHierarchy.Items[rowGrid].Caption) - 1]._NumberPhone = tb.Text;
                                break;
                            }
                            else
                            {
                                Regex reg = new Regex("");
                                Match mat = reg.Match(tb.Text.Replace("'", "").Trim());

                                // The pattern depends on the user's _Canal. With 0, 1 to 14
                                // characters from digits, comma, w and W are allowed, so "123w45"
                                // passes. Otherwise an optional 1-9 digit or "+" plus a 1-9 digit
                                // is followed by 1 to 14 digits, so "+79001234567" passes and
                                // "12a" fails.
                                if (pribor._arrUsers[Convert.ToInt32(DGVUsers.RowsHierarchy.Items[rowGrid].Caption) - 1]._Canal == 0)
                                {
                                    reg = new Regex(@"^[\d,w,W]{1,14}$");
                                }
                                else
                                {
                                    reg = new Regex(@"^([1-9]|\+[1-9])?[\d]{1,14}$");
                                }
                                mat = reg.Match(tb.Text.Replace("'", "").Trim());

                                // An invalid number is replaced by "8" after a warning, and that
                                // "8" is stored and written to the cell.
                                if (!mat.Success)
                                {
                                    MessageBox.Show("Неправильный формат номера телефона.", nameProgramms, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    tb.Text = "8";
                                }
                                // The stored text keeps any apostrophes and spaces. Only the check
                                // uses the stripped copy.
                                pribor._arrUsers[Convert.ToInt32(DGVUsers.RowsHierarchy.Items[rowGrid].Caption) - 1]._NumberPhone = tb.Text;

                            }
                        }
                        else if (columnGrid == 9)
                        {
                            // The password is stored as typed, with no format check.
                            pribor._arrUsers[Convert.ToInt32(DGVUsers.RowsHierarchy.Items[rowGrid].Caption) - 1]._Password = tb.Text;
                        }
                        DGVUsers.CellsArea.SetCellValue(DGVUsers.RowsHierarchy.Items[rowGrid], DGVUsers.ColumnsHierarchy.Items[columnGrid], tb.Text);
                        break;
                    }
            }
        }
        #region Функции для контроля при добавлениии новых ключей и устройств
        /// <summary>
        /// Контроллирует или зона уже не используется и имеет ли ключ зона такой раздел
        /// Выдает соответствующее событие(запрет или оповещение)
        /// </summary>
        /// <param name="xPart">Номер раздела</param>
        /// <param name="xZone">Номер зоны</param>
        /// <param name="value">Значение 0 - отключено устройство и 1 - включено</param>
        private bool validPartition(int xPart, int xZone, int value)
        {
            // Returns true only when partZone and keyPartition are both true. xczr counts how many
            // of the first countZone partitions include zone xZone, and xczp counts how many of
            // the first countZone zones partition xPart has.
            bool result = false;
            bool partZone = false;//Проверка зон пренадлежащих разделом
            bool keyPartition = false;//Проверка ключа на данный раздел

            int xczr = 0; //Количество зон в разделе пренадлежащих зоне
            int xczp = 0;//Количество зон разделу
            //Узнаем количество зон з разделе xczr и по разделам xczp
            for (int i = 0; i < countZone; i++)
            {
                if (pribor._arrPartition[i]._arrZone[xZone] == 1)
                {
                    xczr += 1;
                }
                if (pribor._arrPartition[xPart]._arrZone[i] == 1)
                {
                    xczp += 1;
                }
            }
            //Узнаем есть ли в разделе ключ
            int indexEventKey = pribor._arrKey.FindIndex(delegate (Key key)
            {
                if (key._partition == (xPart + 1))
                {
                    return true; //Наше условие
                }
                return false;
            });

            // Both branches give the same result: keyPartition is false exactly when xczr is
            // non-zero and value is 0, whether or not a key exists.
            if (indexEventKey != -1)
            {
                if (xczr != 0 && value == 0)
                {
                    keyPartition = false;
                }
                else
                {
                    keyPartition = true;
                }
            }
            else
            {
                keyPartition = true;
                if (xczr != 0 && value == 0)
                {
                    keyPartition = false;
                }
            }

            // partZone is false only when a key uses the partition, the partition has exactly one
            // zone and value is 1. For example, partition 0 with a key, one zone and value 1 gives
            // false.
            if (indexEventKey != -1)
            {
                if (xczp == 1 && value == 1)
                {
                    partZone = false;
                }
                else
                {
                    partZone = true;
                }
            }
            else
            {
                partZone = true;
            }

            if ((partZone && keyPartition) == true)
            {
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Находим свободные ключи
        /// </summary>
        /// <returns>-1 не найдено</returns>
        private int findLeerKey()
        {
            // A key counts as free when its _tma is -1. An empty list returns 0, the first slot,
            // and a list with no free key returns -1.
            int result = -1;
            if (pribor._arrKey.Count != 0)
            {
                result = pribor._arrKey.FindIndex(delegate (Key key)
                {
                    if (key._tma == -1)
                    {
                        return true; //Наше условие
                    }
                    return false;
                });
            }
            else
            {
                result = 0;
            }
            return result;
        }

        /// <summary> 
        /// Находим свободные ячейки в пользователяз
        /// </summary>
        /// <returns>-1 не найдено</returns>
        private int findLeerUsers()
        {
            // An empty user list returns 0, the first slot.
            int result = -1;
            if (pribor._arrUsers.Count != 0)
            {
                for (int i = 0; i < 16; i++)
                {
                    result = pribor._arrUsers.FindIndex(delegate (Users users)
                    {
                        // A user slot counts as free when its phone is empty or its first ASCII
                        // byte is 0xFF or 0x00.
                        if (users._NumberPhone == "" || (Func.ToAsciiArray(users._NumberPhone)[0] == 0xFF) || (Func.ToAsciiArray(users._NumberPhone)[0] == 0x00))
                        {
                            return true; //Наше условие
                        }
                        return false;
                    });
                    if(result != -10)
					{ break; }
                }
            }
            else
            {
                result = 0;
            }
            return result;
        }

        /// <summary>
        /// Прверка количество устройст к зонам, если к зоне подключенно устройство тогда его нельзя добавить , выполняет разовую проверку
        /// Используется при старте программы
        /// </summary>
        private bool validDeviceZone()
        {
            // Starts true and becomes false once any input line has a matching RR device, then
            // stays false. Mode 0 lines match subtype 1 devices, and modes 2 and 3 match subtype
            // 2.
            bool result = true;
            List<RR> listDeviceSelect = new List<RR>();

            foreach (LinesIN line in pribor._arrLineIN)
            {
                listDeviceSelect = new List<RR>();
                if (line._mode == 0)
                {
                    listDeviceSelect = pribor._arrRR.FindAll(delegate (RR rr)
                    {
                        // _nummLine is one-based here. A line with _idLine 4 matches a device
                        // whose _nummLine is 5, and lines in other modes never match.
                        if ((rr._subType ==1) && line._idLine == (rr._nummLine-1))
                        {
                            return true;
                        }
                        return false;
                    });
                }
                else if (line._mode == 2 || line._mode == 3)
                {
                    listDeviceSelect = pribor._arrRR.FindAll(delegate (RR rr)
                    {
                        if ((rr._subType == 2) && line._idLine == (rr._nummLine - 1))
                        {
                            return true;
                        }
                        return false;
                    });
                }

                if(listDeviceSelect.Count != 0)
                {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Поверяем контроллируемую зону на наличие подключеного устройства
        /// </summary>
        private bool validOneDeviceZone(int index)
        {
            // Collects RR entries whose _subType fits the line's mode, 1 for mode 0 and 2 for
            // modes 2 and 3, and whose _nummLine equals the line's _idLine.
            List<RR> listDeviceSelect = new List<RR>();

            if (pribor._arrLineIN[index]._mode == 0)
            {
                listDeviceSelect = pribor._arrRR.FindAll(delegate (RR rr)
                    {
                        if ((rr._subType == 1) && pribor._arrLineIN[index]._idLine == rr._nummLine)
                    {
                            return true;
                        }
                        return false;
                    });
            }
            else if (pribor._arrLineIN[index]._mode == 2 || pribor._arrLineIN[index]._mode == 3)
            {
                listDeviceSelect = pribor._arrRR.FindAll(delegate (RR rr)
                {
                    if ((rr._subType == 2) && pribor._arrLineIN[index]._idLine == rr._nummLine)
                    {
                        return true;
                    }
                    return false;
                });
            }

            return true;
        }
#endregion
    }
}
