/*
 * Helpers for Form1 that fill combo box editors with numeric choices, edit the device's in-memory
 * tables (pribor._arrRR, _arrKey, _arrUsers), delete a device's rows from the database, and move
 * key records between the dataSettings byte image and the KeyAttribute and KeyParamm tables. After
 * each array edit the matching grid is refilled (fillGridKey, fillGridHSListDevice and others), so
 * the UI follows the arrays. The key and user grids map a row to its array slot through the row
 * caption minus one. convertKeyToDB reads 64 key records of 16 bytes, starting at offset 1024 of
 * dataSettings, into the database, and convertKeyToBytes writes them back from it. Database work
 * goes through Func.getSelectDb and Func.getUpdateDb on conn, and on connIntegr for the integrator
 * query.
 */
using System;
using System.Windows.Forms;
using VIBlend.WinForms.Controls;
using VIBlend.Utilities;
using System.Data.OleDb;
using VIBlend.WinForms.DataGridView;
using System.Collections;
using System.Drawing;
using System.Data;
namespace SettingPribors
{
    public partial class Form1 : Form
    {
        /// <summary>
        ///  заполнения грида с помощью ComboBoxEditor
        /// </summary>
        /// <param name="cb">объект для заполнения</param>
        /// <param name="begin">начало последовательности</param>
        /// <param name="end">конец последовательности</param>
        /// <param name="step">шаг</param>
        /// <param name="beginPrefix">префикс начала</param>
        /// <param name="endPrefix">префикс конца</param>
        /// <param name="valueStep">доавваляет значения</param>
        ///  <returns></returns>
        ComboBoxEditor fillCb(ComboBoxEditor cb, int begin, int end, int step, string beginPrefix, string endPrefix, int valueStep)
        {
            // A positive step builds an ascending list from begin that stops once i passes end.
            // Any other step goes to the else branch, which counts down from begin to end.
            if (step > 0)
            {
                for (int i = begin; i <= end; i = i + step)
                {
                    ListItem li = new ListItem();
                    // The item text depends on endPrefix, and only the four suffixes tested here
                    // set it. With any other suffix the item's Text stays as ListItem creates it.
                    if (endPrefix == "")
                    {
                        li.Text = beginPrefix + i.ToString() + endPrefix;
                    }
                    else if (endPrefix == " °C")
                    {
                        li.Text = beginPrefix + i.ToString() + endPrefix;
                    }
                    else if (endPrefix == " мин.")
                    {
                        // Minutes are split into hours and a remainder. i = 90 gives hour 1 and
                        // the text beginPrefix + "1 ч.30 мин.". Below 60 the hour part is left
                        // out, so i = 45 gives "45 мин.".
                        var hour = i / 60;
                        li.Text = beginPrefix + (hour == 0 ? "" : hour + " ч.") + (i - hour * 60).ToString() + endPrefix;
                    }
                    else if (endPrefix == " сек.")
                    {
                        li.Text = beginPrefix + i.ToString() + endPrefix;
                    }
                    // When valueStep is not -1, the values are a running counter that starts at
                    // valueStep and does not depend on i. For example, begin 0, step 5 and
                    // valueStep 0 give values 0, 1, 2 for the texts 0, 5, 10. When valueStep is -1
                    // the value is i itself.
                    if (valueStep != -1)
                    {
                        li.Value = valueStep;
                        valueStep++;
                    }
                    else
                    {
                        li.Value = i;
                    }
                    cb.Items.Add(li);
                }
            }
            else
            {
                // The descending branch ignores valueStep and the minute formatting. Every item
                // gets the text beginPrefix + i + endPrefix and the value i, so begin 0, end -10,
                // step -5 yields 0, -5, -10.
                for (int i = begin; i >= end; i = i + step)
                {
                    ListItem li = new ListItem();
                    li.Text = beginPrefix + i.ToString() + endPrefix;
                    li.Value = i;
                    cb.Items.Add(li);
                }
            }
            // Items are appended to the editor that was passed in, and that same editor is
            // returned; the code does not clear existing items first.
            return cb;
        }
        /// <summary>
        ///  заполнения грида с помощью ComboBoxEditor
        /// </summary>
        /// <param name="cb">объект для заполнения</param>
        /// <param name="begin">начало последовательности</param>
        /// <param name="end">конец последовательности</param>
        /// <param name="valueStep">доавваляет значения</param>
        ///  <returns></returns>
        ///  koeff - коэффициент, на который умножается конечное значение
        ComboBoxEditor fillCbKoeff(ComboBoxEditor cb, int begin, int end, int koeff, string beginPrefix, string endPrefix, int valueStep)
        {
            // koeff is the loop increment, like step in fillCb, but there is only an ascending
            // loop from begin to end.
            for (int i = begin; i <= end; i = i + koeff)
            {
                ListItem li = new ListItem();
                // Only "", " мин." and " сек." set the text here; there is no " °C" branch as
                // there is in fillCb.
                if (endPrefix == "")
                {
                    li.Text = beginPrefix + i.ToString() + endPrefix;
                }
                else if (endPrefix == " мин.")
                {
                    // The minute text is built from valueStep * 5, not from i, so it follows the
                    // value counter. valueStep 13 gives 65 minutes, hour 1 and the text "1 ч.5
                    // мин.".
                    var hour = (valueStep * 5) / 60;
                    li.Text = beginPrefix + (hour == 0 ? "" : hour + " ч.") + (valueStep * 5 - hour * 60).ToString() + endPrefix;
                }
                else if (endPrefix == " сек.")
                {
                    li.Text = beginPrefix + i.ToString() + endPrefix;
                }
                // Values are numbered as in fillCb. valueStep is incremented after the " мин."
                // text has used it, so the next item shows five more minutes.
                if (valueStep != -1)
                {
                    li.Value = valueStep;
                    valueStep++;
                }
                else
                {
                    li.Value = i;
                }
                cb.Items.Add(li);
            }
            return cb;
        }
        /// <summary>
        ///  // Метод добавление типа и номера 
        /// </summary>
        /// <param name="nummZone">номер шлейфа</param>
        /// <param name="deviceIndex">тип устройства</param>
        /// <param name="adress">адрес устройства</param>
        void AddDeviceRR(int nummZone, int deviceIndex, int adress)
        {
            // The three slot fields are written before the type lookup. If the lookup or a later
            // refresh throws, the catch returns silently and those fields stay changed.
            try
            {
                // adress indexes pribor._arrRR directly. An out-of-range address throws here and
                // lands in the catch before anything is written.
                pribor._arrRR[adress]._addressDevice = adress;
                pribor._arrRR[adress]._typeDevice = deviceIndex;
                pribor._arrRR[adress]._nummLine = nummZone;
                // Finds the type descriptor whose _typeDevice equals deviceIndex, so that its name
                // and sub type can be copied into the slot.
                var device = pribor._arrTypeDevice.Find(typeDevice =>
                {
                    if (typeDevice._typeDevice == deviceIndex)
                    {
                        return true;
                    }
                    return false;
                });
                pribor._arrRR[adress]._nameDevice = device._nameDevice;
                pribor._arrRR[adress]._subType = device._subType;
                // After the slot changes, this refreshes the device list grid, recolours the zone
                // and device validation, and updates which controls are enabled.
                fillGridHSListDevice();
                validDeviceZoneChangeColor(true, true);
                EnabledP();
            }
            catch
            {
                return;
            }
        }
        /// <summary>
        ///  // Метод удаления устройства
        /// </summary>
        void DelDeviceRR()
        {
            try
            {
                // Each entry of arrDelDevice is an index into _arrRR, and 255 marks an unused
                // entry that is skipped. Deleting only sets _typeDevice to -1; the address, line
                // and name stay in the slot.
                for (int i = 0; i < arrDelDevice.Length; i++)
                {
                    if (arrDelDevice[i] != 255)
                        pribor._arrRR[arrDelDevice[i]]._typeDevice = -1;
                }
                // Both grids are refilled only after all slots have been marked, and then the
                // validation colours and enabling are updated.
                fillGridDeviceZone();
                fillGridHSListDevice();
                validDeviceZoneChangeColor(true, true);
                EnabledP();
            }
            catch 
            {
                return;
            }
        }
        /// <summary>
        ///  // Метод удаления прибора
        /// </summary>
        /// <param name="idPr">код прибора из базы данных</param>
        void deletePribor(int idPr)
        {
            try
            {
                // Removes the device row and then its rows in eight parameter tables keyed by
                // IdPribor. The statements run one after another, so if one throws, the catch
                // returns and the later deletes are skipped.
                Func.getUpdateDb(conn, "delete from Pribors where Id = " + idPr);
                Func.getUpdateDb(conn, "delete from genParamm where IdPribor = " + idPr);
                Func.getUpdateDb(conn, "delete from KeyParamm where IdPribor = " + idPr);
                Func.getUpdateDb(conn, "delete from KeyAttribute where IdPribor = " + idPr);
                Func.getUpdateDb(conn, "delete from KommGSMParamm where IdPribor = " + idPr);
                Func.getUpdateDb(conn, "delete from LineParamm where IdPribor = " + idPr);
                Func.getUpdateDb(conn, "delete from UsersParamm where IdPribor = " + idPr);
                Func.getUpdateDb(conn, "delete from NameZone where IdPribor = " + idPr);
                Func.getUpdateDb(conn, "delete from DevParamm where IdPribor = " + idPr);
            }
            catch
            {
                return;
            }

        }

