/*
 * Handles edits made through the form's shared in-cell editors, a combo box (cb) and a text box
 * (tb), which are placed over cells of several VIBlend grids. When a combo choice changes,
 * cb_SelectedValueChanged uses the form fields nameGrid, rowGrid and columnGrid to find the cell
 * being edited. It stores the chosen item's integer Value in the matching field of the pribor
 * model or its first modem, then writes the item's Text back into the cell. Some choices also show
 * or hide rows in other grids, so those grids follow the Lavina, SIM-count and DB-version
 * settings. Typed text is checked as a phone number in cb_TextChanged or saved through
 * saveTextCells, and cbP_SelectedIndexChanged enables only the cbZ items above a limit derived
 * from cbP.
 */
using System;
using System.IO.Ports;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Security.Cryptography;
using VIBlend.Utilities;
using VIBlend.WinForms.Controls;
using VIBlend.WinForms.DataGridView;

namespace SettingPribors
{
    public partial class Form1 : Form
    {


        /// <summary>
        /// Runs whenever the shared combo editor's choice changes. nameGrid must name the grid the
        /// editor was opened on, and rowGrid/columnGrid must give the edited cell, before the
        /// editor is shown. Each branch converts the selected ListItem's Value to an int, so a
        /// non-numeric Value throws FormatException, and keeps the item's Text for display. A row
        /// or column that no case lists leaves the model unchanged, but for a listed grid the cell
        /// is still unselected.
        /// </summary>
        void cb_SelectedValueChanged(object sender, EventArgs e)
        {
            // Hiding comes first, so every path through the switch, including one that stores
            // nothing, leaves the editor closed.
            cb.Hide();
            //Выбранное значение
            int dat = 0;
            //Выбираемый текст
            string text = "";
            // Zero-based array index taken from a row caption; only the DGVKey and DGVUsers
            // branches use it.
            int key;
            //Проверка какой грид вызвал данную функцию
            switch (nameGrid)
            {
                // General parameters: the row number selects the pribor field, and each case
                // writes the display text into column 0 of that row.
                case "DGVGenParamm":
                    {
                        dat = Convert.ToInt32(((ListItem)cb.SelectedItem).Value);
                        text = ((ListItem)cb.SelectedItem).Text;
                        switch (rowGrid)
                        {
                            // Rows 0 to 10 each map to one field. What is stored is the item's
                            // Value, not its position in the list.
                            case 0:
                                //вход 1
                                {
                                    pribor._pcn1mode = dat;
                                    DGVGenParamm.CellsArea.SetCellValue(
                                        DGVGenParamm.RowsHierarchy.Items[0],
                                        DGVGenParamm.ColumnsHierarchy.Items[0],
                                        text);
                                    break;
                                }
                            case 1:
                                //вход 2
                                {
                                    pribor._pcn2mode = dat;
                                    DGVGenParamm.CellsArea.SetCellValue(
                                        DGVGenParamm.RowsHierarchy.Items[1],
                                        DGVGenParamm.ColumnsHierarchy.Items[0],
                                        text);
                                    break;
                                }
                            case 2:
                                //вход 3
                                {
                                    pribor._pcn3 = dat;
                                    DGVGenParamm.CellsArea.SetCellValue(
                                        DGVGenParamm.RowsHierarchy.Items[2],
                                        DGVGenParamm.ColumnsHierarchy.Items[0],
                                        text);
                                    break;
                                }
                            case 3:
                                //неисправность входа
                                {
                                    pribor._numFaultPcn = dat;
                                    DGVGenParamm.CellsArea.SetCellValue(
                                        DGVGenParamm.RowsHierarchy.Items[3],
                                        DGVGenParamm.ColumnsHierarchy.Items[0],
                                        text);
                                    break;
                                }
                            case 4:
                                //неисправность 220в
                                {
                                    pribor._fault220 = dat;
                                    DGVGenParamm.CellsArea.SetCellValue(
                                        DGVGenParamm.RowsHierarchy.Items[4],
                                        DGVGenParamm.ColumnsHierarchy.Items[0],
                                        text);
                                    break;
                                }
                            case 5:
                                //провода зв
                                {
                                    pribor._zv = dat;
                                    DGVGenParamm.CellsArea.SetCellValue(
                                        DGVGenParamm.RowsHierarchy.Items[5],
                                        DGVGenParamm.ColumnsHierarchy.Items[0],
                                        text);
                                    break;
                                }
                            case 6:
                                //пожар при нарушении зв
                                {
                                    pribor._fireZv = dat;
                                    DGVGenParamm.CellsArea.SetCellValue(
                                        DGVGenParamm.RowsHierarchy.Items[6],
                                        DGVGenParamm.ColumnsHierarchy.Items[0],
                                        text);
                                    break;
                                }
                            case 7:
                                //контроль состояния
                                {
                                    pribor._autoSet = dat;
                                    DGVGenParamm.CellsArea.SetCellValue(
                                        DGVGenParamm.RowsHierarchy.Items[7],
                                        DGVGenParamm.ColumnsHierarchy.Items[0],
                                        text);
                                    break;
                                }
                            case 8:
                                //контроль пожара
                                {
                                    pribor._fireNoGet = dat;
                                    DGVGenParamm.CellsArea.SetCellValue(
                                        DGVGenParamm.RowsHierarchy.Items[8],
                                        DGVGenParamm.ColumnsHierarchy.Items[0],
                                        text);
                                    break;
                                }
                            case 9:
                                //поддержка лавина
                                {
                                    // Choosing 0 hides rows 10 to 12 and both labels, and any
                                    // other value shows them. Example: value 1 with verDB 640 and
                                    // one SIM leaves rows 10 and 11 visible and hides row 12. With
                                    // verDB below 632, all three rows stay visible whatever the
                                    // SIM count.
                                    pribor._isDBLavina = dat;
                                    if(dat == 0)
                                    {
                                        labl1.Visible = false;
                                        labl2.Visible = false;
                                        DGVGenParamm.RowsHierarchy.Items[10].Hidden = true;
                                        DGVGenParamm.RowsHierarchy.Items[11].Hidden = true;
                                        DGVGenParamm.RowsHierarchy.Items[12].Hidden = true;
                                    }
                                    else
                                    {
                                        labl1.Visible = true;
                                        labl2.Visible = true;
                                        DGVGenParamm.RowsHierarchy.Items[10].Hidden = false;
                                        DGVGenParamm.RowsHierarchy.Items[11].Hidden = false;
                                        DGVGenParamm.RowsHierarchy.Items[12].Hidden = false;
                                        // The first modem's SIM count is read only from DB version
                                        // 632 up; short-circuit evaluation means the ModemGSM cast
                                        // is made only then. A SIM count other than 0, 1 or 2
                                        // keeps all three rows visible.
                                        if (verDB >= 632 && ((ModemGSM)pribor._arrModem[0])._CountSIM == 2)
                                        {
                                            DGVGenParamm.RowsHierarchy.Items[11].Hidden = false;
                                            DGVGenParamm.RowsHierarchy.Items[12].Hidden = false;
                                        }
                                        else if(verDB >= 632 && ((ModemGSM)pribor._arrModem[0])._CountSIM == 1)
                                        {
                                            DGVGenParamm.RowsHierarchy.Items[11].Hidden = false;
                                            DGVGenParamm.RowsHierarchy.Items[12].Hidden = true;
                                        }
                                        else if (verDB >= 632 && ((ModemGSM)pribor._arrModem[0])._CountSIM == 0)
                                        {
                                            DGVGenParamm.RowsHierarchy.Items[11].Hidden = true;
                                            DGVGenParamm.RowsHierarchy.Items[12].Hidden = true;
                                        }
                                   }
                                    DGVGenParamm.CellsArea.SetCellValue(
                                        DGVGenParamm.RowsHierarchy.Items[9],
                                        DGVGenParamm.ColumnsHierarchy.Items[0],
                                        text);
                                    break;
                                }
                            case 10:
                                //Количество номеров объекта
                                {
                                    // Row 10 is the same row that the Lavina choice in row 9 hides
                                    // or shows.
                                    pribor._nummObj = dat;
                                    DGVGenParamm.CellsArea.SetCellValue(
                                        DGVGenParamm.RowsHierarchy.Items[10],
                                        DGVGenParamm.ColumnsHierarchy.Items[0],
                                        text);
                                    break;
                                }
                        }
                        // The unselect uses columnGrid, while every case above writes to column 0.
                        // The two are the same cell when the editor was opened on column 0.
                        DGVGenParamm.CellsArea.UnSelectCell(
                                        DGVGenParamm.RowsHierarchy.Items[rowGrid],
                                        DGVGenParamm.ColumnsHierarchy.Items[columnGrid]);
                        break;
                    }//DGVGenParamm

                // Input-line parameters: rowGrid indexes both the grid row and pribor._arrLineIN
                // directly, so grid rows have to stay in the same order as that array.
                case "DGVSHParamm":
                    {
                        dat = Convert.ToInt32(((ListItem)cb.SelectedItem).Value);
                        text = ((ListItem)cb.SelectedItem).Text;
                        // The type is stored first, so the test below reads it back from the
                        // model. Type 0 (off) and every other type reset the line's dependent
                        // fields to different defaults.
                        pribor._arrLineIN[rowGrid]._typeLine = dat;
                        //Если выбрано отключено
                        if (pribor._arrLineIN[rowGrid]._typeLine == 0)
                        {
                            // An off line gets mode 0 and -1 in _silent and _delSir. An active
                            // line, below, gets mode 3 and 0 in both. _delSet is 0 in either case.
                            // Example: a type with Value 2 sets mode 3, silent 0, delSir 0 and
                            // delSet 0.
                            pribor._arrLineIN[rowGrid]._mode = 0;
                            pribor._arrLineIN[rowGrid]._silent = -1;
                            pribor._arrLineIN[rowGrid]._delSir = -1;
                            pribor._arrLineIN[rowGrid]._delSet = 0;
                        }
                        else

                        {
                            pribor._arrLineIN[rowGrid]._mode = 3;
                            pribor._arrLineIN[rowGrid]._delSet = 0;
                            pribor._arrLineIN[rowGrid]._silent = 0;
                            pribor._arrLineIN[rowGrid]._delSir = 0;
                        }
                        //записываем результат в грид
                        DGVSHParamm.CellsArea.SetCellValue(
                                        DGVSHParamm.RowsHierarchy.Items[rowGrid], 
                                        DGVSHParamm.ColumnsHierarchy.Items[columnGrid], 
                                        text);
                        DGVSHParamm.CellsArea.UnSelectCell(
                                        DGVSHParamm.RowsHierarchy.Items[rowGrid], 
                                        DGVSHParamm.ColumnsHierarchy.Items[columnGrid]);
                        //перезаполняем грид типов ШС
                        fillGridHSIconsOne(rowHS);
                        // validDeviceZoneChangeColor(true, true) is called only when
                        // validOneDeviceZone returns true for this line; a false result skips it.
                        if (validOneDeviceZone(rowGrid))
                        {
                            validDeviceZoneChangeColor(true, true);
                        }
                        //обновляем грид
                        DGVSHParamm.Refresh();
                        //обновляем изменившуюся ячейку
                        DGVSHParamm.CellsArea.UnSelectCell(
                                        DGVSHParamm.RowsHierarchy.Items[rowGrid], 
                                        DGVSHParamm.ColumnsHierarchy.Items[columnGrid]);
                        break;
                    }//DGVSHParamm

                // Keys grid: only columns 2 and 3 store a value. Other columns are just
                // unselected.
                case "DGVKey":
                    {
                        dat = Convert.ToInt32(((ListItem)cb.SelectedItem).Value);
                        text = ((ListItem)cb.SelectedItem).Text;
                        // Rows carry the key number as their caption, so the key index is the
                        // caption minus one: caption "5" selects _arrKey[4]. A non-numeric caption
                        // throws FormatException.
                        key = Convert.ToInt32(DGVKey.RowsHierarchy.Items[rowGrid].Caption) - 1;
                        switch (columnGrid)
                        {
                            case 2:
                                {
                                    pribor._arrKey[key]._tma = dat;
                                    DGVKey.CellsArea.SetCellValue(
                                        DGVKey.RowsHierarchy.Items[rowGrid],
                                        DGVKey.ColumnsHierarchy.Items[columnGrid], 
                                        text);
                                    // Value 3 clears the partition cell and forces the partition
                                    // to 1. Any other value redisplays the stored partition, so
                                    // partition 2 shows "Раздел 2". Refresh then repaints both
                                    // changed cells.
                                    if (dat == 3)
                                    {
                                        DGVKey.CellsArea.SetCellValue(
                                        DGVKey.RowsHierarchy.Items[rowGrid],
                                        DGVKey.ColumnsHierarchy.Items[3],
                                        "");
                                        pribor._arrKey[key]._partition = 1;
                                    }
                                    else
                                    {
                                        DGVKey.CellsArea.SetCellValue(
                                        DGVKey.RowsHierarchy.Items[rowGrid],
                                        DGVKey.ColumnsHierarchy.Items[3],
                                        "Раздел " + pribor._arrKey[key]._partition);
                                    }
                                    DGVKey.Refresh();
                                    break;
                                }
                            case 3:
                                {
                                    // Column 3 stores the chosen partition directly. Its cell is
                                    // the one cleared above when column 2 is set to value 3.
                                    pribor._arrKey[key]._partition = dat;
                                    DGVKey.CellsArea.SetCellValue(
                                        DGVKey.RowsHierarchy.Items[rowGrid], 
                                        DGVKey.ColumnsHierarchy.Items[columnGrid], 
                                        text);
                                    break;
                                }
                        }
                        // The text was written to this same column in both cases, apart from the
                        // extra partition-cell update in column 3.
                        DGVKey.CellsArea.UnSelectCell(
                                        DGVKey.RowsHierarchy.Items[rowGrid],
                                        DGVKey.ColumnsHierarchy.Items[columnGrid]);
                        break;
                    }//DGVKey

                // Every communication setting lives on the first modem, cast to ModemGSM; an
                // element of another type makes the cast throw InvalidCastException. The row
                // chooses the field.
                case "DGVKomm":
                    {
                        dat = Convert.ToInt32(((ListItem)cb.SelectedItem).Value);
                        text = ((ListItem)cb.SelectedItem).Text;
                        switch (rowGrid)
                        {
                            case 0:
                                {
                                    ((ModemGSM)pribor._arrModem[0])._dialNummGTS = dat;
                                    DGVKomm.CellsArea.SetCellValue(
                                        DGVKomm.RowsHierarchy.Items[rowGrid], 
                                        DGVKomm.ColumnsHierarchy.Items[columnGrid], 
                                        text);
                                    break;
                                }
                            case 1:
                                {
                                    ((ModemGSM)pribor._arrModem[0])._WaitAnswer = dat;
                                    DGVKomm.CellsArea.SetCellValue(
                                        DGVKomm.RowsHierarchy.Items[rowGrid], 
                                        DGVKomm.ColumnsHierarchy.Items[columnGrid], 
                                        text);
                                    break;
                                }
                            case 2:
                                {
                                    ((ModemGSM)pribor._arrModem[0])._CountSIM = dat;
                                    // One SIM hides balance rows 2 and 3, and two SIMs show them.
                                    // With a Lavina database general row 11 is shown in both cases,
                                    // and row 12 only for 2 SIMs with DB version 632 or later. Any
                                    // other count changes no row visibility here.
                                    if (dat == 1)
                                    {
                                        DGVBalans.RowsHierarchy.Items[2].Hidden = true;
                                        DGVBalans.RowsHierarchy.Items[3].Hidden = true;
                                        // Both DB-version branches give the same result for one
                                        // SIM: row 11 shown and row 12 hidden. Without Lavina
                                        // support (_isDBLavina not 1), the general rows are left
                                        // as they are.
                                        if (pribor._isDBLavina == 1 && verDB >= 632 && dat == 1)
                                        {
                                            DGVGenParamm.RowsHierarchy.Items[11].Hidden = false;
                                            DGVGenParamm.RowsHierarchy.Items[12].Hidden = true;
                                        }
                                        else if (pribor._isDBLavina == 1 && verDB < 632 && dat == 1)
                                        {
                                            DGVGenParamm.RowsHierarchy.Items[11].Hidden = false;
                                            DGVGenParamm.RowsHierarchy.Items[12].Hidden = true;
                                        }
                                    }
                                    else if (dat == 2)
                                    {
                                        DGVBalans.RowsHierarchy.Items[2].Hidden = false;
                                        DGVBalans.RowsHierarchy.Items[3].Hidden = false;
                                        // For two SIMs, the DB version decides row 12: verDB 640
                                        // shows it and verDB 620 hides it. Row 11 is shown in both
                                        // cases.
                                        if (pribor._isDBLavina == 1 && verDB >= 632 && dat == 2)
                                        {
                                            DGVGenParamm.RowsHierarchy.Items[11].Hidden = false;
                                            DGVGenParamm.RowsHierarchy.Items[12].Hidden = false;
                                        }
                                        else if (pribor._isDBLavina == 1 && verDB < 632 && dat == 2)
                                        {
                                            DGVGenParamm.RowsHierarchy.Items[11].Hidden = false;
                                            DGVGenParamm.RowsHierarchy.Items[12].Hidden = true;
                                        }
                                    }
                                    DGVKomm.CellsArea.SetCellValue(
                                        DGVKomm.RowsHierarchy.Items[rowGrid], 
                                        DGVKomm.ColumnsHierarchy.Items[columnGrid], 
                                        text);
                                    break;
                                }
                            case 3:
                                {
                                    ((ModemGSM)pribor._arrModem[0])._QueryPass = dat;
                                    DGVKomm.CellsArea.SetCellValue(
                                        DGVKomm.RowsHierarchy.Items[rowGrid], 
                                        DGVKomm.ColumnsHierarchy.Items[columnGrid], 
                                        text);
                                    break;
                                }
                            case 4:
                                {
                                    ((ModemGSM)pribor._arrModem[0])._TimeToLive = dat;
                                    DGVKomm.CellsArea.SetCellValue(
                                        DGVKomm.RowsHierarchy.Items[rowGrid], 
                                        DGVKomm.ColumnsHierarchy.Items[columnGrid], 
                                        text);
                                    break;
                                }
                            case 5:
                                {
                                    ((ModemGSM)pribor._arrModem[0])._Mikr = dat;
                                    DGVKomm.CellsArea.SetCellValue(
                                        DGVKomm.RowsHierarchy.Items[rowGrid], 
                                        DGVKomm.ColumnsHierarchy.Items[columnGrid], 
                                        text);
                                    break;
                                }
                            case 6:
                                {
                                    ((ModemGSM)pribor._arrModem[0])._ZaprosGTS = dat;
                                    DGVKomm.CellsArea.SetCellValue(
                                        DGVKomm.RowsHierarchy.Items[rowGrid], 
                                        DGVKomm.ColumnsHierarchy.Items[columnGrid], 
                                        text);
                                    break;
                                }
                        }
                        DGVKomm.CellsArea.UnSelectCell(
                                        DGVKomm.RowsHierarchy.Items[rowGrid],
                                        DGVKomm.ColumnsHierarchy.Items[columnGrid]);
                        break;
                    }//DGVKomm

                // Balance settings: only rows 1 and 3 are edited through the combo, row 1 going to
                // limit 1 and row 3 to limit 2. Row 3 is one of the rows hidden when DGVKomm row 2
                // is set to one SIM.
                case "DGVBalans":
                    {
                        dat = Convert.ToInt32(((ListItem)cb.SelectedItem).Value); ;
                        text = ((ListItem)cb.SelectedItem).Text;
                        switch (rowGrid)
                        {
                            case 1:
                                {
                                    ((ModemGSM)pribor._arrModem[0])._LastLimitBalans1 = dat;
                                    DGVBalans.CellsArea.SetCellValue(
                                        DGVBalans.RowsHierarchy.Items[rowGrid], 
                                        DGVBalans.ColumnsHierarchy.Items[columnGrid], 
                                        text);
                                    break;
                                }
                            case 3:
                                {
                                    ((ModemGSM)pribor._arrModem[0])._LastLimitBalans2 = dat;
                                    DGVBalans.CellsArea.SetCellValue(
                                        DGVBalans.RowsHierarchy.Items[rowGrid], 
                                        DGVBalans.ColumnsHierarchy.Items[columnGrid], 
                                        text);
                                    break;
                                }
                        }
                        DGVBalans.CellsArea.UnSelectCell(
                                        DGVBalans.RowsHierarchy.Items[rowGrid],
                                        DGVBalans.ColumnsHierarchy.Items[columnGrid]);
                        break;
                    }//DGVBalans

                case "DGVTemperature":
                    {
                        dat = Convert.ToInt32(((ListItem)cb.SelectedItem).Value);
                        text = ((ListItem)cb.SelectedItem).Text;
                        // Rows 0 to 4 map to the first modem's top and bottom temperatures for
                        // sets 1 and 2, then to _KontrAfterFailure. Any other row stores nothing.
                        switch (rowGrid)
                        {
                            case 0:
                                {
                                    ((ModemGSM)pribor._arrModem[0])._TopTemperature1 = dat;
                                    DGVTemperature.CellsArea.SetCellValue(
                                        DGVTemperature.RowsHierarchy.Items[rowGrid], 
                                        DGVTemperature.ColumnsHierarchy.Items[columnGrid], 
                                        text);
                                    break;
                                }
                            case 1:
                                {
                                    ((ModemGSM)pribor._arrModem[0])._BottomTemperature1 = dat;
                                    DGVTemperature.CellsArea.SetCellValue(
                                        DGVTemperature.RowsHierarchy.Items[rowGrid], 
                                        DGVTemperature.ColumnsHierarchy.Items[columnGrid], 
                                        text);
                                    break;
                                }
                            case 2:
                                {
                                    ((ModemGSM)pribor._arrModem[0])._TopTemperature2 = dat;
                                    DGVTemperature.CellsArea.SetCellValue(
                                        DGVTemperature.RowsHierarchy.Items[rowGrid], 
                                        DGVTemperature.ColumnsHierarchy.Items[columnGrid], 
                                        text);
                                    break;
                                }
                            case 3:
                                {
                                    ((ModemGSM)pribor._arrModem[0])._BottomTemperature2 = dat;
                                    DGVTemperature.CellsArea.SetCellValue(
                                        DGVTemperature.RowsHierarchy.Items[rowGrid], 
                                        DGVTemperature.ColumnsHierarchy.Items[columnGrid], 
                                        text);
                                    break;
                                }
                            case 4:
                                {
                                    ((ModemGSM)pribor._arrModem[0])._KontrAfterFailure = dat;
                                    DGVTemperature.CellsArea.SetCellValue(
                                        DGVTemperature.RowsHierarchy.Items[rowGrid], 
                                        DGVTemperature.ColumnsHierarchy.Items[columnGrid], 
                                        text);
                                    break;
                                }
                        }
                        DGVTemperature.CellsArea.UnSelectCell(
                                        DGVTemperature.RowsHierarchy.Items[rowGrid],
                                        DGVTemperature.ColumnsHierarchy.Items[columnGrid]);
                        break;
                    }//DGVTemperature

                case "DGVUsers":
                    {
                        dat = Convert.ToInt32(((ListItem)cb.SelectedItem).Value);
                        text = ((ListItem)cb.SelectedItem).Text;
                        // The user index comes from the row caption, as in cb_TextChanged: rows
                        // keep their user number after a user above them is deleted.
                        key = Convert.ToInt32(DGVUsers.RowsHierarchy.Items[rowGrid].Caption) - 1;
                        // Columns 2, 3, 6, 7, 8 and 10 store a value. Any other column stores
                        // nothing, but its cell is still unselected below.
                        switch (columnGrid)
                        {
                            case 2:
                                {
                                    pribor._arrUsers[key]._Canal = dat;
                                    DGVUsers.CellsArea.SetCellValue(
                                        DGVUsers.RowsHierarchy.Items[rowGrid], 
                                        DGVUsers.ColumnsHierarchy.Items[columnGrid], 
                                        text);
                                    break;
                                }
                            case 3:
                                {
                                    pribor._arrUsers[key]._TimeDialing = dat;
                                    DGVUsers.CellsArea.SetCellValue(
                                        DGVUsers.RowsHierarchy.Items[rowGrid],
                                        DGVUsers.ColumnsHierarchy.Items[columnGrid], 
                                        text);
                                    break;
                                }
                            case 6:
                                {
                                    pribor._arrUsers[key]._SettingSMS = dat;
                                    DGVUsers.CellsArea.SetCellValue(
                                        DGVUsers.RowsHierarchy.Items[rowGrid], 
                                        DGVUsers.ColumnsHierarchy.Items[columnGrid], 
                                        text);
                                    break;
                                }
                            case 7:
                                {
                                    // Column 7 links a key. -1 means no key; any other value is
                                    // used directly as an index into pribor._arrKey, not as a
                                    // caption number. The cell shows the key's own label instead
                                    // of the combo text.
                                    pribor._arrUsers[key]._IdKey = dat;
                                    if (dat == -1)
                                    {
                                        DGVUsers.CellsArea.SetCellValue(
                                        DGVUsers.RowsHierarchy.Items[rowGrid], 
                                        DGVUsers.ColumnsHierarchy.Items[columnGrid], 
                                        "Не привязан");
                                    }
                                    else
                                    {
                                        // A key whose _tma is -1 is shown by its number with a
                                        // note that it has no identifier. Otherwise the number and
                                        // _tmk are shown: key 3 with _tmk "ABC" gives "3) ABC".
                                        if (pribor._arrKey[dat]._tma != -1)
                                        {
                                            DGVUsers.CellsArea.SetCellValue(
                                        DGVUsers.RowsHierarchy.Items[rowGrid],
                                        DGVUsers.ColumnsHierarchy.Items[columnGrid], 
                                        pribor._arrKey[dat]._nummKey + ") " + pribor._arrKey[dat]._tmk);
                                        }
                                        else
                                        {
                                            DGVUsers.CellsArea.SetCellValue(
                                        DGVUsers.RowsHierarchy.Items[rowGrid],
                                        DGVUsers.ColumnsHierarchy.Items[columnGrid],
                                        pribor._arrKey[dat]._nummKey + ")  (Нет идентификатора)");
                                        }
                                    }
                                    break;
                                }
                            case 8:
                                {
                                    pribor._arrUsers[key]._NotSendTM = dat;
                                    DGVUsers.CellsArea.SetCellValue(
                                        DGVUsers.RowsHierarchy.Items[rowGrid],
                                        DGVUsers.ColumnsHierarchy.Items[columnGrid], 
                                        text);
                                    break;
                                }
                            case 10:
                                {
                                    pribor._arrUsers[key]._FailtGSM = dat;
                                    DGVUsers.CellsArea.SetCellValue(
                                        DGVUsers.RowsHierarchy.Items[rowGrid],
                                        DGVUsers.ColumnsHierarchy.Items[columnGrid], 
                                        text);
                                    break;
                                }
                        }
                        DGVUsers.CellsArea.UnSelectCell(
                                    DGVUsers.RowsHierarchy.Items[rowGrid],
                                    DGVUsers.ColumnsHierarchy.Items[columnGrid]);
                        break;
                    }//DGVUsers
            }//switch (nameGrid)
        }//cb_SelectedValueChanged

