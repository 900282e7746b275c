/*
 * Builds queues of fixed-size packets that read or write a device's configuration, and moves the
 * configuration between the device object, the grids and the database. fillQueue chooses the write
 * or read sequence, and fillQueueWriteEntity and fillQueueReadEntity append checksummed packets to
 * the shared queue. dataSettings is the shared byte image: write packets copy 16-byte blocks out
 * of it, and fillDBFromArrayIndex decodes it into table rows. Packets addressed to block 54 drive
 * adding, setting, resetting and removing RR devices, opened and closed by
 * fillQueueWriteEntityDeviceStart and fillQueueWriteEntityDeviceFinish. A timer and the state
 * callback turn status fields and received block numbers into message boxes, grid refreshes and
 * status-label text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data.OleDb;
using VIBlend.WinForms.DataGridView;
using SettingPribors.Objects;
using System.IO.Ports;
using Microsoft.Win32;

using VIBlend.Utilities;
using VIBlend.WinForms.Controls;


namespace SettingPribors
{
	public partial class Form1 : Form 
    {
        #region методы

        /// <summary>
        /// Paints red each input-line cell and each device row where an RR device and an input line
        /// point at each other, and white otherwise; drawSH and drawDevice choose which grid is
        /// repainted. A line and a device match when the device's _nummLine minus 1 equals the
        /// line's _idLine, so _nummLine counts from 1 and _idLine from 0. For example, a mode-0
        /// line with _idLine 2 and a subtype-1 device with _nummLine 3 turn both cells red.
        /// </summary>
        void validDeviceZoneChangeColor(bool drawSH, bool drawDevice)
        {
            if (drawSH)
            {
                foreach (LinesIN line in this.pribor._arrLineIN)
                {
                    // Lines whose mode is not 0, 2 or 3 keep this empty list and are painted
                    // white.
                    List<RR> subDevice = new List<RR>(); 
                    if (line._mode == 0)
                    {
                        // Mode 0 pairs only with subtype-1 devices.
                        subDevice = this.pribor._arrRR.FindAll(delegate(RR rr) { if (rr._subType == 1 && line._idLine == rr._nummLine - 1) return true; return false; });
                    }
                    if (line._mode == 2 || line._mode == 3)
                    {
                        // Modes 2 and 3 both pair with subtype-2 devices.
                        subDevice = this.pribor._arrRR.FindAll(delegate(RR rr) { if (rr._subType == 2 && line._idLine == rr._nummLine - 1) return true; return false; });
                    }
                    // The colour goes into column 4, so a grid with fewer than five columns is
                    // left untouched. The row is taken straight from _idLine, which assumes the
                    // row order follows the line ids.
                    if (DGVSHParamm.ColumnsHierarchy.Items.Count >= 5)
                    {
                        if (subDevice.Count != 0)
                            DGVSHParamm.CellsArea.SetCellDrawStyle(DGVSHParamm.RowsHierarchy.Items[line._idLine], DGVSHParamm.ColumnsHierarchy.Items[4], changeColorCell(DGVSHParamm, 1, 1, Color.Red, Color.Black));
                        else
                            DGVSHParamm.CellsArea.SetCellDrawStyle(DGVSHParamm.RowsHierarchy.Items[line._idLine], DGVSHParamm.ColumnsHierarchy.Items[4], changeColorCell(DGVSHParamm, 1, 1, Color.White, Color.Black));
                    }
                }
            }
            if (drawDevice)
            {
                // index counts only the devices that get a row, so device rows line up with the RR
                // entries whose _typeDevice is not -1, in list order; skipped entries don't
                // advance it.
                int index = 0;
                List<LinesIN> clashLines = null;
                foreach (RR rr in this.pribor._arrRR)
                {
                    // Entries with _typeDevice -1 have no row in DGVDeviceZone and are neither
                    // coloured nor counted.
                    if (rr._typeDevice != -1)
                    {
                        clashLines = new List<LinesIN>();
                        // This is the same pairing rule seen from the device side; a device of any
                        // other subtype keeps the empty list and turns white.
                        if (rr._subType == 1)
                        {
                            clashLines = this.pribor._arrLineIN.FindAll(delegate(LinesIN line) { if (line._mode == 0 && line._idLine == rr._nummLine - 1) return true; return false; });
                        }
                        else if (rr._subType == 2)
                        {
                            clashLines = this.pribor._arrLineIN.FindAll(delegate(LinesIN line) { if (line._mode == 2 || line._mode == 3) { if (line._idLine == rr._nummLine - 1)return true; } return false; });
                        }
                        if (clashLines.Count != 0)
                        {
                            // The whole row is styled here, unlike the single column-4 cell in the
                            // line grid.
                            DGVDeviceZone.CellsArea.SetCellDrawStyle(DGVDeviceZone.RowsHierarchy.Items[index], changeColorCell(DGVDeviceZone, 1, 1, Color.Red, Color.Black));
                        }
                        else
                        {
                            DGVDeviceZone.CellsArea.SetCellDrawStyle(DGVDeviceZone.RowsHierarchy.Items[index], changeColorCell(DGVDeviceZone, 1, 1, Color.White, Color.Black));
                        }
                        index++;
                    }
                }
            }
        }
        //  формирование массива данных на запись для 
        byte[] createArrByteForPocketsWrite()
        {
            //  структура пакета: 
            //  байт кол-ва информации,(0)

            //  байт адреса устройства,(1)
            //  команда на запись(0xFF),(2)
            // байт задержки(0x2С),(3)
            //  младший байт адреса,(4)
            //  старший байт адреса,(5)
            //  количество байт данных для записи(любое кроме 0),(6)
            //  (если кол-во байт 8) байты данных.(7-14)

            byte[] arrDataWrite = new byte[23];
            // Byte 0 carries the full packet length, 23. The data region at indexes 6..21 holds
            // exactly one 16-byte block, and index 22, the last, is left for the checksum that
            // every caller writes after filling the packet.
            arrDataWrite[0] = 23;
            arrDataWrite[1] = 0xFF;
            arrDataWrite[2] = 0x2C;
            // Bytes 3 to 5 start at zero here. Callers put the block number into byte 5 and, for
            // block-54 packets, a sub-command into byte 8.
            arrDataWrite[3] = 0;
            arrDataWrite[4] = 0;
            arrDataWrite[5] = 0;
            return arrDataWrite;
        }
        //  формирование массива данных на чтение для
        byte[] createArrByteForPocketsRead()
        {
            // A read request is 7 bytes: the length in byte 0, the fixed values in bytes 1 and 2,
            // the block number that callers store in byte 5, and the checksum in byte 6, the last
            // index.
            byte[] arrDataWrite = new byte[7];
            arrDataWrite[0] = 7;
            arrDataWrite[1] = 0xFF;
            // Byte 2 is 61 here, where write packets use 0x2C; bytes 1, 3 and 4 match the write
            // layout.
            arrDataWrite[2] = 61;
            arrDataWrite[3] = 0;
            arrDataWrite[4] = 0;
            return arrDataWrite;
        }
        /// <summary>
        /// Enqueues the whole write or read sequence. action must be exactly "write" or "read"; any
        /// other value enqueues nothing but still sets refreshControls. IsQueueFill is raised only
        /// while the packets are being appended.
        /// </summary>
        void fillQueue(string action)
        {
            IsQueueFill = true;
            if (action == "write")
            {
                // The write packets copy from dataSettings, so the device object's fields are
                // converted into the byte image first; otherwise the packets would carry whatever
                // the image held before.
                dataSettings = pribor.convertFieldInByte(dataSettings, connIntegr);
                // Begin goes first and End last, so every block packet sits between them. GSM
                // blocks are sent only when isGSMKomm1 is not empty.
                fillQueueWriteEntity("Begin");
                fillQueueWriteEntity("genParamm");
                fillQueueWriteEntity("LineParamm");
                fillQueueWriteEntity("KeyParamm");
                fillQueueWriteEntity("NameZone");
                if (isGSMKomm1 != "")
                    fillQueueWriteEntity("KommGSMParamm");
                fillQueueWriteEntity("End");
            }
            else if (action == "read")
            {
                // Puts the 209 query at the head of the read and switches action to read.
                getMetadataPribor();
                fillQueueReadEntity("genParamm");
                fillQueueReadEntity("LineParamm");
                fillQueueReadEntity("KeyParamm");
                fillQueueReadEntity("NameZone");
                // State blocks follow the settings in this order: 209, then 214–215 when GSM is
                // present, then 210–213, then 216–227 and the reset/training pair when isRRKomm is
                // set. ChangeStateLineRR reacts to the last block of each group: 213, 215 and 227.
                fillQueueReadEntity("stateGenParamm");
                if (isGSMKomm1 != "")
                {
                    fillQueueReadEntity("stateKommGSMParamm");
                    fillQueueReadEntity("KommGSMParamm");
                }
                fillQueueReadEntity("stateLineParamm");
                if (isRRKomm)
                {
                    fillQueueReadEntity("stateLineRR");
                    fillQueueReadEntity("trainingDevice");
                }

            }
            // This is set only after the queue is complete.
            refreshControls = true;
            IsQueueFill = false;
        }
        //  построение пакетов для записи
        void fillQueueWriteEntity(string viewAction)
        {
            int startPosition = 0;
            byte[] queueData;
            // Each case only appends packets to the shared queue; an unknown viewAction appends
            // nothing. In the block cases, block number i goes into byte 5, and the 16 bytes of
            // dataSettings starting at (i - 1) * 16 go into bytes 6..21. The image is therefore a
            // flat array of 16-byte blocks numbered from 1.
            switch (viewAction)
            {
                case "Begin":
                    queueData = createArrByteForPocketsWrite();
                    // Begin leaves byte 5 at 0 and takes its two payload bytes from metaData, so
                    // metaData must already be filled by an earlier read.
                    queueData[7] = metaData[1];// тип прибора
                    queueData[8] = metaData[0];//  версия прибора
                    // The checksum is computed from the finished packet while its last byte is
                    // still zero, then stored there; it must be the last write to the packet.
                    queueData[queueData.Length - 1] = (byte)Func.calcCheckSumm(queueData);
                    queue.Enqueue(new sendDataPocket(queueData));
                    break;
                case "genParamm":
                    // генерального раздела
                    queueData = createArrByteForPocketsWrite();
                    queueData[5] = 201;//
                    // 3200 is (201 - 1) * 16, the same block-to-offset rule that the loops below
                    // use.
                    startPosition = 3200;
                    Array.Copy(dataSettings, startPosition, queueData, 6, 16);
                    queueData[queueData.Length - 1] = (byte)Func.calcCheckSumm(queueData);
                    queue.Enqueue(new sendDataPocket(queueData));
                    break;
                case "LineParamm":
                    // разделов и шлейфов
                    for (int i = 193; i <= 200; i++)
                    {
                        queueData = createArrByteForPocketsWrite();
                        queueData[5] = (byte)i;
                        // Blocks 193..200 map to offsets 3072..3184, so the line section occupies
                        // bytes 3072..3199 of the image, just below the general block at 3200.
                        startPosition = (i - 1) * 16;
                        Array.Copy(dataSettings, startPosition, queueData, 6, 16);
                        queueData[queueData.Length - 1] = (byte)Func.calcCheckSumm(queueData);
                        queue.Enqueue(new sendDataPocket(queueData));
                    }
                    break;
                case "KeyParamm":
                    // ключи взятия-снятия
                    for (int i = 65; i <= 192; i++)
                    {
                        queueData = createArrByteForPocketsWrite();
                        queueData[5] = (byte)i;
                        // Blocks 65..192 are 128 blocks, at offsets 1024..3071.
                        startPosition = (i - 1) * 16;
                        Array.Copy(dataSettings, startPosition, queueData, 6, 16);
                        queueData[queueData.Length - 1] = (byte)Func.calcCheckSumm(queueData);
                        queue.Enqueue(new sendDataPocket(queueData));
                    }
                    break;
                case "KommGSMParamm":
                    for (int i = 1; i <= 38; i++)
                    {
                        queueData = createArrByteForPocketsWrite();
                        queueData[5] = (byte)i;
                        // Blocks 1..38 cover bytes 0..607 of the image.
                        startPosition = (i - 1) * 16;
                        Array.Copy(dataSettings, startPosition, queueData, 6, 16);
                        queueData[queueData.Length - 1] = (byte)Func.calcCheckSumm(queueData);
                        queue.Enqueue(new sendDataPocket(queueData));
                    }
                    break;
                case "NameZone":
                    //  имен зон
                    for (int i = 39; i <= 53; i++)
                    {
                        queueData = createArrByteForPocketsWrite();
                        queueData[5] = (byte)i;
                        // Blocks 39..53 are 15 blocks, at offsets 608..847.
                        startPosition = (i - 1) * 16;
                        Array.Copy(dataSettings, startPosition, queueData, 6, 16);
                        queueData[queueData.Length - 1] = (byte)Func.calcCheckSumm(queueData);
                        queue.Enqueue(new sendDataPocket(queueData));
                    }
                    break;
                case "End":
                    //  сколько данных будет записано
                    queueData = createArrByteForPocketsWrite();
                    // Both End packets use block 0 and differ only in byte 6, 1 and then 3, and
                    // they are enqueued in that order.
                    queueData[5] = 0;
                    queueData[6] = 1;
                    queueData[queueData.Length - 1] = (byte)Func.calcCheckSumm(queueData);
                    queue.Enqueue(new sendDataPocket(queueData));
                    //  запись данных
                    queueData = createArrByteForPocketsWrite();
                    queueData[5] = 0;
                    queueData[6] = 3;
                    queueData[queueData.Length - 1] = (byte)Func.calcCheckSumm(queueData);
                    queue.Enqueue(new sendDataPocket(queueData));
                    break;
                case "DelDevice":
                    //  установка кол-ва устройств к записи
                    queueData = createArrByteForPocketsWrite();
                    // All the remaining cases address block 54 with byte 6 set to 0 and choose the
                    // operation through byte 8: 3 delete, 5 settings, 1 state, 2 end, 4 reset, and
                    // 6 and 7 for the two write modes. AddDevice leaves byte 8 at 0.
                    queueData[5] = 54;
                    queueData[6] = 0;
                    queueData[8] = 3;
                    // indexPocketDelDevice selects a 13-byte record of arrDelDevice and places it
                    // at bytes 9..21; index 2 copies arrDelDevice[26..38]. The array must hold at
                    // least (indexPocketDelDevice + 1) * 13 bytes, or Array.Copy throws.
                    Array.Copy(arrDelDevice, indexPocketDelDevice * 13, queueData, 9, 13);
                    queueData[queueData.Length - 1] = (byte)Func.calcCheckSumm(queueData);
                    queue.Enqueue(new sendDataPocket(queueData));
                    break;
                case "AddDevice":
                    queueData = createArrByteForPocketsWrite();
                    queueData[5] = 54;
                    queueData[6] = 0;
                    // deviceIndex and nummZone are the fields stored by
                    // fillQueueWriteEntityDeviceStart, not parameters. The byte casts keep only
                    // the low 8 bits, so 260 would become 4.
                    queueData[13] = (byte)deviceIndex;
                    // Byte 14 gets 6 only for deviceIndex 2 and stays 0 otherwise.
                    if (deviceIndex == 2)
                        queueData[14] = 6;
                    queueData[15] = (byte)nummZone;
                    queueData[queueData.Length - 1] = (byte)Func.calcCheckSumm(queueData);
                    queue.Enqueue(new sendDataPocket(queueData));
                    break;
                case "SettingDevice":
                    queueData = createArrByteForPocketsWrite();
                    queueData[5] = 54;
                    queueData[6] = 0;
                    queueData[8] = 5;
                    // Convert.ToByte throws, rather than truncating, when the selected value lies
                    // outside 0..255, so a bad selection aborts before anything is enqueued.
                    queueData[20] = Convert.ToByte(cbZ.SelectedItem.Value);
                    queueData[21] = Convert.ToByte(cbP.SelectedItem.Value);
                    queueData[queueData.Length - 1] = (byte)Func.calcCheckSumm(queueData);
                    queue.Enqueue(new sendDataPocket(queueData));
                    break;
                case "stateAddDevice":
                    queueData = createArrByteForPocketsWrite();
                    queueData[5] = 54;
                    queueData[6] = 0;
                    queueData[8] = 1;
                    queueData[queueData.Length - 1] = (byte)Func.calcCheckSumm(queueData);
                    queue.Enqueue(new sendDataPocket(queueData));
                    break;
                case "EndDevice":
                    queueData = createArrByteForPocketsWrite();
                    queueData[5] = 54;
                    queueData[6] = 0;
                    queueData[8] = 2;
                    queueData[queueData.Length - 1] = (byte)Func.calcCheckSumm(queueData);
                    queue.Enqueue(new sendDataPocket(queueData));
                    break;
                case "resetDevice":
                    queueData = createArrByteForPocketsWrite();
                    queueData[5] = 54;
                    queueData[6] = 0;
                    queueData[8] = 4;
                    // waitNumberDevice goes into byte 21, the last data byte before the checksum.
                    queueData[21] = (byte)waitNumberDevice;
                    queueData[queueData.Length - 1] = (byte)Func.calcCheckSumm(queueData);
                    queue.Enqueue(new sendDataPocket(queueData));
                    break;
                case "modeWriteRR":
                    queueData = createArrByteForPocketsWrite();
                    queueData[5] = 54;
                    queueData[6] = 0;
                    queueData[8] = 6;
                    queueData[queueData.Length - 1] = (byte)Func.calcCheckSumm(queueData);
                    queue.Enqueue(new sendDataPocket(queueData));
                    break;
                case "modeNoWriteRR":
                    queueData = createArrByteForPocketsWrite();
                    queueData[5] = 54;
                    queueData[6] = 0;
                    queueData[8] = 7;
                    queueData[queueData.Length - 1] = (byte)Func.calcCheckSumm(queueData);
                    queue.Enqueue(new sendDataPocket(queueData));
                    break;
            }

        }
        //  построение пакетов для чтения
        void fillQueueReadEntity(string viewAction)
        {
            byte[] queueData;
            // Each case appends read requests only, each naming one block in byte 5; an unknown
            // viewAction appends nothing.
            switch (viewAction)
            {
                case "genParamm":
                    // генерального раздела
                    queueData = createArrByteForPocketsRead();
                    queueData[5] = 201;
                    queueData[queueData.Length - 1] = (byte)Func.calcCheckSumm(queueData);
                    queue.Enqueue(new sendDataPocket(queueData));
                    break;
                case "LineParamm":
                    // разделов и шлейфов
                    for (int i = 193; i <= 200; i++)
                    {
                        queueData = createArrByteForPocketsRead();
                        queueData[5] = (byte)i;
                        queueData[queueData.Length - 1] = (byte)Func.calcCheckSumm(queueData);
                        queue.Enqueue(new sendDataPocket(queueData));
                    }
                    break;
                case "KeyParamm":
                    // ключи взятия-снятия
                    for (int i = 65; i <= 192; i++)
                    {
                        queueData = createArrByteForPocketsRead();
                        queueData[5] = (byte)i;
                        queueData[queueData.Length - 1] = (byte)Func.calcCheckSumm(queueData);
                        queue.Enqueue(new sendDataPocket(queueData));
                    }
                    break;
                case "KommGSMParamm":
                    for (int i = 1; i <= 38; i++)
                    {
                        queueData = createArrByteForPocketsRead();
                        queueData[5] = (byte)i;
                        queueData[queueData.Length - 1] = (byte)Func.calcCheckSumm(queueData);
                        queue.Enqueue(new sendDataPocket(queueData));
                    }
                    break;
                case "NameZone":
                    // имен зон
                    for (int i = 39; i <= (39 + 11); i++)
                    {
                        queueData = createArrByteForPocketsRead();
                        // This reads blocks 39..50, twelve blocks.
                        queueData[5] = (byte)i;
                        queueData[queueData.Length - 1] = (byte)Func.calcCheckSumm(queueData);
                        queue.Enqueue(new sendDataPocket(queueData));
                    }
                    break;
                case "stateGenParamm":
                    //  stateGenGRSHS
                    queueData = createArrByteForPocketsRead();
                    // 209 is also the block of the query that getMetadataPribor puts at the head
                    // of a read.
                    queueData[5] = 209;
                    queueData[queueData.Length - 1] = (byte)Func.calcCheckSumm(queueData);
                    queue.Enqueue(new sendDataPocket(queueData));
                    break;
                case "stateLineParamm":
                    // состояние ХС
                    for (int i = 210; i <= (210 + 3); i++)
                    {
                        queueData = createArrByteForPocketsRead();
                        // 210 + 3 gives blocks 210..213; 213, the last, is the block
                        // ChangeStateLineRR waits for.
                        queueData[5] = (byte)i;
                        queueData[queueData.Length - 1] = (byte)Func.calcCheckSumm(queueData);
                        queue.Enqueue(new sendDataPocket(queueData));
                    }
                    break;
                case "stateKommGSMParamm":
                    // Blocks 214..215; 215 closes this group.
                    for (int i = 214; i <= (214 + 1); i++)
                    {
                        queueData = createArrByteForPocketsRead();
                        queueData[5] = (byte)i;
                        queueData[queueData.Length - 1] = (byte)Func.calcCheckSumm(queueData);
                        queue.Enqueue(new sendDataPocket(queueData));
                    }
                    break;
                case "stateLineRR":
                    // состояние устройств
                    for (int i = 216; i <= (216 + 11); i++)
                    {
                        queueData = createArrByteForPocketsRead();
                        // 216 + 11 gives twelve blocks, 216..227; 227 ends the device state group.
                        queueData[5] = (byte)i;
                        queueData[queueData.Length - 1] = (byte)Func.calcCheckSumm(queueData);
                        queue.Enqueue(new sendDataPocket(queueData));
                    }
                    break;
                case "trainingDevice":
                    // The block-54 reset packet is queued ahead of the read of block 55, so the
                    // reset is sent first.
                    fillQueueWriteEntity("resetDevice");
                    queueData = createArrByteForPocketsRead();
                    queueData[5] = 55;
                    queueData[queueData.Length - 1] = (byte)Func.calcCheckSumm(queueData);
                    queue.Enqueue(new sendDataPocket(queueData));
                    break;
                // change connect radio-rashirenie
                case "changeKommRR":
                    // Only the first block of the GSM state group (214) and the first of the
                    // device state group (216) are requested, not the whole groups.
                    queueData = createArrByteForPocketsRead();
                    queueData[5] = 214;
                    queueData[queueData.Length - 1] = (byte)Func.calcCheckSumm(queueData);
                    queue.Enqueue(new sendDataPocket(queueData));
                    queueData = createArrByteForPocketsRead();
                    queueData[5] = 216;
                    queueData[queueData.Length - 1] = (byte)Func.calcCheckSumm(queueData);
                    queue.Enqueue(new sendDataPocket(queueData));
                    break;
            }
        }
        void fillArrayFromDB()
        {
            // Refreshes the byte image from the device object, the same conversion as the first
            // step of a write.
            dataSettings = this.pribor.convertFieldInByte(dataSettings, this.connIntegr);
        }
        //  пишет считанные данные в БД
        void fillDBFromArray()
        {
            // The tables are decoded from the one image in this fixed order, and the key and GSM
            // conversions run after all of them are written.
            fillDBFromArrayIndex("genParamm");
            fillDBFromArrayIndex("KommGSMParamm");
            fillDBFromArrayIndex("UsersParamm");
            fillDBFromArrayIndex("LineParamm");
            fillDBFromArrayIndex("NameZone");
            convertKeyToDB();
            convertFailtGSMtoDB();
        }

        /// <summary>
        /// Decodes dataSettings into each existing row of table viewAction for the current device,
        /// issuing one UPDATE per field per row and using the field layout listed in
        /// StructurePockets. A field's byte offset is its Position plus dataBias, and dataBias
        /// grows by each field's Step across rows too. With two fields at Positions 100 and 101 and
        /// Step 8 each, row 0 reads offsets 100 and 109, and row 1 reads 116 and 125.
        /// </summary>
        void fillDBFromArrayIndex(string viewAction)
        {
            string sqlQuery = "";
            DataView structure = Func.getSelectDb(conn, "select * from StructurePockets where TableName='" + viewAction + "'");
            // The loop runs once per row already stored for this device, so rows are only
            // overwritten, never created; their positions are assumed to be 0..count-1.
            int countInTable = Convert.ToInt32(Func.getSelectDb(conn, "select Count(*) from " + viewAction + " where IdPribor=" + idPriborDB)[0][0]);
            int dataBias = 0;
            for (int i = 0; i < countInTable; i++)
            {
                foreach (DataRowView r in structure)
                {
                    // numberRow is the Position without the bias; only the Telephon case uses it.
                    int numberRow = Convert.ToInt32(r["Position"]);
                    int startRow = Convert.ToInt32(r["Position"]) + dataBias;
                    sqlQuery = "";
                    switch (r["TypeData"].ToString())
                    {
                        case "Int":
                            int res = 0;
                            // With PositionInByte -1 the field is written as 0 without reading the
                            // image; otherwise getIntFromByte takes the value from the single byte
                            // at startRow.
                            if (Convert.ToInt32(r["PositionInByte"]) != -1)
                                res = Func.getIntFromByte(dataSettings[startRow], Convert.ToInt32(r["PositionInByte"]), Convert.ToInt32(r["Length"]));
                            sqlQuery = "Update " + r["TableName"] + " set [" + r["FieldName"] + "] = " + res + " where IdPribor = " + idPriborDB +
                                                 " and [Position] = " + i;
                            break;
                        case "String":
                            string resSt = "";
                            // For whole-byte strings, NUL padding becomes spaces and is trimmed;
                            // strings stored inside a byte keep their raw content.
                            if (Convert.ToInt32(r["PositionInByte"]) == -1)
                            {
                                byte[] fieldBytes = new byte[Convert.ToInt32(r["Length"])];
                                Array.Copy(dataSettings, startRow, fieldBytes, 0, fieldBytes.Length);
                                resSt = Func.AsciiArrayToString(fieldBytes);
                                resSt = resSt.Replace('\0', ' ').Trim();
                            }
                            else
                            {
                                byte[] fieldBytes = new byte[Convert.ToInt32(r["Length"])];
                                Array.Copy(dataSettings, startRow, fieldBytes, 0, fieldBytes.Length);
                                resSt = Func.AsciiArrayToString(fieldBytes);
                            }
                            // Doubling single quotes keeps the text inside one SQL string literal.
                            if (resSt != null)
                                resSt = resSt.Replace("'", "''");
                            sqlQuery = "Update " + r["TableName"] + " set [" + r["FieldName"] + "] = '" + resSt + "' where IdPribor = " + idPriborDB +
                                                " and [Position] = " + i;
                            break;
                        case "Telephon":
                            // Each phone number belongs to the user whose NumberUser is stored at
                            // position i, and its bytes lie in a 32-byte entry starting at
                            // Position + NumberUser * 32. A UsersParamm row must exist for each i,
                            // or indexing [0] throws.
                            DataView telephon = Func.getSelectDb(conn, "select NumberUser from UsersParamm where IdPribor = " + idPriborDB + " and [Position]=" + i);
                            int Nomerok = Convert.ToInt32(telephon[0][0]);
                            resSt = "";
                            for (int j = 0; j < Convert.ToInt32(r["Length"]); j++)
                            {
                                // 0xFF bytes are skipped as empty digits. Every other byte except
                                // 0xFB is written as its decimal text, so bytes 7 and 12 give
                                // "712".
                                if (dataSettings[numberRow + Nomerok * 32 + j] != 0xFF)
                                {
                                    if (dataSettings[numberRow + Nomerok * 32 + j] == 0xFB)
                                    {
                                        // 0xFB becomes '+' when byte 15 of the entry is 0xFF and
                                        // 'w' when it is 0x00; with any other value it is dropped.
                                        if (dataSettings[numberRow + Nomerok * 32 + 15] == 0xFF)
                                        {
                                            resSt += '+';
                                        }
                                        else if (dataSettings[numberRow + Nomerok * 32 + 15] == 0x00)
                                        {
                                            resSt += 'w';
                                        }
                                    }
                                    else
                                        resSt += (dataSettings[numberRow + Nomerok * 32 + j]).ToString();
                                }
                            }
                            // Phone updates are matched by NumberUser, not by Position.
                            sqlQuery = "Update " + r["TableName"] + " set [" + r["FieldName"] + "] = '" + resSt + "' where IdPribor = " + idPriborDB +
                                                 " and NumberUser = " + Nomerok;
                            break;
                        case "ArrByte":
                            byte[] dataBytes = new byte[Convert.ToInt32(r["Length"])];
                            Array.Copy(dataSettings, startRow, dataBytes, 0, dataBytes.Length);
                            int resInt = 0;
                            // Only 2- and 4-byte fields are decoded, through BitConverter and
                            // therefore in the machine's byte order; other lengths store 0. A
                            // 2-byte field is signed, so bytes FF FF become -1 on a little-endian
                            // machine.
                            if (dataBytes.Length == 4)
                                resInt = BitConverter.ToInt32(dataBytes, 0);
                            if (dataBytes.Length == 2)
                                resInt = BitConverter.ToInt16(dataBytes, 0);
                            sqlQuery = "Update " + r["TableName"] + " set [" + r["FieldName"] + "] = " + resInt + " where IdPribor = " + idPriborDB +
                                                " and [Position] = " + i;
                            break;
                    }
                    // This makes one database round-trip per field.
                    Func.getUpdateDb(conn, sqlQuery);
                    // Step is added even for fields that were skipped or stored as 0, which keeps
                    // the later offsets aligned.
                    dataBias = dataBias + Convert.ToInt32(r["Step"]);
                }
            }
        }

        /// <summary>
        /// Starts adding an RR device: it drops everything still queued, then queues write mode,
        /// the add packet and a state query, and sets the prompt in wd. deviceIndex -1 does
        /// nothing. The arguments are kept in fields because the AddDevice case reads them from
        /// there, so they must be stored before that call. Any exception is swallowed, leaving the
        /// queue as far as it got.
        /// </summary>
        public void fillQueueWriteEntityDeviceStart(int deviceIndex, int nummZone)
        {
            try
            {
                if (deviceIndex != -1)
                {
                    this.deviceIndex = deviceIndex;
                    this.nummZone = nummZone;
                    queue.Clear();
                    fillQueueWriteEntity("modeWriteRR");
                    fillQueueWriteEntity("AddDevice");
                    fillQueueWriteEntity("stateAddDevice");
                    wd._text = "Включите устройство.";
                }
            }
            catch { }
        }

        /// <summary>
        /// Ends the add sequence: it clears the queue, queues only the packet that leaves write
        /// mode, then refreshes the device grid and the cbP enable state.
        /// </summary>
        public void fillQueueWriteEntityDeviceFinish()
        {
            queue.Clear();
            fillQueueWriteEntity("modeNoWriteRR");
            fillGridDeviceZone();
            EnabledP();
        }

        /// <summary>
        /// Writes 0xFF into the first byte of each of 16 entries of 32 bytes, starting at the
        /// UsersParamm Position (i = 0, 32, …, 480). Because the Telephon decoding skips 0xFF
        /// bytes, a cleared first byte adds nothing. This needs a StructurePockets row for
        /// UsersParamm.
        /// </summary>
        void EmptyAllTelephone()
        {
            DataView usersStructure = Func.getSelectDb(conn, "select [Position] from StructurePockets where TableName='UsersParamm'");
            int position = Convert.ToInt32(usersStructure[0][0]);
            for (int i = 0; i < 512; i = i + 32)
            {
                dataSettings[position + i] = 0xFF;
            }
        }

        /// <summary>
        /// Normalises the line settings in the database: mode-1 lines become mode 2, and fields
        /// that don't apply to a mode are set to -1, which is DelSet for modes 1 and 2 and Silent
        /// and DelSir for mode 0.
        /// </summary>
        void ValidAndChangeLineHS()
        {
            DataView lines = Func.getSelectDb(conn, "select * from LineParamm where IdPribor = " + idPriborDB);
            // The rows come from one query made before any update, so a line changed from 1 to 2
            // isn't met again by the mode-2 check; it already got DelSet -1 in the same statement.
            foreach (DataRowView r in lines)
            {
                //  если ключ , то удаляем задержку .. Для ключа имеет смысл только задержка тревоги
                if (Convert.ToInt32(r["Mode"]) == 1)
                {
                    Func.getUpdateDb(conn, "update LineParamm set Mode = 2, DelSet = -1 where IdPribor = " + idPriborDB +
                                           " and [Position] = " + r["Position"]);
                }
                //  если ХС, то в настройках будет только, задержка тревоги и задержка возвращения
                if (Convert.ToInt32(r["Mode"]) == 0)
                {
                    Func.getUpdateDb(conn, "update LineParamm set Silent = -1, DelSir = -1 where IdPribor = " + idPriborDB +
                                           " and [Position] = " + r["Position"]);

                }

                if (Convert.ToInt32(r["Mode"]) == 2)
                {

                    Func.getUpdateDb(conn, "update LineParamm set DelSet = -1 where IdPribor = " + idPriborDB +
                                           " and [Position] = " + r["Position"]);


                }

            }
        }

        bool exitForm()
        {
            // Returns true if the user cancels, leaving everything open. After OK it closes both
            // database connections and the port, stops the worker thread and returns false.
            if (MessageBox.Show("Вы действительно хотите закрыть программу?", nameProgramms, MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
                connIntegr.Close();
                connGraph.Close();
                if (sPort != null)
                {
                    closePort();
                }
                // Abort is repeated until IsAlive turns false, since the thread need not have
                // ended when Abort returns.
                while (tr.IsAlive)
                {
                    tr.Abort();
                }
                tr = null;

                return false;
            }
            return true;
        }

        public void LoadArchiv()
        {
            // Shows the settings loaded from the archive. This device's rows are deleted from
            // DevParamm before the device grid is filled, so the grid is built after they are
            // gone.
            createGridHS();
            createGridPartition();
            ValidAndChangeLineHS();
            viewSettings();
            visibleControlsSettings(true);
            Func.getUpdateDb(conn, "delete from DevParamm where IdPribor = " + idPriborDB);
            fillGridDeviceZone();
       }

        /// <summary>
        /// Disables the tabs, the tool strip and the data-related menu items; the menu items are
        /// switched off only in the branch where the tool strip was still enabled.
        /// </summary>
        void blockButtom()
        {
            if (vTabControl2.Enabled == true)
                vTabControl2.Enabled = false;

            if (toolStrip2.Enabled == true)
            {
                toolStrip2.Enabled = false;
                записатьВПриборToolStripMenuItem.Enabled = false;
                записатьВПриборToolStripMenuItem1.Enabled = false;
                загрузитьИзАрхиваToolStripMenuItem.Enabled = false;
                сохранитьВАрхивToolStripMenuItem.Enabled = false;
                печатьКарточкиToolStripMenuItem.Enabled = false;
            }

            if (tsmSelectDB.Enabled == true)
                tsmSelectDB.Enabled = false;
        }

        void EnabledP()
        {
            // cbP is usable only while no device of subtype 1 is in the list.
            List<RR> subDevice = this.pribor._arrRR.FindAll(delegate(RR rr) { if (rr._subType == 1) return true; return false; });
            if (subDevice.Count == 0)
            {
                cbP.Enabled = true;
            }
            else
            {
                cbP.Enabled = false;
            }

        }

        void getMetadataPribor()
        {
            // Takes a separate copy of findPrData into a new testData array, so later changes to
            // findPrData don't reach it, then queues the 209 query.
            testData = new byte[findPrData.Length];
            Array.Copy(findPrData, testData, findPrData.Length);
            queue.Enqueue(new sendQueryPocket(209));
            action = "read";
        }

        void getStateZone()
        {
            // The state queries are queued in this order: 210 to 213, then 216, then 214.
            queue.Enqueue(new sendQueryPocket(210));
            queue.Enqueue(new sendQueryPocket(211));
            queue.Enqueue(new sendQueryPocket(212));
            queue.Enqueue(new sendQueryPocket(213));
            queue.Enqueue(new sendQueryPocket(216));
            queue.Enqueue(new sendQueryPocket(214));
        }


        void test()
        {
        }

        void closePort()
        {
            try
            {
                // Any exception from Close is ignored.
                sPort.Close();
            }
            catch
            {

            }
        }

        void controlsEnabled()
        {
        }
        #endregion методов

        /// <summary>
        /// Polls fields set outside this method and shows each notice once. Each flag is cleared
        /// before MessageBox.Show because a form timer keeps ticking while the modal box is open;
        /// clearing it afterwards would open repeated copies of the same box.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (message == "fack")
            {
                message = "";
                System.Windows.Forms.MessageBox.Show("При обмене данными с прибором произошел сбой. Повторите процедуру.", nameProgramms);
                // A failed exchange flips isConnectOld.
                isConnectOld = !isConnectOld;
            }
            if (message == "del")
            {
                message = "";
                MessageBox.Show("Устройство успешно удалено!!!", nameProgramms);
            }
            if (message == "succesSettRR")
            {
                message = "";
                MessageBox.Show("Настройки радиорасширителя успешно записаны!!!", nameProgramms);
            }
            if (isErrorSettingsRR)
            {
                isErrorSettingsRR = false;
                MessageBox.Show("Ошибка при записи параметров радиорасширителя.", nameProgramms);
                // BeginInvoke queues isConnE with true onto the status strip's thread without
                // waiting for it.
                statusStrip1.BeginInvoke(new isConnectD(isConnE), true);
            }
        }

        void AddDeviceRREvent(int nummZone, int type, int address)
        {
            // AddDeviceRR runs outside the try, so its exceptions propagate; only the grid and
            // combo refresh afterwards is guarded.
            AddDeviceRR(nummZone, type, address);
            try
            {
                fillGridDeviceZone();
                fillCBPZ();
            }
            catch { }
        }

        void ChangeStateLineRR(int bt)
        {
            // bt is a block number. Only 213, 215 and 227, the last blocks of the state groups
            // queued by fillQueueReadEntity, trigger any work, and only when actionRead is
            // configParamm or allConfig.
            if (actionRead == "configParamm")
            {
                if (bt == 213)
                {
                    fillStateGenParamm();
                    fillStateLine();
                }
                if (bt == 215)
                    fillStateKommGSM();
                if (bt == 227)
                {
                    fillStateDeviceRR();
                    fillGridDeviceZone();
                }
                isDbL();
                // The connection label is refreshed after each handled block, but only in
                // configParamm mode.
                statusStrip1.BeginInvoke(new isConnectD(isConnE), isConnect);
            }
            if (actionRead == "allConfig")
            {
                if (bt == 213)
                {
                    // In allConfig mode, block 213 is the point where the image is turned back
                    // into objects and the grids are rebuilt, before the state fields are filled.
                    // convertArrInField must run before createGrids and fillGrids.
                    try
                    {
                        ((Control)vTabControl2).Visible = true;
                        fillObjects();
                        pribor.EmptyPartition();
                        dataSettings = pribor.convertArrInField(dataSettings);
                        createGrids();
                        fillGrids();

                        ((Control)vTabControl2).Visible = true;
                        vTabControl2.SelectedIndex = 0;
                        statusStrip1.BeginInvoke(new isConnectD(isConnE), isConnect);
                        
                    }
                    catch (Exception exc)
                    {
                        // On failure only the stack trace is shown, and the state fills below
                        // still run.
                        System.Windows.Forms.MessageBox.Show(exc.StackTrace);
                    }
                }
                if (bt == 213)
                {
                    fillStateGenParamm();
                    fillStateLine();
                }
                if (bt == 215)
                    fillStateKommGSM();
                if (bt == 227)
                {
                    fillStateDeviceRR();
                    fillGridDeviceZone();
                    // The device states are the last state blocks of a full read, so the read
                    // ends here.
                    actionRead = "";
                }
                isDbL();

            }

        }
        void ChangeState(ToolStripStatusLabel ctrl, String text, Color color)
        {
            // Besides setting the given label, updates labNummPribor. While connIntegr is open and
            // pribor exists, it reports whether the connected device has a record in the archive
            // (_idPribor other than -1) or that no device is connected; otherwise it is blanked.
            ctrl.Text = text;
            ctrl.BackColor = color;
            if ((connIntegr != null) && (connIntegr.State == ConnectionState.Open) && (pribor != null))
            {
                if (pribor._idPribor != -1 && isConnect)
                {
                    labNummPribor.Text = "В архиве имеется подключенный прибор!";
                    labNummPribor.ForeColor = Color.Green;
                }
                else if (pribor._idPribor == -1 && isConnect)
                {
                    labNummPribor.Text = "В архиве отсутствует подключенный прибор!";
                    labNummPribor.ForeColor = Color.Red;
                }
                else if (!isConnect)
                {
                    labNummPribor.Text = "Прибор не подключен!";
                    labNummPribor.ForeColor = Color.Red;
                }
            }
            else
            {
                labNummPribor.Text = "";
            }
        }
        void ChangeStateD(String text, String type, int address, Color color)
        {
            // The timestamp uses the current culture's format and is followed by two spaces, then
            // stored in wd with the message, address and colour.
            String dateTime = DateTime.Now.ToString() + "  ";
            wd._address = address;
            wd._colortext = color;
            wd._dateTime = dateTime;
            wd._text = text;
        }

    }

}
