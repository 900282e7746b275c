/*
 * Builds the VIBlend grids on this form and fills them from the shared pribor object, using
 * connIntegr, countZone, verDB and typeRRPribor. Each createGrid method clears its grid and adds
 * column and row headers; some also fill cells or call a separate fill method. Field rows are
 * filled in a fixed pattern: pribor.controlField(z, 0, gridName, connIntegr) runs first, then
 * pribor.getTextParamm() is read, so the text depends on the call just before it.
 * fillGridGenParamm and the two icon methods write into rows and columns that a createGrid method
 * must already have added. The icon methods turn each zone line's fields into image keys in
 * imgListIconHS.
 */
using System;
using System.Windows.Forms;
using VIBlend.WinForms.DataGridView;
using VIBlend.WinForms.Controls;
using System.Data.OleDb;

namespace SettingPribors
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Rebuilds the general-parameter grid with one row per entry of pribor._arrFieldGen and
        /// one value column. It then shows or hides rows 10 to 12 depending on _isDBLavina, verDB
        /// and the SIM count of the first modem. The row indexes 9 to 12 used below require
        /// _arrFieldGen to have at least 13 entries, or Items[12] throws.
        /// </summary>
        private void createGridGenParamm()
        {
            DGVGenParamm.Clear();
            HierarchyItem mainColumnItem = DGVGenParamm.ColumnsHierarchy.Items.Add("Значение");
            // The value column takes whatever width the 350-wide row headers leave, so a 900-pixel
            // grid gives a 550-pixel value column.
            DGVGenParamm.ColumnsHierarchy.Items[0].Width = DGVGenParamm.Width - 350;

            int z = 0;
            foreach (arrFieldObj _arrField in pribor._arrFieldGen)
            {
                HierarchyItem mainRowItem1 = DGVGenParamm.RowsHierarchy.Items.Add(_arrField._name);
                mainRowItem1.Resizable = true;
                mainRowItem1.Width = 350;
                // z is both the field index and the row index, because rows are added in the same
                // order as _arrFieldGen. controlField must run before getTextParamm so that the
                // text read belongs to field z.
                pribor.controlField(z, 0, "DGVGenParamm", connIntegr);
                DGVGenParamm.CellsArea.SetCellValue(DGVGenParamm.RowsHierarchy.Items[z], DGVGenParamm.ColumnsHierarchy.Items[0], pribor.getTextParamm());
                // Rows 11 and 12 first get the generic text and are then overwritten with the two
                // SIM numbers. The last SetCellValue wins.
                if (z == 11)
                    DGVGenParamm.CellsArea.SetCellValue(DGVGenParamm.RowsHierarchy.Items[z], DGVGenParamm.ColumnsHierarchy.Items[0], pribor._nummSim1);
                if (z == 12)
                    DGVGenParamm.CellsArea.SetCellValue(DGVGenParamm.RowsHierarchy.Items[z], DGVGenParamm.ColumnsHierarchy.Items[0], pribor._nummSim2);
                z++;
            }
            //Дополнительные поля для ЛАВИНЫ
            if (pribor._isDBLavina == 1)
            {
                // Row 9 reports the _isDBLavina flag as text. When the flag is neither 1 nor 0,
                // row 9 and rows 10 to 12 are left as they were.
                DGVGenParamm.CellsArea.SetCellValue(DGVGenParamm.RowsHierarchy.Items[9], DGVGenParamm.ColumnsHierarchy.Items[0], "Да");
                // Before database version 632, rows 10 and 11 are shown and row 12 is hidden
                // whatever the SIM count.
                if (verDB < 632)
                {
                    DGVGenParamm.RowsHierarchy.Items[10].Hidden = false;
                    DGVGenParamm.RowsHierarchy.Items[11].Hidden = false;
                    DGVGenParamm.RowsHierarchy.Items[12].Hidden = true;
                }
                else if (verDB >= 632)
                {
                    DGVGenParamm.RowsHierarchy.Items[10].Hidden = false;
                    DGVGenParamm.RowsHierarchy.Items[11].Hidden = false;
                    // _arrModem[0] must be a ModemGSM, or the cast throws InvalidCastException. A
                    // SIM count of 2 shows row 12, 1 hides it, and 0 hides rows 11 and 12. Any
                    // other count leaves row 12's visibility unchanged.
                    if (((ModemGSM)pribor._arrModem[0])._CountSIM == 2)
                        DGVGenParamm.RowsHierarchy.Items[12].Hidden = false;
                    else if (((ModemGSM)pribor._arrModem[0])._CountSIM == 1)
                        DGVGenParamm.RowsHierarchy.Items[12].Hidden = true;
                    else if (((ModemGSM)pribor._arrModem[0])._CountSIM == 0)
                    {
                        DGVGenParamm.RowsHierarchy.Items[11].Hidden = true;
                        DGVGenParamm.RowsHierarchy.Items[12].Hidden = true;
                    }
                }
            }
            else if (pribor._isDBLavina == 0)
            {
                DGVGenParamm.CellsArea.SetCellValue(DGVGenParamm.RowsHierarchy.Items[9], DGVGenParamm.ColumnsHierarchy.Items[0], "Нет");
                DGVGenParamm.RowsHierarchy.Items[10].Hidden = true;
                DGVGenParamm.RowsHierarchy.Items[11].Hidden = true;
                DGVGenParamm.RowsHierarchy.Items[12].Hidden = true;
            }
            // Runs only after the cells and row visibility have been set.
            HideEditingControls();
        }

        /// <summary>
        /// Builds the zone-settings grid: three text columns, a "Параметры" group with seven icon
        /// subcolumns, a radio-device column, and one row per zone. It then hands off to fillGridHS
        /// to fill the cells.
        /// </summary>
        private void createGridHS()
        { 
            DGVSHParamm.Clear();
            DGVSHParamm.ColumnsHierarchy.Fixed = true;

            DGVSHParamm.ColumnsHierarchy.Items.Add("Тип зоны");
            DGVSHParamm.ColumnsHierarchy.Items[0].Width = 150;
            DGVSHParamm.ColumnsHierarchy.Items.Add("Раздел");
            DGVSHParamm.ColumnsHierarchy.Items[1].Width = 80;
            DGVSHParamm.ColumnsHierarchy.Items.Add("Описание");
            DGVSHParamm.ColumnsHierarchy.Items[2].Width = 175;
            // The group sits at column index 3. fillGridHSIcons and fillGridHSIconsOne address its
            // subcolumns as ColumnsHierarchy.Items[3].Items[j].
            HierarchyItem details = DGVSHParamm.ColumnsHierarchy.Items.Add("Параметры");
            details.Width = 500;
            for (int i = 0; i < 7; i++)
            {
                // The subcolumns are named "0" to "6", matching the j index of the icon switch. At
                // 32 pixels each they match the 32-pixel row height set below, so each cell fits
                // one icon.
                HierarchyItem detail = details.Items.Add(i.ToString());
                detail.Width = 32;
            }
            // The group is expanded and then locked, so its seven subcolumns stay visible and the
            // user cannot collapse them.
            details.Expand();
            details.ExpandCollapseEnabled = false;
            HierarchyItem additional = DGVSHParamm.ColumnsHierarchy.Items.Add("Радиоустройства");
            // The last column takes the width left over after 585 pixels. For example, a
            // 1000-pixel grid gives it 415.
            additional.Width = DGVSHParamm.Width - 585;
            for (int i = 0; i < countZone; i++)
            {
                // Row labels are 1-based, so zone index 0 shows as "1". Row i is later matched to
                // pribor._arrLineIN[i].
                HierarchyItem rowItem = DGVSHParamm.RowsHierarchy.Items.Add((i + 1).ToString());
                rowItem.Height = 32;
            }
            // Must run after the rows and columns exist, because the fill writes into them by
            // index.
            fillGridHS();
        }
        /// <summary>
        /// Builds only the column headers of the device-zone grid and adds no rows. The first
        /// column gets a checkbox editor for its cells.
        /// </summary>
        private void createGridDeviceZone()
        {
            DGVDeviceZone.Clear();
            DGVDeviceZone.ColumnsHierarchy.Fixed = true;
            DGVDeviceZone.ScrollBarsEnabled = true;

            CheckBoxEditor checkEditorMain = new CheckBoxEditor();
            HierarchyItem hi_3 = DGVDeviceZone.ColumnsHierarchy.Items.Add("Удалить");
            DGVDeviceZone.ColumnsHierarchy.Items[0].Width = 70;
            hi_3.CellsEditor = checkEditorMain;           
            DGVDeviceZone.ColumnsHierarchy.Items.Add("Адрес устройства");
            DGVDeviceZone.ColumnsHierarchy.Items[1].Width = 150;
            DGVDeviceZone.ColumnsHierarchy.Items.Add("Тип устройства");
            DGVDeviceZone.ColumnsHierarchy.Items[2].Width = 235;
            DGVDeviceZone.ColumnsHierarchy.Items.Add("Зона");
            DGVDeviceZone.ColumnsHierarchy.Items[3].Width = 100;
            // Columns 4 and 5 have empty headers and zero width, so they take no space on screen
            // but can still be addressed by index.
            DGVDeviceZone.ColumnsHierarchy.Items.Add("");
            DGVDeviceZone.ColumnsHierarchy.Items[4].Width = 0;
            DGVDeviceZone.ColumnsHierarchy.Items.Add("");
            DGVDeviceZone.ColumnsHierarchy.Items[5].Width = 0;
            DGVDeviceZone.Refresh();
           
        }
        /// <summary>
        /// Fills three grids from the modem settings: DGVKomm from _arrFieldModemGen, DGVBalans
        /// from _arrFieldModemBalans, and DGVTemperature from _arrFieldModemTemper. Each grid has
        /// one value column, and row z corresponds to field z. Every branch casts _arrModem[0] to
        /// ModemGSM.
        /// </summary>
        private void createGridKomm()
        {
            DGVKomm.Clear();
            DGVKomm.ColumnsHierarchy.Items.Add("Значение");
            DGVKomm.ColumnsHierarchy.Items[0].Width = DGVKomm.Width - 200;
            int z = 0;
            foreach (arrFieldObj _arrField in pribor._arrFieldModemGen)
            {
                HierarchyItem mainRowItem1 = DGVKomm.RowsHierarchy.Items.Add(_arrField._name);
                mainRowItem1.Resizable = true;
                mainRowItem1.Width = 240;
                // Rows 7 and 8 skip controlField/getTextParamm. Instead, they show zone lists
                // built by Func.ArrStringZone from the modem's _ZoneDisableGTS and
                // _ZoneRemoutControl arrays for countZone zones.
                if (z != 7 && z != 8)
                {
                    pribor.controlField(z, 0, "DGVKomm", connIntegr);
                    DGVKomm.CellsArea.SetCellValue(DGVKomm.RowsHierarchy.Items[z], DGVKomm.ColumnsHierarchy.Items[0], pribor.getTextParamm());
                }
                else if (z == 7)
                    DGVKomm.CellsArea.SetCellValue(DGVKomm.RowsHierarchy.Items[z], DGVKomm.ColumnsHierarchy.Items[0], Func.ArrStringZone(((ModemGSM)pribor._arrModem[0])._ZoneDisableGTS, countZone));
                else if (z == 8)
                    DGVKomm.CellsArea.SetCellValue(DGVKomm.RowsHierarchy.Items[z], DGVKomm.ColumnsHierarchy.Items[0], Func.ArrStringZone(((ModemGSM)pribor._arrModem[0])._ZoneRemoutControl, countZone));
                z++;
            }
            DGVKomm.Invalidate();

            DGVBalans.Clear();
            DGVBalans.ColumnsHierarchy.Items.Add("Значение");
            DGVBalans.ColumnsHierarchy.Items[0].Width = DGVBalans.Width - 200;
            z = 0; 
            foreach (arrFieldObj _arrField in pribor._arrFieldModemBalans)
            {
                HierarchyItem mainRowItem2 = DGVBalans.RowsHierarchy.Items.Add(_arrField._name);
                mainRowItem2.Resizable = true;
                mainRowItem2.Width = 200;
                // Rows 0 and 2 show the modem's _NummBalans1 and _NummBalans2 directly. Every
                // other row goes through controlField with the "DGVBalans" grid name.
                if (z == 0)
                    DGVBalans.CellsArea.SetCellValue(DGVBalans.RowsHierarchy.Items[z], DGVBalans.ColumnsHierarchy.Items[0], ((ModemGSM)pribor._arrModem[0])._NummBalans1);
                else if (z == 2)
                    DGVBalans.CellsArea.SetCellValue(DGVBalans.RowsHierarchy.Items[z], DGVBalans.ColumnsHierarchy.Items[0], ((ModemGSM)pribor._arrModem[0])._NummBalans2);
                else
                {
                    pribor.controlField(z, 0, "DGVBalans", connIntegr);
                    DGVBalans.CellsArea.SetCellValue(DGVBalans.RowsHierarchy.Items[z], DGVBalans.ColumnsHierarchy.Items[0], pribor.getTextParamm());
                }
                z++;
            }
            DGVBalans.Invalidate();
            // Rows 2 and 3 belong to the second SIM. They are hidden for one SIM and shown for
            // two. Any other count leaves them as they are, and at least four balance fields must
            // exist for Items[3] to resolve.
            if (((ModemGSM)pribor._arrModem[0])._CountSIM == 1)
            {
                DGVBalans.RowsHierarchy.Items[2].Hidden = true;
                DGVBalans.RowsHierarchy.Items[3].Hidden = true;
            }
            else if (((ModemGSM)pribor._arrModem[0])._CountSIM == 2)
            {
                DGVBalans.RowsHierarchy.Items[2].Hidden = false;
                DGVBalans.RowsHierarchy.Items[3].Hidden = false;
            }
            DGVTemperature.Clear();
            DGVTemperature.ColumnsHierarchy.Items.Add("Значение");
            // Here the row header width and the amount taken off the column width are both 220, so
            // the value column exactly fills the rest of the grid.
            DGVTemperature.ColumnsHierarchy.Items[0].Width = DGVTemperature.Width - 220;
            z = 0;
            foreach (arrFieldObj _arrField in pribor._arrFieldModemTemper)
            {
                HierarchyItem mainRowItem3 = DGVTemperature.RowsHierarchy.Items.Add(_arrField._name);
                mainRowItem3.Resizable = true;
                mainRowItem3.Width = 220;
                // The loop has no special rows, so controlField/getTextParamm runs for every
                // temperature field.
                pribor.controlField(z, 0, "DGVTemperature", connIntegr);
                DGVTemperature.CellsArea.SetCellValue(DGVTemperature.RowsHierarchy.Items[z], DGVTemperature.ColumnsHierarchy.Items[0], pribor.getTextParamm());
                z++;
            }
            DGVTemperature.Invalidate();
        }

        /// <summary>
        /// Builds a countZone by countZone grid: one row per section and one column per zone. It
        /// also moves the splitter to make room for it.
        /// </summary>
        private void createGridPartition()
        {
            DGVPartition.Clear();
            // The splitter moves by 60 pixels per zone plus 100. For example, 8 zones give a
            // splitter distance of 580.
            splitContainer2.SplitterDistance = (countZone*60+100);
            DGVPartition.ColumnsHierarchy.Fixed = true;

            for (int i = 0; i < countZone; i++)
            {
                // The width left after the 100-pixel row headers is shared equally using integer
                // division. For example, 900 pixels and 8 zones give 100 per column. With
                // countZone 0 the loop never runs, so no division by zero happens.
                int widthZone = (DGVPartition.Width - 100)/countZone;
                HierarchyItem mainRowItem = DGVPartition.RowsHierarchy.Items.Add("Раздел " + (i + 1));
                mainRowItem.Width = 100;
                for (int j = 0; j < countZone; j++)
                {
                    // Columns are added only on the first pass of the outer loop, so the grid gets
                    // exactly countZone columns rather than one set per row.
                    if (i == 0)
                    {
                        HierarchyItem column = DGVPartition.ColumnsHierarchy.Items.Add("Зона " + (j + 1));
                        column.Width = widthZone;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the fixed key-grid columns, including a zero-width column at index 5, then calls
        /// fillGridKey to fill it. The columns must exist before that call.
        /// </summary>
        private void createGridKey()
        {
            DGVKey.Clear();
            DGVKey.ColumnsHierarchy.Fixed = true;           
            DGVKey.ColumnsHierarchy.Items.Add("Удалить");
            DGVKey.ColumnsHierarchy.Items[0].Width = 60;
            DGVKey.ColumnsHierarchy.Items.Add("Идентификатор");
            DGVKey.ColumnsHierarchy.Items[1].Width = 200;
            DGVKey.ColumnsHierarchy.Items.Add("Атрибут");
            DGVKey.ColumnsHierarchy.Items[2].Width = 150;
            DGVKey.ColumnsHierarchy.Items.Add("Раздел");
            DGVKey.ColumnsHierarchy.Items[3].Width = 150;
            DGVKey.ColumnsHierarchy.Items.Add("Фио");
            DGVKey.ColumnsHierarchy.Items[4].Width = 280;
            DGVKey.ColumnsHierarchy.Items.Add("");
            DGVKey.ColumnsHierarchy.Items[5].Width = 0;
            fillGridKey();
        }

        /// <summary>
        /// Builds only columns for the users grid: a 50-pixel "Удалить" column followed by one
        /// 50-pixel resizable column per entry of pribor._arrFieldUsers, in the same order. No rows
        /// are added here.
        /// </summary>
        private void createGridUsers()
        {
            DGVUsers.Clear();
            DGVUsers.ColumnsHierarchy.Fixed = true;
            int z = 0;
            HierarchyItem columnItem = DGVUsers.ColumnsHierarchy.Items.Add("Удалить");
            columnItem.Width = 50;
            ComboBoxEditor editorCombo = new ComboBoxEditor();
            columnItem.Resizable = true;
            foreach (arrFieldObj _arrField in pribor._arrFieldUsers)
            {
                columnItem = DGVUsers.ColumnsHierarchy.Items.Add(_arrField._name);
                columnItem.Resizable = true;
                columnItem.Width = 50;
                z++;
            }
            DGVUsers.Refresh();
        }
       
        /// <summary>
        /// Re-reads the values into rows that already exist. createGridGenParamm must have run
        /// first so that rows 0..12 exist. Rows 11 and 12 get the SIM numbers, as in
        /// createGridGenParamm.
        /// </summary>
        private void fillGridGenParamm()
        {
            // Fills the same cells as createGridGenParamm, but does not add rows. Calling it
            // before that method throws when Items[z] does not exist.
            DGVGenParamm.ScrollBarsEnabled = true;
            int z = 0;
            foreach (arrFieldObj _arrField in pribor._arrFieldGen)
            {
                pribor.controlField(z, 0, "DGVGenParamm", connIntegr);
                DGVGenParamm.CellsArea.SetCellValue(DGVGenParamm.RowsHierarchy.Items[z], DGVGenParamm.ColumnsHierarchy.Items[0], pribor.getTextParamm());
                if (z == 11)
                    DGVGenParamm.CellsArea.SetCellValue(DGVGenParamm.RowsHierarchy.Items[z], DGVGenParamm.ColumnsHierarchy.Items[0], pribor._nummSim1);
                if (z == 12)
                    DGVGenParamm.CellsArea.SetCellValue(DGVGenParamm.RowsHierarchy.Items[z], DGVGenParamm.ColumnsHierarchy.Items[0], pribor._nummSim2);
                z++;
            }
            //Дополнительные поля для ЛАВИНЫ
            if (pribor._isDBLavina == 1)
            {
                DGVGenParamm.RowsHierarchy.Items[10].Hidden = false;
                DGVGenParamm.RowsHierarchy.Items[11].Hidden = false;
                if (verDB >= 632 && (((ModemGSM)pribor._arrModem[0])._CountSIM == 2) )
                    DGVGenParamm.RowsHierarchy.Items[12].Hidden = false;
                else if (verDB >= 632 && (((ModemGSM)pribor._arrModem[0])._CountSIM == 1) )
                    DGVGenParamm.RowsHierarchy.Items[12].Hidden = true;
                else if (verDB >= 632 && (((ModemGSM)pribor._arrModem[0])._CountSIM == 0))
                {
                    DGVGenParamm.RowsHierarchy.Items[11].Hidden = true;
                    DGVGenParamm.RowsHierarchy.Items[12].Hidden = true;
                }

            }
            else
            {
                DGVGenParamm.RowsHierarchy.Items[10].Hidden = true;
                DGVGenParamm.RowsHierarchy.Items[11].Hidden = true;
                DGVGenParamm.RowsHierarchy.Items[12].Hidden = true;
            }
            // Invalidate requests a repaint so the new values and visibility appear.
            DGVGenParamm.Invalidate();
        }

        

        /// <summary>
        /// For each zone row of DGVSHParamm, picks an icon for each of the seven parameter
        /// subcolumns. It needs pribor._arrLineIN to have at least countZone entries and
        /// createGridHS to have built the rows and group. Each key is a prefix plus a field value,
        /// such as "Note" followed by _notm. ImageList.Images.IndexOfKey returns -1 when no image
        /// has that key.
        /// </summary>
        private void fillGridHSIcons()
        {
            int iconLineGrid;
            for (int i = 0; i < countZone; i++)
            {
                // Lines of type 4 get the "empty" icon in all seven subcolumns. Every other type
                // goes through the per-parameter rules below.
                if (pribor._arrLineIN[i]._typeLine != 4)
                {
                    for (int j = 0; j < 7; j++)
                    {
                        iconLineGrid = 0;
                        switch (j)
                        {
                            case 0:
                                iconLineGrid = imgListIconHS.Images.IndexOfKey("Note" + pribor._arrLineIN[i]._notm);
                                break;
                            case 1:
                                iconLineGrid = imgListIconHS.Images.IndexOfKey("numPcn" + pribor._arrLineIN[i]._numPcnFault);
                                break;
                            case 2:
                                // A _mode above 1 gives its own icon, for example "Mode3".
                                // Otherwise the key comes from _delSet, for example _delSet 2
                                // gives "Mode2".
                                if (pribor._arrLineIN[i]._mode > 1)
                                    iconLineGrid = imgListIconHS.Images.IndexOfKey("Mode" + pribor._arrLineIN[i]._mode);
                                else
                                {
                                    iconLineGrid = imgListIconHS.Images.IndexOfKey("Mode" + pribor._arrLineIN[i]._delSet);
                                    // When typeRRPribor is set, this step writes 0 into the zone's
                                    // _delSet in the pribor data, not only in the display. The
                                    // icon key then becomes "Mode0r". Later reads of _delSet,
                                    // including case 3, see that 0.
                                    if (typeRRPribor)
                                    {
                                        pribor._arrLineIN[i]._delSet = 0;
                                        iconLineGrid = imgListIconHS.Images.IndexOfKey("Mode" + pribor._arrLineIN[i]._delSet + "r");
                                    }
                                }
                                break;
                            case 3:
                                // The DelSet icon, for example "DelSet5" for _delSet 5, appears
                                // only when _delSet is not -1, the line type is not 0 and _mode is
                                // 3. Every other combination falls to one of the two "empty"
                                // branches.
                                if (pribor._arrLineIN[i]._delSet != -1 && pribor._arrLineIN[i]._typeLine != 0)
                                    if (pribor._arrLineIN[i]._typeLine != 0 && pribor._arrLineIN[i]._mode == 3)
                                        iconLineGrid = imgListIconHS.Images.IndexOfKey("DelSet" + pribor._arrLineIN[i]._delSet);
                                    else
                                        iconLineGrid = imgListIconHS.Images.IndexOfKey("empty");
                                else
                                    iconLineGrid = imgListIconHS.Images.IndexOfKey("empty");
                                break;
                            case 4:
                                // A line type of 0 shows "empty" for this and the next two
                                // subcolumns, whatever their field values.
                                if (pribor._arrLineIN[i]._typeLine != 0)
                                    iconLineGrid = imgListIconHS.Images.IndexOfKey("silent" + pribor._arrLineIN[i]._silent);
                                else
                                    iconLineGrid = imgListIconHS.Images.IndexOfKey("empty");
                                break;
                            case 5:
                                if (pribor._arrLineIN[i]._typeLine != 0)
                                {
                                    if (pribor._arrLineIN[i]._silent == 0)
                                        iconLineGrid = imgListIconHS.Images.IndexOfKey("delSir" + pribor._arrLineIN[i]._delSir);
                                    else
                                        iconLineGrid = imgListIconHS.Images.IndexOfKey("empty");
                                }
                                else
                                    iconLineGrid = imgListIconHS.Images.IndexOfKey("empty");
                                break;
                            case 6:
                                // The icon keyed by "delSirZv" followed by _delSiriZv appears only
                                // when _delSir is exactly 1.
                                if (pribor._arrLineIN[i]._typeLine != 0 && pribor._arrLineIN[i]._delSir == 1)
                                    iconLineGrid = imgListIconHS.Images.IndexOfKey("delSirZv" + pribor._arrLineIN[i]._delSiriZv);
                                else
                                    iconLineGrid = imgListIconHS.Images.IndexOfKey("empty");
                                break;
                            default:
                                break;
                        }
                        // ImageOnly makes the cell draw just the image index set on the next line,
                        // without any text.
                        DGVSHParamm.CellsArea.SetCellDisplaySettings(DGVSHParamm.RowsHierarchy.Items[i], DGVSHParamm.ColumnsHierarchy.Items[3].Items[j], DisplaySettings.ImageOnly);
                        DGVSHParamm.CellsArea.SetCellImage(DGVSHParamm.RowsHierarchy.Items[i], DGVSHParamm.ColumnsHierarchy.Items[3].Items[j], iconLineGrid);
                    }
                }
                else if (pribor._arrLineIN[i]._typeLine == 4)
                {
                    for (int j = 0; j < 7; j++)
                    {
                        // Each of the seven subcolumns gets the same "empty" index, so the switch
                        // produces the same result for every j.
                        iconLineGrid = 0;
                        switch (j)
                        {
                            case 0:
                                iconLineGrid = imgListIconHS.Images.IndexOfKey("empty");
                                break;
                            case 1:
                                iconLineGrid = imgListIconHS.Images.IndexOfKey("empty");
                                break;
                            case 2:
                                iconLineGrid = imgListIconHS.Images.IndexOfKey("empty");
                                break;
                            case 3:
                                iconLineGrid = imgListIconHS.Images.IndexOfKey("empty");
                                break;
                            case 4:
                                iconLineGrid = imgListIconHS.Images.IndexOfKey("empty");
                                break;
                            case 5:
                                iconLineGrid = imgListIconHS.Images.IndexOfKey("empty");
                                break;
                            case 6:
                                iconLineGrid = imgListIconHS.Images.IndexOfKey("empty");
                                break;
                            default:
                                break;
                        }
                        DGVSHParamm.CellsArea.SetCellDisplaySettings(DGVSHParamm.RowsHierarchy.Items[i], DGVSHParamm.ColumnsHierarchy.Items[3].Items[j], DisplaySettings.ImageOnly);
                        DGVSHParamm.CellsArea.SetCellImage(DGVSHParamm.RowsHierarchy.Items[i], DGVSHParamm.ColumnsHierarchy.Items[3].Items[j], iconLineGrid);
                    }
                }
            }
        }

        /// <summary>
        /// Redraws the seven parameter icons for one zone row only. row is the zero-based zone
        /// index and must be below countZone, or the row and line array indexing throws.
        /// </summary>
        private void fillGridHSIconsOne(int row)
        {
            int iconLineGrid;
            // Follows the same rules as fillGridHSIcons for a single zone, so both must be kept in
            // step when a rule changes.
            if (pribor._arrLineIN[row]._typeLine != 4)
            {
                for (int j = 0; j < 7; j++)
                {
                    iconLineGrid = 0;
                    switch (j)
                    {
                        case 0:
                            iconLineGrid = imgListIconHS.Images.IndexOfKey("Note" + pribor._arrLineIN[row]._notm);
                            break;
                        case 1:
                            iconLineGrid = imgListIconHS.Images.IndexOfKey("numPcn" + pribor._arrLineIN[row]._numPcnFault);
                            break;
                        case 2:
                            if (pribor._arrLineIN[row]._mode > 1)
                                iconLineGrid = imgListIconHS.Images.IndexOfKey("Mode" + pribor._arrLineIN[row]._mode);
                            else
                            {
                                iconLineGrid = imgListIconHS.Images.IndexOfKey("Mode" + pribor._arrLineIN[row]._delSet);
                                if (typeRRPribor)
                                {
                                    // This changes pribor._arrLineIN[row]._delSet to 0 whenever
                                    // typeRRPribor is set and _mode is 1 or less, just as the
                                    // all-zones method does.
                                    pribor._arrLineIN[row]._delSet = 0;
                                    iconLineGrid = imgListIconHS.Images.IndexOfKey("Mode" + pribor._arrLineIN[row]._delSet + "r");
                                }
                            }
                            break;
                        // As in fillGridHSIcons, the DelSet icon needs _delSet != -1 and _mode == 3.
                        case 3:
                            if (pribor._arrLineIN[row]._delSet != -1 && pribor._arrLineIN[row]._typeLine != 0 && pribor._arrLineIN[row]._mode == 3)
                                iconLineGrid = imgListIconHS.Images.IndexOfKey("DelSet" + pribor._arrLineIN[row]._delSet);
                            else
                                iconLineGrid = imgListIconHS.Images.IndexOfKey("empty");
                            break;
                        case 4:
                            if (pribor._arrLineIN[row]._typeLine != 0)
                                iconLineGrid = imgListIconHS.Images.IndexOfKey("silent" + pribor._arrLineIN[row]._silent);
                            else
                                iconLineGrid = imgListIconHS.Images.IndexOfKey("empty");
                            break;
                        // As in fillGridHSIcons, the siren-delay icon is shown only for non-silent
                        // zones.
                        case 5:
                            if (pribor._arrLineIN[row]._typeLine != 0 && pribor._arrLineIN[row]._silent == 0)
                                iconLineGrid = imgListIconHS.Images.IndexOfKey("delSir" + pribor._arrLineIN[row]._delSir);
                            else
                                iconLineGrid = imgListIconHS.Images.IndexOfKey("empty");
                            break;
                        case 6:
                            if (pribor._arrLineIN[row]._typeLine != 0 && pribor._arrLineIN[row]._delSir == 1)
                                iconLineGrid = imgListIconHS.Images.IndexOfKey("delSirZv" + pribor._arrLineIN[row]._delSiriZv);
                            else
                                iconLineGrid = imgListIconHS.Images.IndexOfKey("empty");
                            break;
                        default:
                            break;
                    }
                    DGVSHParamm.CellsArea.SetCellDisplaySettings(DGVSHParamm.RowsHierarchy.Items[row], DGVSHParamm.ColumnsHierarchy.Items[3].Items[j], DisplaySettings.ImageOnly);
                    DGVSHParamm.CellsArea.SetCellImage(DGVSHParamm.RowsHierarchy.Items[row], DGVSHParamm.ColumnsHierarchy.Items[3].Items[j], iconLineGrid);
                }
            }
            else if (pribor._arrLineIN[row]._typeLine == 4)
            {
                for (int j = 0; j < 7; j++)
                {
                    iconLineGrid = 0;
                    switch (j)
                    {
                        case 0:
                            iconLineGrid = imgListIconHS.Images.IndexOfKey("empty");
                            break;
                        case 1:
                            iconLineGrid = imgListIconHS.Images.IndexOfKey("empty");
                            break;
                        case 2:
                            iconLineGrid = imgListIconHS.Images.IndexOfKey("empty");
                            break;
                        case 3:
                            iconLineGrid = imgListIconHS.Images.IndexOfKey("empty");
                            break;
                        case 4:
                            iconLineGrid = imgListIconHS.Images.IndexOfKey("empty");
                            break;
                        case 5:
                            iconLineGrid = imgListIconHS.Images.IndexOfKey("empty");
                            break;
                        case 6:
                            iconLineGrid = imgListIconHS.Images.IndexOfKey("empty");
                            break;
                        default:
                            break;
                    }
                    DGVSHParamm.CellsArea.SetCellDisplaySettings(DGVSHParamm.RowsHierarchy.Items[row], DGVSHParamm.ColumnsHierarchy.Items[3].Items[j], DisplaySettings.ImageOnly);
                    DGVSHParamm.CellsArea.SetCellImage(DGVSHParamm.RowsHierarchy.Items[row], DGVSHParamm.ColumnsHierarchy.Items[3].Items[j], iconLineGrid);
                }
            }
            // Only this single-row version ends with a Refresh, so the changed row is redrawn
            // right away. fillGridHSIcons does not refresh at the end.
            DGVSHParamm.Refresh();
        }
    }
}