        //Событие при разрушении фокуса
        void cb_TextChanged(object sender, EventArgs e)
        {
            // Phone numbers are checked only when Lavina support is on and the edit is in column
            // 1. In every other case the typed text is copied to the cell unchanged by the last
            // line.
            if (pribor._isDBLavina == 1 && columnGrid == 1)
            {
                // Apostrophes are removed and whitespace trimmed before the test, so "' '" counts
                // as empty. An empty number is replaced by "8" and stored, and the handler returns
                // before the cell write at the end.
                if(cb.Text.Replace("'", "").Trim() == "")
                {
                    MessageBox.Show("Не заполнено поле 'Номер телефона'", nameProgramms, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    cb.Text = "8";
                    pribor._arrUsers[Convert.ToInt32(DGVUsers.RowsHierarchy.Items[rowGrid].Caption) - 1]._NumberPhone = cb.Text;
                    return;
                }
                //Рег выражение
                Regex validNumber = new Regex("");
                Match match = validNumber.Match(cb.Text.Replace("'", "").Trim());
                // The user's channel picks the pattern. Channel 0 allows 1 to 14 characters from
                // digits, w, W and commas. Any other channel allows an optional digit 1-9, or +
                // with 1-9, then 1 to 14 digits. Example: "+12345" matches the second pattern as
                // "+1" then "2345", while "12w3" matches only the first.
                if (pribor._arrUsers[Convert.ToInt32(DGVUsers.RowsHierarchy.Items[rowGrid].Caption) - 1]._Canal == 0)
                {
                    validNumber = new Regex(@"^[\d,w,W]{1,14}$");//тонал
                }
                else
                {
                    validNumber = new Regex(@"^([1-9]|\+[1-9])?[\d]{1,14}$");//gsm
                }
                match = validNumber.Match(cb.Text.Replace("'", "").Trim());
                // A failed match shows a warning and resets the text to "8". Either way the
                // current cb.Text is stored, including any apostrophes, because only the tested
                // copy was stripped.
                if (!match.Success)
                {
                    MessageBox.Show("Неправильный формат номера телефона.", nameProgramms, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    cb.Text = "8";
                }
                pribor._arrUsers[Convert.ToInt32(DGVUsers.RowsHierarchy.Items[rowGrid].Caption) - 1]._NumberPhone = cb.Text;
            }
            // This write always targets DGVUsers at rowGrid/columnGrid, whichever grid nameGrid
            // names.
            DGVUsers.CellsArea.SetCellValue(DGVUsers.RowsHierarchy.Items[rowGrid], DGVUsers.ColumnsHierarchy.Items[columnGrid], cb.Text);
        }//cb_TextChanged

        /// <summary>
        /// Обработка событий при изменении текста
        /// </summary>
        void tb_TextChanged(object sender, EventArgs e)
        {
            // saveTextCells runs on every text change, not only when editing ends.
            saveTextCells();
        }//tb_TextChanged

        /// <summary>
        /// Обработка нажатия клавиш
        /// для событий вернуть фокус в грид из текстового поля
        /// </summary>
        void tb_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter closes the editors. e.Handled is not set, so other keys go on to the text
            // box.
            if (e.KeyCode == Keys.Enter)
            {
                HideEditingControls();
            }
        }//tb_KeyDown


        void tb_VisibleChanged(object sender, EventArgs e)
        {

        }//End tb_VisibleChanged


        void comboBoxTypeHs_ChangeIndex(object sender, EventArgs e)
        {

        }//comboBoxTypeHs_ChangeIndex

        /// <summary>
        /// Enables in cbZ only the items whose integer Value is strictly greater than a limit
        /// computed from cbP's selected Value. An item equal to the limit is disabled.
        /// </summary>
        void cbP_SelectedIndexChanged(object sender, EventArgs e)
        {
            foreach (ListItem item in cbZ.Items)
            {
                // The product and the division are done in integer arithmetic before the cast, so
                // Math.Floor receives a whole number. cbP Value 10 gives 360 / 25 = 14, leaving
                // items with Value 15 and up enabled. The limit is recomputed for each item from
                // the same cbP value.
                double limit = Math.Floor((double)(Convert.ToInt32(cbP.SelectedItem.Value) * 36 / 25));

                if (limit < Convert.ToInt32(item.Value))
                {
                    item.Enabled = true;
                }
                else
                {
                    item.Enabled = false;
                }
            }

            // If the first item is disabled and nothing or that item is selected, the selection
            // moves to the first enabled item (the last item if none is enabled).
            if (cbZ != null && cbZ.Items.Count > 0 && cbZ.Items[0].Enabled == false)
            {
                if (cbZ.SelectedIndex == -1 || cbZ.SelectedIndex == 0)
                {
                    // Example: with four items and items 0 to 2 disabled, first stops at 3, the
                    // last index, which is selected even if it is disabled too.
                    int first = 1;
                    while (first < cbZ.Items.Count - 1 && cbZ.Items[first].Enabled == false) first++;
                    cbZ.SelectedIndex = first;
                }
            }
        }

        private void cbeNotSendTM_Enter(object sender, EventArgs e)
        {
        }
    }//End Form1
}//End namespace