        /// <summary>
        /// добавление ключа в БД и массив с ключами
        /// </summary>
        /// <param name="b"></param>
        /// <param name="type"></param>
        void AddKeyinDB(byte[] b, int type)
        {
            // kPartition stays -1, and no key is added, when the key already exists or no
            // partition can be chosen.
            int kPartition = -1;
            // Besides searching, FindKeyinDB highlights an existing match. For types other than 3
            // it also reverses b in place, so the bytes encoded further down are in reversed
            // order.
            if (FindKeyinDB(b, type) == -1)
            {
                // если пользователь выбрал раздел (в левом верхнем выпадающем списке) на который перетащить ключи 
                if (DGVPartition.RowsHierarchy.SelectedItems.Length != 0)
                {
                    // Partition choice order: the selected row header first, then the row of the
                    // first selected cell, and only then the fallback search.
                    kPartition = DGVPartition.RowsHierarchy.SelectedItems[0].ItemIndex;
                }
                else if (DGVPartition.CellsArea.SelectedCells.Length != 0)
                {
                    kPartition = DGVPartition.CellsArea.SelectedCells[0].RowItem.ItemIndex;
                }
                else
                {
                    // если пользователь не выбрал раздел, присылаем индекс раздела 
                    kPartition = pribor._arrPartition.FindIndex(part =>
                            {
                                // Fallback: the first partition for which Func.comparArrInt,
                                // comparing its _arrZone against an array of twelve zeros, returns
                                // false.
                                if (!Func.comparArrInt(part._arrZone, new int[12]))
                                    return true;
                                return false;
                            });
                }
                if (kPartition != -1)
                {
                    // findLeerKey supplies the _arrKey slot that receives the new key.
                    int nummKey = findLeerKey();
                    string noCodeKey = "";
                    if (type == 3)
                    {
                        // Type 3 keys carry their code in bytes 2 to 6 as hex digits. The ten hex
                        // characters are read backwards and every 'F' is dropped. For example,
                        // bytes 21 43 FF FF FF give "2143FFFFFF", which reversed without F is
                        // "3412".
                        string result = BitConverter.ToString(b, 2, 5).Replace("-", "");
                        for (int i = result.Length - 1; i >= 0; i--)
                        {
                            if (result[i].ToString() !="F")
                            {
                                noCodeKey = noCodeKey + result[i];
                            }
                        }
                        // The decoded code must lie between 1000 and 99999999 inclusive. Outside
                        // that range a message is shown and the method returns before actionKey is
                        // reset at the end.
                        if (long.Parse(noCodeKey) > 99999999)
                        {
                            MessageBox.Show("Пароль не может быть больше 99 999 999", nameProgramms);
                            return;
                        }
                        if (long.Parse(noCodeKey) < 1000)
                        {
                            MessageBox.Show("Пароль не может быть меньше 1 000", nameProgramms);
                            return;
                        }
                    }
                    else
                    {
                        // Other types store the whole array as uppercase hex with no separators,
                        // two characters per byte.
                        noCodeKey = BitConverter.ToString(b, 0, b.Length).Replace("-", "");
                    }
                    // _tma is set to 1, which FindKeyinDB treats as a live slot because it is not
                    // -1. _partition is stored one-based, so grid row 0 becomes partition 1.
                    pribor._arrKey[nummKey]._tmk = noCodeKey;
                    pribor._arrKey[nummKey]._tma = 1;
                    pribor._arrKey[nummKey]._tml = 0;
                    pribor._arrKey[nummKey]._partition = kPartition + 1;
                    pribor._arrKey[nummKey]._typeKey = type;
                    fillGridKey();
                    // The new key's number is nummKey + 1. The _arrKey index found here is then
                    // used directly as the grid row index, so the grid row order must follow
                    // _arrKey order.
                    int item = pribor._arrKey.FindIndex(key =>
                     {
                         if (key._nummKey == (nummKey + 1))
                         {
                             return true;
                         }
                         return false;
                     });
                    GridCellStyle cellStyle;
                    // Every row is first reset to a white fill, clearing any red highlight left by
                    // FindKeyinDB, and only then is the new row selected.
                    cellStyle = GridTheme.GetDefaultTheme(DGVKey.VIBlendTheme).GridCellStyle;
                    cellStyle.FillStyle = new FillStyleSolid(Color.White);
                    cellStyle.FillStyleSelected = new FillStyleSolid(Color.White);
                    for (int i = 0; i < DGVKey.RowsHierarchy.Items.Count; i++)
                    {
                        DGVKey.CellsArea.SetCellDrawStyle(DGVKey.RowsHierarchy.Items[i], cellStyle);
                    }
                    // The current selection is cleared so that only the new key's row stays
                    // selected and is scrolled into view.
                    HierarchyItem[] selectedItems = DGVKey.RowsHierarchy.SelectedItems;
                    foreach (HierarchyItem selectedItem in selectedItems)
                    {
                        DGVKey.RowsHierarchy.UnSelectItem(selectedItem);
                    }
                    DGVKey.RowsHierarchy.Items[item].Selected = true;
                    DGVKey.EnsureVisible(DGVKey.RowsHierarchy.Items[item]);
                    DGVKey.Refresh();
                }
            }
            // actionKey is cleared whenever the add-key dialog is hidden, whether or not a key was
            // added.
            if (msBoxAddKey._isHide)
                actionKey = "";
        }
        /// <summary>
        ///  Метод удаления ключа в базе данных
        /// </summary>
        void deleteKeyInDB()
        {
            // selectRow is an _arrKey index taken from the row caption minus one. It is used only
            // when no check box is ticked.
            int selectRow = selectedRowGrid(DGVKey);
            int countSelectRow = checkBoxGrid(DGVKey, 0);
            if (countSelectRow != 0)
            {
                string msg = "";
                if (countSelectRow == 1)
                {
                    // For a single ticked row, the prompt shows the value in column 1 of that row.
                    int selectRRow = -1;
                    for (int i = 0; i < DGVKey.RowsHierarchy.Items.Count; i++)
                    {
                        CheckBoxEditor cb = (CheckBoxEditor)DGVKey.CellsArea.GetCellEditor(DGVKey.RowsHierarchy.Items[i], DGVKey.ColumnsHierarchy.Items[0]);
                        if (Convert.ToBoolean(cb.EditorValue))
                        {
                            selectRRow = i;
                            break;
                        }
                    }
                    if (selectRRow != -1)
                    {
                        msg = "Вы действительно хотите удалить ключ '" + DGVKey.CellsArea.GetCellValue(DGVKey.RowsHierarchy.Items[selectRRow], DGVKey.ColumnsHierarchy.Items[1]).ToString() + "'?";
                    }
                }
                else
                {
                    msg = "Вы действительно хотите удалить ключ? (" + countSelectRow + "шт.)";
                }
                DialogResult result = MessageBox.Show(msg, nameProgramms, MessageBoxButtons.YesNo);
                if (result == DialogResult.Yes)
                {
                    // Each ticked row is cleared through its caption: caption "7" maps to
                    // _arrKey[6]. Clearing sets _tma to -1, so FindKeyinDB no longer matches the
                    // slot, and empties the code, description and partition.
                    for (int i = 0; i < DGVKey.RowsHierarchy.Items.Count; i++)
                    {
                        CheckBoxEditor cb = (CheckBoxEditor)DGVKey.CellsArea.GetCellEditor(DGVKey.RowsHierarchy.Items[i], DGVKey.ColumnsHierarchy.Items[0]);
                        if (Convert.ToBoolean(cb.EditorValue))
                        {
                            pribor._arrKey[Convert.ToInt32(DGVKey.RowsHierarchy.Items[i].Caption) - 1]._tma = -1;
                            pribor._arrKey[Convert.ToInt32(DGVKey.RowsHierarchy.Items[i].Caption) - 1]._def = "";
                            pribor._arrKey[Convert.ToInt32(DGVKey.RowsHierarchy.Items[i].Caption) - 1]._tmk = "";
                            pribor._arrKey[Convert.ToInt32(DGVKey.RowsHierarchy.Items[i].Caption) - 1]._partition = -1;
                        }
                    }
                    // checkOverflow runs first, and then the grid is rebuilt from the changed
                    // array.
                    checkOverflow();
                    fillGridKey();
                }
            }
            else
            {
                // When nothing is ticked, only the selected row is deleted, after a prompt that
                // shows its stored code.
                if (selectRow != -1)
                {
                    if (MessageBox.Show("Вы действительно хотите удалить ключ '" + pribor._arrKey[selectRow]._tmk + "'?", nameProgramms, MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        pribor._arrKey[selectRow]._tma = -1;
                        pribor._arrKey[selectRow]._def = "";
                        pribor._arrKey[selectRow]._tmk = "";
                        checkOverflow();
                        fillGridKey();
                    }
                }
            }
        }
        /// <summary>
        /// проиводится поиск тма ключа по введеному (текущий режим - add - добавления), поиск осуществляется по подходящим, введенному ключу 
        /// в последствии подходящие строки подсвечиваются красным и выделяются в UI  
        /// </summary>
        /// <param name="b">8-байт ключ (байт0-код ключа, байт1- код типа ключа, байты2-6- шестнадцатиричное значение ключа, байты7- не используется)</param>
        /// <param name="type">тип ключа, приходит с метода-вызова numberSet</param>
        /// <returns>res - номер в базе данных</returns>
        int FindKeyinDB(byte[] b, int type)
        {
            // The info label is cleared on every call, so it shows a message only when a match is
            // found.
            vLabelInfoKey.Text = "";
            string strCurrentIdentif= "";
            // Type 3 identifiers are decoded exactly as in AddKeyinDB, so that they compare equal
            // to the stored _tmk strings.
            if (type == 3)
            {
                string key = BitConverter.ToString(b, 2, 5).Replace("-", "");
                for (int i = key.Length - 1; i >= 0; i--)
                {
                    if (key[i].ToString() !="F")
                    {
                        strCurrentIdentif = strCurrentIdentif +  key[i];
                    }
                }
            }
            else
            {
                // Array.Reverse changes the caller's array. The hex is then taken from the
                // reversed bytes, so 01 02 03 gives "030201".
                Array.Reverse(b);
                strCurrentIdentif = BitConverter.ToString(b, 0, b.Length).Replace("-", "");
            }
            // Matches on the stored code among live slots only; slots with _tma of -1 never match.
            // res is the _arrKey index, or -1 when there is no match.
            int res = pribor._arrKey.FindIndex(
                key =>
                {
                    if (key._tmk == strCurrentIdentif && key._tma !=-1)
                    {
                        return true;
                    }
                    return false;
                });
            GridCellStyle cellStyle;
            cellStyle = GridTheme.GetDefaultTheme(DGVKey.VIBlendTheme).GridCellStyle;
            cellStyle.FillStyle = new FillStyleSolid(Color.White);
            cellStyle.FillStyleSelected = new FillStyleSolid(Color.White);
            // All rows are reset to white before any new highlight, so at most one row is red
            // after the call.
            for (int i = 0; i < DGVKey.RowsHierarchy.Items.Count; i++)
            {
                DGVKey.CellsArea.SetCellDrawStyle(DGVKey.RowsHierarchy.Items[i], cellStyle);
            }
            if (res != -1)
            {
                cellStyle = GridTheme.GetDefaultTheme(DGVKey.VIBlendTheme).GridCellStyle;
                cellStyle.FillStyle = new FillStyleSolid(Color.Red);
                cellStyle.FillStyleSelected = new FillStyleSolid(Color.Red);
                // The label text depends on the mode held in actionKey. Other modes highlight the
                // row without showing a message.
                switch(actionKey)
                {
                    case "addKey":
                        {
                            vLabelInfoKey.Text = "Ключ уже имеется в системе.";
                            break;
                        }
                    case "findKey":
                        {
                            vLabelInfoKey.Text = "Ключ найден в системе.";
                            break;
                        }
                        default:
                    {
                        break;
                    }
                }
                int item = -1;
                // The grid row is found by comparing each caption with the key's _nummKey. The
                // loop keeps the last match, and item stays -1 when the key is not in the grid.
                for(int i=0; i < DGVKey.RowsHierarchy.Items.Count;i++)
                {
                    if (Convert.ToInt32(DGVKey.RowsHierarchy.Items[i].Caption) ==  pribor._arrKey[res]._nummKey)
                    {
                        item = i;
                    }
                }
                if (item != -1)
                {
                    DGVKey.CellsArea.SetCellDrawStyle(DGVKey.RowsHierarchy.Items[item], cellStyle);
                    HierarchyItem[] selectedItems = DGVKey.RowsHierarchy.SelectedItems;
                    foreach (HierarchyItem selectedItem in selectedItems)
                    {
                        DGVKey.RowsHierarchy.UnSelectItem(selectedItem);
                    }
                    DGVKey.RowsHierarchy.Items[item].Selected = true;
                    DGVKey.EnsureVisible(DGVKey.RowsHierarchy.Items[item]);
                    DGVKey.Refresh();
                }
            }
            // Returns the array index, not the grid row. AddKeyinDB adds a key only when this is
            // -1.
            return res;
        }
        /// <summary>
        /// Метод удаления пользователя в базе
        /// </summary>
        void deleteUserInDB()
        {
            // Here selectRow is a grid position, not an array index; the array slot is taken from
            // the row caption later.
            int selectRow = selectedRowGridRowIndex(DGVUsers);
            int countSelectRow = checkBoxGrid(DGVUsers, 0);
            if (countSelectRow != 0)
            {
                string msg = "";
                if (countSelectRow == 1)
                {
                    int selectRRow = -1;
                    for (int i = 0; i < DGVUsers.RowsHierarchy.Items.Count; i++)
                    {
                        CheckBoxEditor cb = (CheckBoxEditor)DGVUsers.CellsArea.GetCellEditor(DGVUsers.RowsHierarchy.Items[i], DGVUsers.ColumnsHierarchy.Items[0]);
                        if (Convert.ToBoolean(cb.EditorValue))
                        {
                            selectRRow = i;
                            break;
                        }
                    }
                    if (selectRRow != -1)
                    {
                        // The single-row prompt shows the user number taken from the row caption.
                        msg = "Вы действительно хотите удалить пользователя '" + Convert.ToInt32(DGVUsers.RowsHierarchy.Items[selectRRow].Caption) + "'?";
                    }
                }
                else
                {
                    msg = "Вы действительно хотите удалить пользователей в количестве: " + countSelectRow + " ?";
                }
                DialogResult result = MessageBox.Show(msg, nameProgramms, MessageBoxButtons.YesNo);
                if (result == DialogResult.Yes)
                {
                    // The loop advances only when a row is kept. RemoveAt shifts the next row into
                    // index i, so incrementing after a removal would skip that row.
                    for (int i = 0; i < DGVUsers.RowsHierarchy.Items.Count; )
                    {
                        CheckBoxEditor cb = (CheckBoxEditor)DGVUsers.CellsArea.GetCellEditor(DGVUsers.RowsHierarchy.Items[i], DGVUsers.ColumnsHierarchy.Items[0]);
                        if (Convert.ToBoolean(cb.EditorValue))
                        {
                            // In the ticked-rows path only the phone number is cleared. The
                            // caption minus one gives the _arrUsers slot.
                            pribor._arrUsers[Convert.ToInt32(DGVUsers.RowsHierarchy.Items[i].Caption) - 1]._NumberPhone = "";
                            DGVUsers.RowsHierarchy.Items.RemoveAt(i);
                        }
                        else
                        {
                            i++;
                        }
                    }
                    checkOverflow();
                }
            }
            else
            {
                if (selectRow != -1)
                {
                    // The caption is a one-based user number, so caption 3 maps to _arrUsers[2].
                    int selectRRow = Convert.ToInt32(DGVUsers.RowsHierarchy.Items[selectRow].Caption);
                    if (MessageBox.Show("Вы действительно хотите удалить пользователя '" + selectRRow + "'?", nameProgramms, MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        // This path resets every listed user field to an empty value: phone and
                        // password become empty, _Canal 255, _IdLine 4095, _IdKey -1, and the rest
                        // 0.
                        pribor._arrUsers[selectRRow - 1]._NumberPhone = "";
                        pribor._arrUsers[selectRRow - 1]._Canal = 255;
                        pribor._arrUsers[selectRRow - 1]._Event = 0;
                        pribor._arrUsers[selectRRow - 1]._IdLine = 4095;
                        pribor._arrUsers[selectRRow - 1]._IdKey = -1;
                        pribor._arrUsers[selectRRow - 1]._NotSendTM = 0;
                        pribor._arrUsers[selectRRow - 1]._Password = "";
                        pribor._arrUsers[selectRRow - 1]._SettingSMS = 0;
                        pribor._arrUsers[selectRRow - 1]._TimeDialing = 0;
                        pribor._arrUsers[selectRRow - 1]._FailtGSM = 0;
                        // The row is removed from the grid directly instead of refilling the grid,
                        // and then checkOverflow runs.
                        DGVUsers.RowsHierarchy.Items.RemoveAt(selectRow);
                        checkOverflow();
                    }
                }
            }
        }
        /// <summary>
        /// Общее количество чекнутых записей в таблице
        /// </summary>
        /// <param name="dgv">таблица</param>
        /// <param name="columnIndex">колонка</param>
        /// <returns>количество </returns>
        int checkBoxGrid(vDataGridView dgv, int columnIndex)
        {
            // Counts the rows whose check box in the first column has a true EditorValue. A null
            // value converts to false, so an unset box is not counted. The cast throws if that
            // cell's editor is not a CheckBoxEditor.
            int countSelectRow = 0;
            for (int i = 0; i < dgv.RowsHierarchy.Items.Count; i++)
            {
                CheckBoxEditor cb = (CheckBoxEditor)dgv.CellsArea.GetCellEditor(dgv.RowsHierarchy.Items[i], dgv.ColumnsHierarchy.Items[0]);
                if (Convert.ToBoolean(cb.EditorValue))
                {
                    countSelectRow++;
                }


            }
            return countSelectRow;
        }
        /// <summary>
        /// выделение выбранной строки при клике в таблице, получение 
        /// </summary>
        /// <param name="dgv">таблица</param>
        /// <returns>индекс строки</returns>
        int selectedRowGridRowIndex(vDataGridView dgv)
        {
            // Returns the grid position of the selected row. The first selected row header wins;
            // otherwise the row of the first selected cell is used; otherwise the result is -1.
            int selectRowRRow = -1;
            if (dgv.RowsHierarchy.SelectedItems.Length != 0)
            {
                selectRowRRow = dgv.RowsHierarchy.SelectedItems[0].ItemIndex;
            }
            if (selectRowRRow == -1 && dgv.CellsArea.SelectedCells.Length != 0)
            {
                selectRowRRow = dgv.CellsArea.SelectedCells[0].RowItem.ItemIndex;
            }
            return selectRowRRow;
        }
        /// <summary>
        /// Uses the same selection order as selectedRowGridRowIndex but returns the row caption
        /// minus one, which is the array slot: caption "12" gives 11. Returns -1 when nothing is
        /// selected.
        /// </summary>
        int selectedRowGrid(vDataGridView dgv)
        {
            int selectRowRRow = -1;
            if (dgv.RowsHierarchy.SelectedItems.Length != 0)
            {
                selectRowRRow = Convert.ToInt32(dgv.RowsHierarchy.SelectedItems[0].Caption) - 1;
            }
            if (selectRowRRow == -1 && dgv.CellsArea.SelectedCells.Length != 0)
            {
                selectRowRRow = Convert.ToInt32(dgv.CellsArea.SelectedCells[0].RowItem.Caption) - 1;
            }
            return selectRowRRow;
        }
        /// <summary>
        ///  Проверка пустых разделов
        ///  </summary>
        ///  <returns> Возвращает строку ключа, в которой отсутствует раздел </returns>
        int validateEmptyPartition(int paramm, int row, int column)
        {
            // Returns -1 unless paramm is 0 and the KeyParamm row at Position row has every Line
            // column equal to 0 except the one at index column.
            int result = -1;
            if (paramm == 0)
            {
                string zero = "";
                // Builds the condition for Line0 to Line11, skipping column. column 2 gives " and
                // Line0=0 and Line1=0 and Line3=0" and so on up to Line11.
                for (int i = 0; i < 12; i++)
                {
                    if (i != column)
                    {
                        zero += " and Line" + i + "=0";
                    }
                }
                DataView dv = Func.getSelectDb(conn, "select * from KeyParamm where [Position]= " + row + " and IdPribor = " + idPriborDB + zero);
                if (dv.Count != 0)
                {
                    DataView dvAtt = Func.getSelectDb(conn, "select * from KeyAttribute where IdPribor = " + idPriborDB);
                    // Sorting by IdPartition lets DataView.Find search on that column; it returns
                    // the index of a matching row or -1. The result is that key's SortKey, which
                    // is its slot number in the key area of dataSettings.
                    dvAtt.Sort = "IdPartition asc";
                    int numbStorka = dvAtt.Find(row);
                    if (numbStorka != -1)
                    {
                        result = Convert.ToInt32(dvAtt[numbStorka]["SortKey"]);
                    }
                }

            }
            return result;
        }
        /// <summary>
        /// Получение первого не пустого раздела
        /// </summary>
        /// <returns> номер ряда в бд</returns>
        int getOneNotEmptyPartition()
        {
            // The condition requires all twelve Line columns to be 0.
            int result = -1;
            string zero = "";
            for (int i = 0; i < 12; i++)
            {
                zero += " and Line" + i + "=0";
            }
            // Returns the first Position below countZone that has no all-zero row for this device,
            // or -1 if every position has one. A null DataView skips that position.
            for (int i = 0; i < countZone; i++)
            {
                DataView dv = Func.getSelectDb(conn, "select * from KeyParamm where [Position]= " + i + " and IdPribor = " + idPriborDB + zero);
                if (dv != null && dv.Count == 0)
                {
                    result = i;
                    return result;
                }
            }
            return result;
        }
        /// <summary>
        /// Проверка на наличие GSMКоммуникатора (bool res = false) 
        /// </summary>
        /// <returns></returns>
        bool validateExistGSMKomm()
        {
            bool res = false;
            // True only when the byte at offset 3408 equals 121; 0, 255 and any other value give
            // false.
            if (dataSettings[3408] == 0 || dataSettings[3408] == 255)
            {
                res = false;
            }
            else if (dataSettings[3408] == 121)
            {
                res = true;
            }
            return res;
        }

        /// <summary>
        /// Проверка на наличие RRКоммуникатора (bool res = false) 
        /// </summary>
        /// <returns></returns>
        bool validateExistRRKomm()
        {
            bool res = false;
            // Unlike validateExistGSMKomm, any byte at offset 3440 other than 0 or 255 counts as
            // present.
            if (dataSettings[3440] == 0 || dataSettings[3440] == 255)
            {
                res = false;
            }
            else
            {
                res = true;
            }
            return res;
        }
        /// <summary>
        /// Проверка тех, кто отключен (у кого есть записи с "любой раздел" в бд интегратора) - есть "расширитель" которые работают по правилу "любой раздел" - для них включаем умолчальный раздел, чтобы пользователь мог переназначить раздел в интеграторе - обновить базу данных интегратора
        /// </summary>
        void EmptyOhrDev()
        {
            // The RIGHT JOIN, filtered on ЗОНА.КОД_ПРИБОРА, selects sensors with type codes 6, 7
            // or 1 in the zones of this device.
            DataView dv = Func.getSelectDb(connIntegr, "SELECT ДАТЧИК.КОД_ДАТЧИКА, ЗОНА.КОД_ПРИБОРА, ДАТЧИК.КОД_ТИПА_ДАТЧИКА FROM ДАТЧИК RIGHT JOIN ЗОНА ON ДАТЧИК.КОД_ЗОНЫ = ЗОНА.КОД_ЗОНЫ WHERE ДАТЧИК.КОД_ТИПА_ДАТЧИКА in (6,7,1) AND ЗОНА.КОД_ПРИБОРА=" + idPriborDB);
            // cbP is disabled when any such sensor exists, and enabled otherwise, including when
            // the query returns null.
            if (dv != null && dv.Count != 0)
            {
                cbP.Enabled = false;
            }
            else
            {
                cbP.Enabled = true;
            }
        }
        /// <summary>
        /// метод перевода из формата БД в массив с байтами
        /// </summary>
        void convertKeyToBytes()
        {
            // Each KeyAttribute row is written as a 16-byte record at 1024 + SortKey * 16 in
            // dataSettings, so SortKey 2 covers offsets 1056 to 1071.
            DataView dv = Func.getSelectDb(conn, "select * from KeyAttribute where IdPribor = " + idPriborDB);
            foreach (DataRowView dr in dv)
            {
                int start = 1024 + Convert.ToInt32(dr["SortKey"]) * 16;
                DataView dvKey = Func.getSelectDb(conn, "select * from KeyParamm where IdPribor = " + idPriborDB + " and [Position] = " + Convert.ToInt32(dr["IdPartition"]));
                byte[] keyRecord = new byte[16];
                // An empty Identif leaves the record all zeros, and that record still overwrites
                // its slot.
                if (dr["Identif"].ToString().Length > 0)
                {
                    // Identif must hold at least 14 hex characters. Each pair becomes one of bytes
                    // 0 to 6, so a leading "0A" gives byte 0 = 10.
                    for (int i = 0; i < 7; i++)
                    {
                        byte chislo = (byte)int.Parse(dr["Identif"].ToString().Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber);
                        keyRecord[i] = chislo;
                    }
                    // Byte 7 of the record holds the Attribute column.
                    keyRecord[7] = (byte)Convert.ToInt32(dr["Attribute"]);
                    // Zone values go into bytes 8 and 9, eight per byte: zoneIndex 10 is byte 9,
                    // bit position 2. Positions at or beyond countZone are skipped. The values
                    // come from the first KeyParamm row at Position IdPartition, so such a row
                    // must exist or dvKey[0] throws.
                    int zoneIndex = 0;
                    for (int j = 8; j <= 9; j++)
                    {
                        for (int k = 0; k <= 7; k++)
                        {
                            if (zoneIndex < countZone)
                            {
                                keyRecord[j] = Func.getByteFromInt(keyRecord[j], Convert.ToInt32(dvKey[0]["Line" + zoneIndex]), k);
                            }
                            zoneIndex++;
                        }
                    }
                }
                // Bytes 10 to 15 stay zero in every record written here.
                Array.Copy(keyRecord, 0, dataSettings, start, keyRecord.Length);
            }
        }

        /// <summary>
        /// метод перевода ключей из БД 
        /// </summary>
        void convertKeyToDB()
        {
            // Key records are read in slot order 0 to 63, and i becomes the SortKey of the
            // inserted row.
            ArrayList zoneMasks = new ArrayList();
            for (int i = 0; i < 64; i++)
            {
                int start = 1024 + i * 16;
                byte[] fullArr = new byte[16];
                Array.Copy(dataSettings, start, fullArr, 0, fullArr.Length);
                // Byte 7 selects the handling. 3 stores the identifier with partition 0; 0 or 255
                // store an empty row; any other value stores the identifier and a zone mask.
                int att = Convert.ToInt32(fullArr[7]);
                if (att != 3)
                {
                    int findAttchInArr = -1;
                    switch (att)
                    {
                        case 255:
                        case 0:
                            {
                                // Empty slots still get a KeyAttribute row, so every slot from 0
                                // to 63 has one.
                                Func.getUpdateDb(conn, "insert into KeyAttribute(Identif,IdPribor, SortKey, IdPartition, Attribute)values('', " + idPriborDB + "," + i + ",0, 0)");
                                break;
                            }
                        default:
                            {
                                // Bytes 0 to 6 become 14 hex characters, the reverse of the
                                // parsing in convertKeyToBytes.
                                string Identif = BitConverter.ToString(fullArr, 0, 7).Replace("-", "");
                                byte[] arrByteLine = new byte[4];
                                // Bytes 8 to 11 form the mask used for grouping, but only bytes 8
                                // and 9 are turned into Line columns.
                                Array.Copy(fullArr, 8, arrByteLine, 0, 4);
                                int maskIndex = 0;
                                // zoneMasks collects the distinct masks in the order they are first
                                // seen. The index of a mask in zoneMasks becomes the [Position] of its
                                // KeyParamm row and the IdPartition of the key, so keys with
                                // identical masks point to the same row.
                                if (zoneMasks.Count != 0)
                                {
                                    foreach (byte[] knownMask in zoneMasks)
                                    {
                                        // The scan has no break, but since zoneMasks holds only
                                        // distinct masks, at most one of them matches.
                                        if (Func.comparArr(arrByteLine, knownMask) == true) { findAttchInArr = maskIndex; }
                                        maskIndex++;
                                    }
                                    if (findAttchInArr == -1)
                                    {
                                        findAttchInArr = zoneMasks.Count;
                                        zoneMasks.Add(arrByteLine);

                                        // Each of the first countZone positions becomes a "LineN =
                                        // value" assignment, with value from
                                        // Func.getIntFromByte(arrByteLine[j], k, 1). A comma
                                        // follows every assignment except Line(countZone-1), so
                                        // countZone 3 gives "Line0 = a, Line1 = b, Line2 = c".
                                        int zoneIndex = 0;
                                        string lineValues = "";
                                        for (int j = 0; j <= 1; j++)
                                        {
                                            for (int k = 0; k < 8; k++)
                                            {
                                                if (zoneIndex < countZone)
                                                {
                                                    lineValues += "Line" + zoneIndex + " = " + Func.getIntFromByte(arrByteLine[j], k, 1) + ((zoneIndex != (countZone - 1)) ? ", " : "");
                                                }
                                                zoneIndex++;
                                            }
                                        }
                                        // This is an UPDATE, so a KeyParamm row must already exist
                                        // at that Position for this device; otherwise no row is
                                        // changed.
                                        Func.getUpdateDb(conn, "update KeyParamm set " + lineValues + " where [Position] = " + findAttchInArr + " and IdPribor = " + idPriborDB);
                                    }
                                }
                                else
                                {
                                    // The first mask seen always takes Position 0.
                                    zoneMasks.Add(arrByteLine);
                                    findAttchInArr = 0;
                                    // Builds the same LineN list as in the branch above, this time
                                    // for Position 0.
                                    int zoneIndex = 0;
                                    string lineValues = "";
                                    for (int j = 0; j <= 1; j++)
                                    {
                                        for (int k = 0; k < 8; k++)
                                        {
                                            if (zoneIndex < countZone)
                                            {
                                                lineValues += "Line" + zoneIndex + " = " + Func.getIntFromByte(arrByteLine[j], k, 1) + ((zoneIndex != (countZone - 1)) ? ", " : "");
                                            }
                                            zoneIndex++;
                                        }
                                    }
                                    Func.getUpdateDb(conn, "update KeyParamm set " + lineValues + " where [Position] = " + findAttchInArr + " and IdPribor = " + idPriborDB);
                                }
                                // The key row stores its slot i as SortKey and the mask's position
                                // as IdPartition. convertKeyToBytes later uses IdPartition to find
                                // the Line values.
                                Func.getUpdateDb(conn, "insert into KeyAttribute(Identif,IdPribor, SortKey, IdPartition, Attribute)values('" + Identif + "', " + idPriborDB + "," + i + "," + findAttchInArr + ", " + att + ")");
                                break;
                            }
                    }
                }
                else
                {
                    // Attribute 3 keeps the identifier but always uses partition 0 and writes no
                    // mask.
                    string Identif = BitConverter.ToString(fullArr, 0, 7).Replace("-", "");
                    Func.getUpdateDb(conn, "insert into KeyAttribute(Identif,IdPribor, SortKey, IdPartition, Attribute)values('" + Identif + "', " + idPriborDB + "," + i + ", 0, " + att + ")");

                }
            }
        }
    }
}
