/*
 * Decodes device state from the dataSettings byte array into two VIBlend grids on Form1.
 * fillStateGenParamm shows general flags, relays and a supply threshold in a one-column grid, and
 * fillStateLine shows type, state and voltage for each zone. Both methods clear their grid,
 * rebuild the column and row hierarchies, write cells by row index and then refresh the control.
 * In fillStateGenParamm the row captions come from pribor._arrFieldStateFailure while the values
 * come from fixed byte offsets, so the two orders must match.
 */
using System;
using System.Windows.Forms;
using VIBlend.Utilities;
using VIBlend.WinForms.DataGridView;
using VIBlend.WinForms.Controls;

namespace SettingPribors
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Rebuilds the general-state grid. Captions come from the pribor field list and values are
        /// decoded from bytes 3336–3339 of dataSettings, written by position into rows 0 to 12.
        /// </summary>
        private void fillStateGenParamm() {
            DGVStateGenParamm.Clear();
            DGVStateGenParamm.ScrollBarsEnabled = true;                        

            Hierarchy colHierarch = DGVStateGenParamm.ColumnsHierarchy;
            Hierarchy rowHierarch = DGVStateGenParamm.RowsHierarchy;
            colHierarch.Items.Add("Значение");
            // The value column takes the grid width minus the 220-pixel row header set below, so
            // together they span the control.
            colHierarch.Items[0].Width = DGVStateGenParamm.Width - 220;

            HierarchyItem hierItem;            
            // One row is added per list entry. The writes below address rows 0 through 12, so the
            // list needs at least 13 entries, in the same order as the reads.
            foreach (arrFieldObj item in pribor._arrFieldStateFailure)
            {
                hierItem = rowHierarch.Items.Add(item._name);
                hierItem.Resizable = false;
                hierItem.Width = 220;
            }

            // Byte 3339 is read at positions 0, 1, 3, 4 and 5, in that order. For the first two, 0
            // is shown as "Выключена" and anything else as "Включена".
            int intParam = Func.getIntFromByte(dataSettings[3339], 0, 1); //флаг выключения ГРОМКОГОВОРИТЕЛЯ
            // countRows is the index of the row being filled and goes up by one after each value.
            // Reordering any block therefore shifts every later value onto a different caption.
            int countRows = 0;
            if (intParam == 0)
                DGVStateGenParamm.CellsArea.SetCellValue(rowHierarch.Items[countRows], colHierarch.Items[0], "Выключена");
            else
                DGVStateGenParamm.CellsArea.SetCellValue(rowHierarch.Items[countRows], colHierarch.Items[0], "Включена");                                    
            countRows++;
            intParam = Func.getIntFromByte(dataSettings[3339], 1, 1); //флаг выключения АКУСТИЧЕСКИХ ОПОВЕЩАТЕЛЕЙ
            if (intParam == 0)
                DGVStateGenParamm.CellsArea.SetCellValue(rowHierarch.Items[countRows], colHierarch.Items[0], "Выключена");
            else
                DGVStateGenParamm.CellsArea.SetCellValue(rowHierarch.Items[countRows], colHierarch.Items[0], "Включена");                                    
            countRows++;
            // For the three relay rows, 0 is shown as "Разомкнут" (open) and anything else as
            // "Замкнут" (closed).
            intParam = Func.getIntFromByte(dataSettings[3339], 3, 1); //СИГНАЛЬНОЕ РЕЛЕ СИГНАЛИЗАЦИИ
            if (intParam == 0)
                DGVStateGenParamm.CellsArea.SetCellValue(rowHierarch.Items[countRows], colHierarch.Items[0], "Разомкнут");
            else
                DGVStateGenParamm.CellsArea.SetCellValue(rowHierarch.Items[countRows], colHierarch.Items[0], "Замкнут");                                    
            countRows++;
            intParam = Func.getIntFromByte(dataSettings[3339], 4, 1); //РЕЛЕ "ШЛЕЙФ 1"
            if (intParam == 0)
                DGVStateGenParamm.CellsArea.SetCellValue(rowHierarch.Items[countRows], colHierarch.Items[0], "Разомкнут");
            else
                DGVStateGenParamm.CellsArea.SetCellValue(rowHierarch.Items[countRows], colHierarch.Items[0], "Замкнут");                                    
            countRows++;
            intParam = Func.getIntFromByte(dataSettings[3339], 5, 1); //РЕЛЕ "ШЛЕЙФ 2"
            if (intParam == 0)
                DGVStateGenParamm.CellsArea.SetCellValue(rowHierarch.Items[countRows], colHierarch.Items[0], "Разомкнут");
            else
                DGVStateGenParamm.CellsArea.SetCellValue(rowHierarch.Items[countRows], colHierarch.Items[0], "Замкнут");                                    
            countRows++;
            // The whole byte is a voltage in tenths of a volt: 123 becomes 12.3 and is shown as
            // "12.3 В.". The decimal separator follows the current culture because the float is
            // concatenated into the string.
            intParam = dataSettings[3338]; //порог напряжения ПИТАНИЯ
            float t = intParam * 0.1f;
            DGVStateGenParamm.CellsArea.SetCellValue(rowHierarch.Items[countRows], colHierarch.Items[0], t + " В.");            
            countRows++;

            
            // These two rows are inverted compared with the flags above: 0 is shown as "Есть"
            // (present) and anything else as "Нет" (absent).
            intParam = Func.getIntFromByte(dataSettings[3336], 0, 1); //ГЕРКОН
            if (intParam == 0)
                DGVStateGenParamm.CellsArea.SetCellValue(rowHierarch.Items[countRows], colHierarch.Items[0], "Есть");
            else
                DGVStateGenParamm.CellsArea.SetCellValue(rowHierarch.Items[countRows], colHierarch.Items[0], "Нет");                                    
            countRows++;
            intParam = Func.getIntFromByte(dataSettings[3336], 1, 1); //АККУМУЛЯТОР
            if (intParam == 0)
                DGVStateGenParamm.CellsArea.SetCellValue(rowHierarch.Items[countRows], colHierarch.Items[0], "Есть");
            else
                DGVStateGenParamm.CellsArea.SetCellValue(rowHierarch.Items[countRows], colHierarch.Items[0], "Нет");                                    
            countRows++;
            // Byte 3337 is read at positions 5, 4, 6, 7 and then 2. The rows follow this read
            // order, not bit order. 0 means "Норма" and anything else means a fault.
            intParam = Func.getIntFromByte(dataSettings[3337], 5, 1); //ИЗМЕРЕНИЕ НАПРЯЖЕНИЯ В ЗОНАХ
            if (intParam == 0)
                DGVStateGenParamm.CellsArea.SetCellValue(rowHierarch.Items[countRows], colHierarch.Items[0], "Норма");
            else
                DGVStateGenParamm.CellsArea.SetCellValue(rowHierarch.Items[countRows], colHierarch.Items[0], "Неисправность");                                    
            countRows++;
            intParam = Func.getIntFromByte(dataSettings[3337], 4, 1); //ИЗМЕРЕНИЕ НАПРЯЖЕНИЯ АККУМУЛЯТОРА
            if (intParam == 0)
                DGVStateGenParamm.CellsArea.SetCellValue(rowHierarch.Items[countRows], colHierarch.Items[0], "Норма");
            else
                DGVStateGenParamm.CellsArea.SetCellValue(rowHierarch.Items[countRows], colHierarch.Items[0], "Неисправность");                                    
            countRows++;
            intParam = Func.getIntFromByte(dataSettings[3337], 6, 1); //ИЗМЕРЕНИЕ НАПРЯЖЕНИЯ СЕТИ
            if (intParam == 0)
                DGVStateGenParamm.CellsArea.SetCellValue(rowHierarch.Items[countRows], colHierarch.Items[0], "Норма");
            else
                DGVStateGenParamm.CellsArea.SetCellValue(rowHierarch.Items[countRows], colHierarch.Items[0], "Неисправность");                                    
            countRows++;
            intParam = Func.getIntFromByte(dataSettings[3337], 7, 1); //ИЗМЕРЕНИЕ НАПРЯЖЕНИЯ В ШЛЕЙФЕ
            if (intParam == 0)
                DGVStateGenParamm.CellsArea.SetCellValue(rowHierarch.Items[countRows], colHierarch.Items[0], "Норма");
            else
                DGVStateGenParamm.CellsArea.SetCellValue(rowHierarch.Items[countRows], colHierarch.Items[0], "Неисправность");                                    
            countRows++;
            // This is the last row, so countRows is not advanced. The refresh that follows
            // repaints the grid with all thirteen values.
            intParam = Func.getIntFromByte(dataSettings[3337], 2, 1); //ВСКРЫТИЕ
            if (intParam == 0)
                DGVStateGenParamm.CellsArea.SetCellValue(rowHierarch.Items[countRows], colHierarch.Items[0], "Норма");
            else
                DGVStateGenParamm.CellsArea.SetCellValue(rowHierarch.Items[countRows], colHierarch.Items[0], "Вскрыт");
            ((Control)DGVStateGenParamm).Refresh();
        }

        /// <summary>
        /// Rebuilds the zone grid: one row per zone, with the type, state and voltage read from the
        /// two-byte record of that zone starting at offset 3344.
        /// </summary>
        private void fillStateLine() {
            DGVStateLine.Clear();
            DGVStateLine.ScrollBarsEnabled = true;
            // Fixes the column header while the zone rows scroll.
            DGVStateLine.ColumnsHierarchy.Fixed = true;                        
            HierarchyItem col;
            Hierarchy columnsHierarch = DGVStateLine.ColumnsHierarchy;
            Hierarchy rowsHierarch = DGVStateLine.RowsHierarchy;
            col = columnsHierarch.Items.Add("Тип"); // Имя столбца 
            col.Width = 80;
            col = columnsHierarch.Items.Add("Состояние"); 
            col.Width = 120;                        
            col = columnsHierarch.Items.Add("Напряжение");
            // The voltage column starts hidden. Its final width is set after the loop, based on
            // isRRKomm.
            col.Width = 0;
            
            
            #region параметры зон
            HierarchyItem hierItem;

            // The buffer holds 32 zones of two bytes each, so dataSettings must extend to at least
            // offset 3407.
            byte[] dataZonesParamm = new byte[64]; //a1-a32          
            Array.Copy(dataSettings, 3344, dataZonesParamm, 0, dataZonesParamm.Length);
            // kol points at the first byte of the current zone and advances by 2 per zone.
            // countZonePribor above 32 would read past the 64-byte buffer.
            int kol = 0; //счетчик массива байт
            for (int i = 0; i < countZonePribor; i++)
            {
                hierItem = rowsHierarch.Items.Add((i + 1).ToString() + " зона");
                hierItem.Resizable = false;         
                
                // intBit34 is only a selector: 17 when position 3 of the zone's first byte is 0
                // (security zone) and 18 otherwise (fire zone). It picks which state table below
                // is used.
                int intBit34;
                if (Func.getIntFromByte(dataZonesParamm[kol], 3, 1) == 0)
                    intBit34 = 17;
                else                                    
                    intBit34 = 18;
                                
                // Type column: 0 at position 3 is shown as "Охранная" (security) and 1 as
                // "Пожарная" (fire).
                if (Func.getIntFromByte(dataZonesParamm[kol], 3, 1) == 0)
                    DGVStateLine.CellsArea.SetCellValue(rowsHierarch.Items[i], columnsHierarch.Items[0], "Охранная");
                else if (Func.getIntFromByte(dataZonesParamm[kol], 3, 1) == 1)
                    DGVStateLine.CellsArea.SetCellValue(rowsHierarch.Items[i], columnsHierarch.Items[0], "Пожарная");                        
                if (intBit34 == 17)
                {
                    // Security-zone state table: 0 is disarmed, 1–3 normal, 4–5 alarm, 6 normal
                    // after auto-reset, 7 silent alarm. A value outside 0–7 leaves the state cell
                    // empty.
                    int intParam = Func.getIntFromByte(dataZonesParamm[kol], 0, 7);
                    switch (intParam)
                    {
                        case 0:
                            DGVStateLine.CellsArea.SetCellValue(rowsHierarch.Items[i], columnsHierarch.Items[1], "Снята");
                            break;
                        case 1:
                        case 2:
                        case 3:
                            DGVStateLine.CellsArea.SetCellValue(rowsHierarch.Items[i], columnsHierarch.Items[1], "Норма");
                            break;
                        case 4:
                        case 5:
                            DGVStateLine.CellsArea.SetCellValue(rowsHierarch.Items[i], columnsHierarch.Items[1], "Тревога");
                            break;
                        case 6:
                            DGVStateLine.CellsArea.SetCellValue(rowsHierarch.Items[i], columnsHierarch.Items[1], "Норма после автовозврата");
                            break;
                        case 7:
                            DGVStateLine.CellsArea.SetCellValue(rowsHierarch.Items[i], columnsHierarch.Items[1], "Тихая тревога");
                            break;
                    }                    
                }
                if (intBit34 == 18)
                {
                    // Fire-zone state table: it shares 0–3 with the security table but maps 4 to
                    // one detector triggered, 5 to fire, 6 to fault and 7 to verification in
                    // progress. Other values leave the cell empty.
                    int intParam = Func.getIntFromByte(dataZonesParamm[kol], 0, 7);
                    switch (intParam)
                    {
                        case 0:
                            DGVStateLine.CellsArea.SetCellValue(rowsHierarch.Items[i], columnsHierarch.Items[1], "Снята");
                            break;
                        case 1:
                        case 2:
                        case 3:
                            DGVStateLine.CellsArea.SetCellValue(rowsHierarch.Items[i], columnsHierarch.Items[1], "Норма");
                            break;
                        case 4:
                            DGVStateLine.CellsArea.SetCellValue(rowsHierarch.Items[i], columnsHierarch.Items[1], "Сработал 1 ИП (внимание)");
                            break;
                        case 5:
                            DGVStateLine.CellsArea.SetCellValue(rowsHierarch.Items[i], columnsHierarch.Items[1], "Пожар");
                            break;
                        case 6:
                            DGVStateLine.CellsArea.SetCellValue(rowsHierarch.Items[i], columnsHierarch.Items[1], "Неисправность");
                            break;
                        case 7:
                            DGVStateLine.CellsArea.SetCellValue(rowsHierarch.Items[i], columnsHierarch.Items[1], "Идет разведка");
                            break;
                    }
                }

                // The zone's second byte is its voltage in tenths of a volt: 57 becomes 5.7 and is
                // shown as "5.7 В.".
                double intParam1 = dataZonesParamm[kol+1] * 0.1;
                DGVStateLine.CellsArea.SetCellValue(rowsHierarch.Items[i], columnsHierarch.Items[2], intParam1 + " В.");                
                // Moves kol to the next zone's two-byte record.
                kol = kol + 2;
            }
            #endregion

            // The voltage column stays hidden (width 0) when isRRKomm is true and is shown at 90
            // pixels otherwise. The values are filled either way.
            if (isRRKomm)
                DGVStateLine.ColumnsHierarchy.Items[2].Width = 0;
            else
                DGVStateLine.ColumnsHierarchy.Items[2].Width = 90;

            ((Control)DGVStateLine).Refresh();
        }
    }
}
