/*
 * Turns the settings and state dump held in the byte array dataSettings into VIBlend grids and
 * combo boxes on the form, reading every value from a fixed byte offset. Row and column captions
 * come from the field lists in pribor, while device type names and icons are loaded from the
 * databases behind connIntegr and conn. fillStateDeviceRR is the largest step: it fills the
 * firmware and device-state grids, marks empty slots in pribor._arrRR and then rebuilds the
 * dependent device and zone grids. fillStateKommGSM and fillCBPZ read the communication block and
 * the fields p and z, and LoadImageList fills imgListIconHS.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Data.OleDb;
using System.IO.Ports;
using System.Timers;
using VIBlend.WinForms.Controls;
using VIBlend.WinForms.DataGridView;
using VIBlend.Utilities;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Net.Mail;

namespace SettingPribors
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Builds two grids. The first lists firmware versions per device type. The second has one
        /// row per occupied slot in the 32-slot device table. It also registers devices when
        /// actionRead asks for it and refreshes the grids that depend on pribor._arrRR.
        /// </summary>
        private void fillStateDeviceRR()
        {
            dgvVersSoftDevice.Clear();
            dgvVersSoftDevice.ColumnsHierarchy.Fixed = true;
            dgvVersSoftDevice.ScrollBarsEnabled = true;
            HierarchyItem colVersSoftDevice = dgvVersSoftDevice.ColumnsHierarchy.Items.Add("Версия прошивки");
            colVersSoftDevice.Resizable = false;
            // The single column takes the grid width minus the 220 pixels used by the row headers,
            // so no horizontal scrolling is needed.
            dgvVersSoftDevice.ColumnsHierarchy.Items[0].Width = dgvVersSoftDevice.Width - 220;
            int i = 0;
            byte[] idFirmWare = new byte[3];
            byte[] idFirmWareOldD3 = new byte[3];

            Array.Copy(dataSettings, 3440, idFirmWare, 0, 3);
            Array.Copy(dataSettings, 3456, idFirmWareOldD3, 0, 3);

            // When byte 3456 equals 122 or byte 3442 is below 3, no version bytes are read and
            // every row, БН-Р2 included, shows "не доступна".
            if (dataSettings[3456] == 122 || dataSettings[3442] < 3)
            {
                foreach (TypeDevice td in pribor._arrTypeDevice)
                {
                    // Only types up to 16 get a row; i counts just the rows added, so Items[i] is
                    // always the row created on the line above.
                    if (td._typeDevice <= 16)
                    {
                        
                        HierarchyItem row = dgvVersSoftDevice.RowsHierarchy.Items.Add(td._nameDevice);
                        row.Resizable = false;
                        row.Width = 220;
                        dgvVersSoftDevice.CellsArea.SetCellValue(dgvVersSoftDevice.RowsHierarchy.Items[i], dgvVersSoftDevice.ColumnsHierarchy.Items[0], "не доступна");
                        i++;
                    }
                }
                // The БН-Р2 row is appended after the loop, so i already equals its index.
                HierarchyItem rowBNR2 = dgvVersSoftDevice.RowsHierarchy.Items.Add("БН-Р2");
                rowBNR2.Resizable = false;
                rowBNR2.Width = 220;
                dgvVersSoftDevice.CellsArea.SetCellValue(dgvVersSoftDevice.RowsHierarchy.Items[i], dgvVersSoftDevice.ColumnsHierarchy.Items[0], "не доступна");
            }
            else
            {
                foreach (TypeDevice td in pribor._arrTypeDevice)
                {
                    if (td._typeDevice <= 16)
                    {
                        HierarchyItem row = dgvVersSoftDevice.RowsHierarchy.Items.Add(td._nameDevice);
                        row.Resizable = false;
                        row.Width = 220;
                        
                        // The version for type t sits at byte 3456 + t - 1; for example, type 1
                        // reads byte 3456 and type 4 reads byte 3459. A 0 or 255 there is shown as
                        // "не доступна".
                        if (dataSettings[3456 + (td._typeDevice - 1)] != 0 && dataSettings[3456 + (td._typeDevice - 1)] != 255)
                        {
                            dgvVersSoftDevice.CellsArea.SetCellValue(dgvVersSoftDevice.RowsHierarchy.Items[i], dgvVersSoftDevice.ColumnsHierarchy.Items[0], dataSettings[3456 + (td._typeDevice - 1)].ToString());
                        }
                        else
                        {
                            dgvVersSoftDevice.CellsArea.SetCellValue(dgvVersSoftDevice.RowsHierarchy.Items[i], dgvVersSoftDevice.ColumnsHierarchy.Items[0], "не доступна");
                        }
                        i++;
                    }
                }

                
                HierarchyItem rowBNR2t = dgvVersSoftDevice.RowsHierarchy.Items.Add("БН-Р2");
                rowBNR2t.Resizable = false;
                rowBNR2t.Width = 220;
                // The version for the БН-Р2 row is shown from byte 3465. A value of 0 or 255
                // there means it is not available.
                if (dataSettings[3465] != 0 && dataSettings[3465] != 255)
                {
                    dgvVersSoftDevice.CellsArea.SetCellValue(dgvVersSoftDevice.RowsHierarchy.Items[i], dgvVersSoftDevice.ColumnsHierarchy.Items[0], dataSettings[3465].ToString());
                }
                else
                {
                    dgvVersSoftDevice.CellsArea.SetCellValue(dgvVersSoftDevice.RowsHierarchy.Items[i], dgvVersSoftDevice.ColumnsHierarchy.Items[0], "не доступна");
                }
            }

            dgvVersSoftDevice.Refresh();


            DGVStateDeviceRR.Clear();
            DGVStateDeviceRR.ColumnsHierarchy.Fixed = true;
            DGVStateDeviceRR.ScrollBarsEnabled = true;

            // Each column width is parsed from _nameField, so that value must be a numeric string
            // or Convert.ToInt32 throws. The code below addresses columns 0 to 7, so the list must
            // give at least eight fields.
            foreach (arrFieldObj field in pribor._arrFieldStateDevice)
            {
                HierarchyItem col = DGVStateDeviceRR.ColumnsHierarchy.Items.Add(field._name);
                col.Resizable = false;
                col.Width = Convert.ToInt32(field._nameField);
            }

            int rowIndex = 0;
            int numberRR = 0;
            int offset;
            // The device table is 32 records of 5 bytes each (3472 to 3631). Byte +0 is the type
            // code, +1 the address, +2 the state bits, and +4 the version. numberRR counts every
            // slot, empty ones included, so it stays the device number. rowIndex counts only the rows
            // actually added to the grid.
            for (offset = 3472; offset < 3632; offset = offset + 5)
            {

                // A zero type byte marks an empty slot. Such a slot gets no grid row, and its
                // pribor._arrRR entry gets _typeDevice = -1, so _arrRR needs at least 32 entries.
                if (Convert.ToInt32(dataSettings[offset]) != 0)
                {
                    int typeDevice = Convert.ToInt32(dataSettings[offset]);
                    // dopInfoDip is overwritten for each occupied slot, so after the loop it holds
                    // the state byte of the last occupied slot. With no devices it is left
                    // unchanged.
                    dopInfoDip = Convert.ToInt32(dataSettings[offset + 2]);

                    // Only the first column of the first matching row is used; with no match the
                    // name stays empty and the row is still added.
                    DataView dvTypeName = Func.getSelectDb(connIntegr, "select НАИМЕНОВАНИЕ, ПОДТИП_ДАТЧИКА from ТИП_ДАТЧИКА where КОД_ТИПА_ДАТЧИКА = " + typeDevice);
                    
                    string Name = "";
                    if (dvTypeName.Count != 0) {
                        Name = dvTypeName[0][0].ToString() ;
                    }
                    // The row header is the running grid row, while column 0 shows the slot
                    // number. For example, with only slots 0 and 2 occupied, the rows are headed
                    // "1" and "2" and show numbers 1 and 3.
                    HierarchyItem row = DGVStateDeviceRR.RowsHierarchy.Items.Add((rowIndex + 1).ToString());
                    row.Resizable = false;

                    DGVStateDeviceRR.CellsArea.SetCellValue(DGVStateDeviceRR.RowsHierarchy.Items[rowIndex], DGVStateDeviceRR.ColumnsHierarchy.Items[0], numberRR + 1);//Номер RR 
                    // The version suffix is added only when byte +4 is non-zero; a value of 5
                    // gives "Name (ver. 5)".
                    DGVStateDeviceRR.CellsArea.SetCellValue(DGVStateDeviceRR.RowsHierarchy.Items[rowIndex], DGVStateDeviceRR.ColumnsHierarchy.Items[1], Name + (dataSettings[offset + 4] == 0 ? "" : " (ver. " + dataSettings[offset + 4] + ")"));
                    DGVStateDeviceRR.CellsArea.SetCellValue(DGVStateDeviceRR.RowsHierarchy.Items[rowIndex], DGVStateDeviceRR.ColumnsHierarchy.Items[2], Convert.ToInt32(dataSettings[offset + 1]));//Адресс RR

                    // The flag at position 7 decides presence: 0 shows "Есть" on white, and 1
                    // shows "Нет" on a red background. Any other value leaves column 3 empty.
                    // intState is also passed as the text state for the later columns, so every
                    // status cell of a device marked 1 is drawn in gray text.
                    int intState = Func.getIntFromByte(Convert.ToInt32(dataSettings[offset + 2]), 7, 1);
                    if (intState == 0)
                    {
                        DGVStateDeviceRR.CellsArea.SetCellValue(DGVStateDeviceRR.RowsHierarchy.Items[rowIndex], DGVStateDeviceRR.ColumnsHierarchy.Items[3], "Есть");//Состояние RR 
                        DGVStateDeviceRR.CellsArea.SetCellDrawStyle(DGVStateDeviceRR.RowsHierarchy.Items[rowIndex], DGVStateDeviceRR.ColumnsHierarchy.Items[3], changeColorCell(DGVStateDeviceRR, intState, intState, Color.Red, Color.Black));
                    }
                    else if (intState == 1)
                    {
                        DGVStateDeviceRR.CellsArea.SetCellValue(DGVStateDeviceRR.RowsHierarchy.Items[rowIndex], DGVStateDeviceRR.ColumnsHierarchy.Items[3], "Нет");//Состояние RR 
                        DGVStateDeviceRR.CellsArea.SetCellDrawStyle(DGVStateDeviceRR.RowsHierarchy.Items[rowIndex], DGVStateDeviceRR.ColumnsHierarchy.Items[3], changeColorCell(DGVStateDeviceRR, intState, intState, Color.Red, Color.Black));
                    }

                    // Position 0 and position 1 of the state byte are read as the two battery
                    // flags. Types 1, 2 and 4 report both flags, types 6 to 8 report one, and type
                    // 5 reports position 0 as the power state.
                    int bat1 = Func.getIntFromByte(Convert.ToInt32(dataSettings[offset + 2]), 0, 1);//Состояние RR
                    int bat2 = Func.getIntFromByte(Convert.ToInt32(dataSettings[offset + 2]), 1, 1);//Состояние RR
                    string stringBat2;
                    // Types not listed here, such as 3, get no text in column 4, but the style
                    // below is still applied.
                    switch (typeDevice)
                    { 
                        case 2:          
                        case 4:
                            stringBat2 = (bat1 == 1) ? "Батарея 1 - Заряжена" : "Батарея 1 - Разряжена";
                            stringBat2 = stringBat2 + ((bat2 == 1) ? "; Батарея 2 - Заряжена" : "; Батарея 2 - Разряжена");
                            DGVStateDeviceRR.CellsArea.SetCellValue(DGVStateDeviceRR.RowsHierarchy.Items[rowIndex], DGVStateDeviceRR.ColumnsHierarchy.Items[4], stringBat2);
                            break;
                        case 6:
                        case 7:
                        case 8:
                            stringBat2 = (bat1 == 1) ? "Батарея - Заряжена" : "Батарея - Разряжена";
                            DGVStateDeviceRR.CellsArea.SetCellValue(DGVStateDeviceRR.RowsHierarchy.Items[rowIndex], DGVStateDeviceRR.ColumnsHierarchy.Items[4], stringBat2);
                            break;
                        case 1:
                            stringBat2 = (bat1 == 1) ? "Батарея 1 - Заряжена" : "Батарея 1 - Разряжена";
                            stringBat2 = stringBat2 + ((bat2 == 1) ? "; Батарея 2 - Заряжена" : "; Батарея 2 - Разряжена");
                            DGVStateDeviceRR.CellsArea.SetCellValue(DGVStateDeviceRR.RowsHierarchy.Items[rowIndex], DGVStateDeviceRR.ColumnsHierarchy.Items[4], stringBat2);//Состояние RR
                            break;
                        case 5:
                            stringBat2 = (bat1 == 1) ? "Питание - Норма" : "Питание - Неисправно";
                            DGVStateDeviceRR.CellsArea.SetCellValue(DGVStateDeviceRR.RowsHierarchy.Items[rowIndex], DGVStateDeviceRR.ColumnsHierarchy.Items[4], stringBat2);//Состояние RR
                            break;
                    }

                    // A stateFon of 0 keeps the battery cell's background white. Only the text
                    // changes, turning gray when the device is marked absent.
                    DGVStateDeviceRR.CellsArea.SetCellDrawStyle(DGVStateDeviceRR.RowsHierarchy.Items[rowIndex], DGVStateDeviceRR.ColumnsHierarchy.Items[4], changeColorCell(DGVStateDeviceRR, 0, intState, Color.Red, Color.Gray));
                    
                    
                    switch (typeDevice)
                    {
                        case 2:
                        case 4:
                        case 6:
                        case 7:
                        case 8:
                            // The flag at position 2 is read as a fault for types 2, 4, 6, 7 and
                            // 8, and its value of 1 paints the cell red. Other types show "-" with
                            // no style set.
                            string stringConnect = ( Func.getIntFromByte(Convert.ToInt32(dataSettings[offset + 2]), 2, 1) == 1) ? "Неисправность" : "Норма";
                            DGVStateDeviceRR.CellsArea.SetCellValue(DGVStateDeviceRR.RowsHierarchy.Items[rowIndex], DGVStateDeviceRR.ColumnsHierarchy.Items[5], stringConnect);//Состояние RR
                            DGVStateDeviceRR.CellsArea.SetCellDrawStyle(DGVStateDeviceRR.RowsHierarchy.Items[rowIndex], DGVStateDeviceRR.ColumnsHierarchy.Items[5], changeColorCell(DGVStateDeviceRR, Func.getIntFromByte(Convert.ToInt32(dataSettings[offset + 2]), 2, 1), intState, Color.Red, Color.Gray));
                            break;
                        default:
                            DGVStateDeviceRR.CellsArea.SetCellValue(DGVStateDeviceRR.RowsHierarchy.Items[rowIndex], DGVStateDeviceRR.ColumnsHierarchy.Items[5], "-");//Состояние RR
                            break;
                    }

                    switch (typeDevice)
                    {
                        case 6:
                        case 7:
                        case 8:
                            // Open or closed comes from position 5 for types 6 to 8 but from
                            // position 3 for type 5.
                            string stateConnect = (Func.getIntFromByte(Convert.ToInt32(dataSettings[offset + 2]), 5, 1) == 1) ? "Открыт" : "Закрыт";
                            DGVStateDeviceRR.CellsArea.SetCellValue(DGVStateDeviceRR.RowsHierarchy.Items[rowIndex], DGVStateDeviceRR.ColumnsHierarchy.Items[6], stateConnect);//Состояние RR                           
                            DGVStateDeviceRR.CellsArea.SetCellDrawStyle(DGVStateDeviceRR.RowsHierarchy.Items[rowIndex], DGVStateDeviceRR.ColumnsHierarchy.Items[6], changeColorCell(DGVStateDeviceRR, Func.getIntFromByte(Convert.ToInt32(dataSettings[offset + 2]), 5, 1), intState, Color.Red, Color.Gray));
                            break;
                        case 5:
                            stateConnect = (Func.getIntFromByte(Convert.ToInt32(dataSettings[offset + 2]), 3, 1) == 1) ? "Открыт" : "Закрыт";
                            DGVStateDeviceRR.CellsArea.SetCellValue(DGVStateDeviceRR.RowsHierarchy.Items[rowIndex], DGVStateDeviceRR.ColumnsHierarchy.Items[6], stateConnect);//Состояние RR
                            DGVStateDeviceRR.CellsArea.SetCellDrawStyle(DGVStateDeviceRR.RowsHierarchy.Items[rowIndex], DGVStateDeviceRR.ColumnsHierarchy.Items[6], changeColorCell(DGVStateDeviceRR, Func.getIntFromByte(Convert.ToInt32(dataSettings[offset + 2]), 3, 1), intState, Color.Red, Color.Gray));
                            break;
                        default:
                            DGVStateDeviceRR.CellsArea.SetCellValue(DGVStateDeviceRR.RowsHierarchy.Items[rowIndex], DGVStateDeviceRR.ColumnsHierarchy.Items[6], "-");
                            break;
                    }

               
                    switch (typeDevice)
                    {
                        case 2:
                        case 4:
                            // The same position 6 flag is labelled "Пожар" for types 2 and 4 and
                            // "Тревога" for types 6 to 8.
                            string stateFire = (Func.getIntFromByte(Convert.ToInt32(dataSettings[offset + 2]), 6, 1) == 1) ? "Пожар" : "Норма";
                            DGVStateDeviceRR.CellsArea.SetCellValue(DGVStateDeviceRR.RowsHierarchy.Items[rowIndex], DGVStateDeviceRR.ColumnsHierarchy.Items[7], stateFire);//Состояние RR                            
                            break;
                        case 6:
                        case 7:
                        case 8:
                            string stateAlarm = (Func.getIntFromByte(Convert.ToInt32(dataSettings[offset + 2]), 6, 1) == 1) ? "Тревога" : "Норма";
                            DGVStateDeviceRR.CellsArea.SetCellValue(DGVStateDeviceRR.RowsHierarchy.Items[rowIndex], DGVStateDeviceRR.ColumnsHierarchy.Items[7], stateAlarm);                        
                            break;
                        default:
                            DGVStateDeviceRR.CellsArea.SetCellValue(DGVStateDeviceRR.RowsHierarchy.Items[rowIndex], DGVStateDeviceRR.ColumnsHierarchy.Items[7], "-");
                            break;
                    }
                    // This style is applied for every type, so a 1 at position 6 also turns a "-"
                    // cell red.
                    DGVStateDeviceRR.CellsArea.SetCellDrawStyle(DGVStateDeviceRR.RowsHierarchy.Items[rowIndex], DGVStateDeviceRR.ColumnsHierarchy.Items[7], changeColorCell(DGVStateDeviceRR, Func.getIntFromByte(Convert.ToInt32(dataSettings[offset + 2]), 6, 1), intState, Color.Red, Color.Gray));
                    
                    // Devices are registered only when actionRead is "configParamm", using the
                    // address byte, the type code and the zero-based slot index.
                    if (actionRead == "configParamm")
                    {
                        AddDeviceRR(Convert.ToInt32(dataSettings[offset + 1]), typeDevice, numberRR);
                    }
                    rowIndex++;
                }
                else pribor._arrRR[numberRR]._typeDevice = -1;
                numberRR++;
            }
            // These grid fills run after the loop, so every empty slot has already been marked
            // with -1 in pribor._arrRR.
            fillGridHSListDevice();
            fillGridDeviceZone();
            DGVStateDeviceRR.Refresh();
            EnabledP();

        }
        /// <summary>
        /// Returns the theme's default cell style for the grid with both normal and selected colors
        /// set. The background is white unless stateFon is 1 and the text is black unless stateText
        /// is 1. For example, (0, 1, Red, Gray) gives gray text on white. When the theme gives no
        /// style, null is returned.
        /// </summary>
        private GridCellStyle changeColorCell(vDataGridView dgv, int stateFon, int stateText, Color colorFon, Color colorText)
        {
            GridCellStyle cellStyle = GridTheme.GetDefaultTheme(dgv.VIBlendTheme).GridCellStyle;
            if (cellStyle != null)
            {
                Color curColorFon = Color.White;
                Color curColorText = Color.Black;
                if (stateFon == 1)
                {
                    curColorFon = colorFon;
                }
                if (stateText == 1)
                {
                    curColorText = colorText;
                }

                cellStyle.FillStyle = new FillStyleSolid(curColorFon);
                cellStyle.FillStyleSelected = new FillStyleSolid(curColorFon);
                cellStyle.TextColor = curColorText;
                cellStyle.TextColorSelected = curColorText;
            }
            return cellStyle;
        }

        /// <summary>
        /// Fills a one-column grid of communication and GSM values taken from bytes 3409 to 3436.
        /// </summary>
        private void fillStateKommGSM()
        {
            try
            {
                // Any exception is caught and ignored, leaving the grid filled only as far as it
                // got. For instance, a field list with fewer than ten entries makes Items[n]
                // throw.
                dgvStateKommGSM.Clear();
                dgvStateKommGSM.ScrollBarsEnabled = true;
                dgvStateKommGSM.ColumnsHierarchy.Items.Add("Значение");
                dgvStateKommGSM.ColumnsHierarchy.Items[0].Width = 200;
                // The code below writes rows 0 to 9 by index, so row order must follow the order
                // of _arrFieldStateKomm.
                foreach (arrFieldObj field in pribor._arrFieldStateKomm)
                {
                    HierarchyItem row = dgvStateKommGSM.RowsHierarchy.Items.Add(field._name);
                    row.Resizable = false;
                    row.Width = 200;
                }

                dgvStateKommGSM.CellsArea.SetCellValue(dgvStateKommGSM.RowsHierarchy.Items[0], dgvStateKommGSM.ColumnsHierarchy.Items[0], dataSettings[3409].ToString());//"UNetEXT"

                dgvStateKommGSM.CellsArea.SetCellValue(dgvStateKommGSM.RowsHierarchy.Items[1], dgvStateKommGSM.ColumnsHierarchy.Items[0], dataSettings[3410].ToString());//"AkkuUpEXT";

                // The byte is read as signed, so 250 shows "-6 °C". The value -127 (byte 129)
                // means no sensor.
                sbyte TempEXT = (sbyte)dataSettings[3413];
                dgvStateKommGSM.CellsArea.SetCellValue(dgvStateKommGSM.RowsHierarchy.Items[2], dgvStateKommGSM.ColumnsHierarchy.Items[0], (TempEXT != -127) ? TempEXT + " °C" : "датчик отсутствует");//"TempEXT";

                // Eight ASCII bytes form the text. NUL characters and 'я' (the character that the
                // text conversion produces for byte 255) are turned into spaces and trimmed, so a
                // field of all zeros or all 255 shows empty.
                byte[] buffer = new byte[8];
                ASCIIEncoding objAsciiEncodingtT = new ASCIIEncoding();
                Array.Copy(dataSettings, 3414, buffer, 0, 8);
                string sCCIDNomer = objAsciiEncodingtT.GetString(buffer);
                sCCIDNomer = Func.AsciiArrayToString(buffer);
                sCCIDNomer = sCCIDNomer.Replace('\0', ' ').Trim();
                sCCIDNomer = sCCIDNomer.Replace('я', ' ').Trim();
                dgvStateKommGSM.CellsArea.SetCellValue(dgvStateKommGSM.RowsHierarchy.Items[3], dgvStateKommGSM.ColumnsHierarchy.Items[0], sCCIDNomer);//"CCIDNomer";

                // Two bytes are copied into a zeroed four-byte buffer, so ToInt32 gives a 16-bit
                // value in machine byte order. On little-endian hardware, 0x10 0x00 gives 16 and
                // 0xFF 0xFF gives 65535, which is shown as "еще не запрашивался".
                buffer = new byte[4];
                Array.Copy(dataSettings, 3422, buffer, 0, 2);
                int intTimeSuccessSendMessageComGSM = System.BitConverter.ToInt32(buffer, 0);
                dgvStateKommGSM.CellsArea.SetCellValue(dgvStateKommGSM.RowsHierarchy.Items[4], dgvStateKommGSM.ColumnsHierarchy.Items[0], (intTimeSuccessSendMessageComGSM == 65535) ? "еще не запрашивался" : intTimeSuccessSendMessageComGSM.ToString());//"TimeSuccessSendMessageComGSM"

                dgvStateKommGSM.CellsArea.SetCellValue(dgvStateKommGSM.RowsHierarchy.Items[5], dgvStateKommGSM.ColumnsHierarchy.Items[0], dataSettings[3424].ToString());//"UAkkuGSM";

                sbyte TempGSM = (sbyte)dataSettings[3425];
                dgvStateKommGSM.CellsArea.SetCellValue(dgvStateKommGSM.RowsHierarchy.Items[6], dgvStateKommGSM.ColumnsHierarchy.Items[0], (TempGSM != -127) ? TempGSM + " °C" : "датчик отсутствует");//"TempGSM";

                // The second block reads its text at 3426 and its time at 3434, twelve bytes after
                // the matching fields of the first block.
                buffer = new byte[8];
                objAsciiEncodingtT = new ASCIIEncoding();
                Array.Copy(dataSettings, 3426, buffer, 0, 8);
                sCCIDNomer = objAsciiEncodingtT.GetString(buffer);
                sCCIDNomer = Func.AsciiArrayToString(buffer);
                sCCIDNomer = sCCIDNomer.Replace('\0', ' ').Trim();
                sCCIDNomer = sCCIDNomer.Replace('я', ' ').Trim();
                dgvStateKommGSM.CellsArea.SetCellValue(dgvStateKommGSM.RowsHierarchy.Items[7], dgvStateKommGSM.ColumnsHierarchy.Items[0], sCCIDNomer);//"NomerGSM;

                buffer = new byte[4];
                Array.Copy(dataSettings, 3434, buffer, 0, 2);
                intTimeSuccessSendMessageComGSM = System.BitConverter.ToInt32(buffer, 0);
                dgvStateKommGSM.CellsArea.SetCellValue(dgvStateKommGSM.RowsHierarchy.Items[8], dgvStateKommGSM.ColumnsHierarchy.Items[0], (intTimeSuccessSendMessageComGSM == 65535) ? "еще не запрашивался" : intTimeSuccessSendMessageComGSM.ToString());//"TimeSuccessSendMessageComGSM"

                dgvStateKommGSM.CellsArea.SetCellValue(dgvStateKommGSM.RowsHierarchy.Items[9], dgvStateKommGSM.ColumnsHierarchy.Items[0], dataSettings[3436].ToString());//"UAkkuGSM";

                dgvStateKommGSM.Refresh();
            }
            catch { }
        }

        /// <summary>
        /// Fills the cbP and cbZ lists, selects the entries that match the fields p and z, and
        /// disables the cbZ entries that are too short for the chosen cbP value.
        /// </summary>
        private void fillCBPZ()
        {
            cbP.Items.Clear();

            cbP.DropDownResizeDirection = SizingDirection.Up | SizingDirection.Down;
            cbP.DropDownList = true;

            cbZ.DropDownResizeDirection = SizingDirection.Up | SizingDirection.Down;
            cbZ.DropDownList = true;

            // Each cbP value times 8 gives the seconds in its label, for example 9 × 8 = 72.
            ListItem item = new ListItem();
            item.Text = "8 cек.";
            item.Value = 1;
            cbP.Items.Add(item);
            item = new ListItem();
            item.Text = "24 cек.";
            item.Value = 3;
            cbP.Items.Add(item);
            item = new ListItem();
            item.Text = "72 cек.";
            item.Value = 9;
            cbP.Items.Add(item);
            item = new ListItem();
            item.Text = "200 cек.";
            item.Value = 25;
            cbP.Items.Add(item);

            // Index 0 is the fallback. If p matches no value it stays selected, and if p matches
            // several values the last match wins.
            cbP.SelectedIndex = 0;

            for (int i = 0; i < cbP.Items.Count; i++)
            {
                if (p == Convert.ToInt32(cbP.Items[i].Value))
                {
                    cbP.SelectedIndex = i;
                }
            }

            cbP.DropDownHeight = cbP.Items.Count * (cbP.ItemHeight + 5);
            cbZ.Items.Clear();
            // The cbZ values follow the same 8-second step, rounded up: 300 s / 8 = 37.5 becomes
            // 38 for "5 мин.".
            item = new ListItem();
            item.Text = "1 мин.";
            item.Value = 8;
            cbZ.Items.Add(item);
            item = new ListItem();
            item.Text = "5 мин.";
            item.Value = 38;
            cbZ.Items.Add(item);
            item = new ListItem();
            item.Text = "15 мин.";
            item.Value = 113;
            cbZ.Items.Add(item);
            item = new ListItem();
            item.Text = "30 мин.";
            item.Value = 225;
            cbZ.Items.Add(item);

            // Index 3 ("30 мин.") is the fallback when z matches no value.
            cbZ.SelectedIndex = 3;

            foreach (ListItem stitem in cbZ.Items)
            {

                // The multiplication and division run in integers before the cast, so Floor
                // changes nothing. For P = 25 the limit is 36, so only "1 мин." (8) is disabled.
                // For P = 9 the limit is 324 / 25 = 12, which again disables 8. For P = 1 or 3
                // every entry stays enabled.
                double limit = Math.Floor((double)(Convert.ToInt32(cbP.SelectedItem.Value) * 36 / 25));
                if (limit < Convert.ToInt32(stitem.Value))
                {
                    stitem.Enabled = true;
                }
                else 
                {
                    stitem.Enabled = false;
                }
            }

            // The match on z ignores the Enabled flags set just above.
            for (int i = 0; i < cbZ.Items.Count; i++)
            {
                if (z == Convert.ToInt32(cbZ.Items[i].Value))
                {
                    cbZ.SelectedIndex = i;
                }
            }
            
            // The drop-down height fits all items with 5 pixels each; 4 items of height 20 give
            // 100.
            cbZ.DropDownHeight = cbZ.Items.Count * (cbZ.ItemHeight + 5);
            
        }

        /// <summary>
        /// Loads every row of the Image table into imgListIconHS, making one extra query per row to
        /// fetch the picture by Id.
        /// </summary>
        private void LoadImageList()
        {
            DataView dvTypeName = Func.getSelectDb(conn, "select Id, NameImage, [Value] from [Image]");
            Image img;
            foreach (DataRowView drTypeName in dvTypeName)
            {
                img = Func.getImgOfDb(conn, "select img from [Image] where Id = " + Convert.ToInt32(drTypeName[0]));
                // The key joins NameImage and Value with no separator, so code that looks up icons
                // must build the key the same way.
                imgListIconHS.Images.Add(drTypeName[1].ToString() + drTypeName[2].ToString(), img);
            }
        }
    }
}
