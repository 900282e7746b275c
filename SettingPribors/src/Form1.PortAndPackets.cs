/*
 * Runs the serial link to the device and turns its replies into settings data and UI updates.
 * findPort loops without end: while isConnect is false it probes each COM port and waits for a
 * four-byte reply equal to findPrData. Once connected, it reads chunks, rebuilds length-prefixed
 * packets and checks their checksums, then hands each packet to AnalizPocket. A packet equal to
 * testData is a tick that sends the head of queue, and only when isExecuteCMD allows it. Other
 * packets are replies: they fill dataSettings, dequeue the command they answer and post UI work
 * through statusStrip1.BeginInvoke to AddIdentifKey, ChangeAnalisType, isRRE and isKomm1E.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO.Ports;
using System.Text;
using System.Windows.Forms;
using System.Data.OleDb;
using VIBlend.WinForms.Controls;
using VIBlend.WinForms.DataGridView;
using SettingPribors.Objects;


namespace SettingPribors
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// В зависимости от события добавить/найти, обработать
        /// </summary>
        /// <param name="action"></param>
        /// <param name="keyData"></param>
        void AddIdentifKey(string action, byte[] keyData, int type)
        {
            // Runs on the UI thread, because AnalizPocket posts it through
            // statusStrip1.BeginInvoke with "addKey" or "findKey", the seven key bytes and a type
            // of 2 or 3. An action that matches no case does nothing.
            switch (action)
            {                
                case "closeForm":
                    // The key dialog may not exist, so closing is guarded, and "closeForm" then
                    // does nothing.
                    if (msBoxAddKey != null)
                    {
                        msBoxAddKey.Close();
                        // Clearing actionKey stops AnalizPocket from routing further key packets
                        // here, because its key switches only match "addKey" and "findKey".
                        this.action = "";
                        actionKey = ""; 
                    }                   
                    break;
                case "addKey":
                    AddKeyinDB(keyData, type);
                    // The key is stored first. The dialog closes only when its _isHide flag is
                    // set; otherwise it stays open and actionKey keeps its value, so later key
                    // packets still arrive here.
                    if (msBoxAddKey != null && msBoxAddKey._isHide)
                    {
                        msBoxAddKey.Close();
                        this.action = "";
                        actionKey = "";
                    }
                    break;
                case "findKey":
                    // Same rule as for "addKey": the lookup always runs, and the dialog and the
                    // action flags are reset only when _isHide is set.
                    FindKeyinDB(keyData, type);
                    if (msBoxAddKey != null && msBoxAddKey._isHide)
                    {
                        msBoxAddKey.Close();
                        this.action = "";
                        actionKey = "";
                    }
                    break;
            }  
        }

        
        /// <summary>
        /// В зависимости от события, обработать
        /// </summary>
        /// <param name="act"></param>
        void ChangeAnalisType(string act)
        {
            // Called on the UI thread; "delDev" is posted by AnalizPocket after the last DelDevice
            // reply of a deletion run. Unknown values are ignored.
            switch (act)
            {
                case "anal":
                    analizTypePribor();
                    break;
                case "delDev":
                    // The device is removed before both grids are refilled, so the grids show the
                    // state after deletion.
                    DelDeviceRR();
                    fillGridDeviceZone();
                    fillGridHSListDevice();
                    break;
            }
        }

        /// <summary>
        /// Делегат для обработки событий от modelWindows
        /// </summary>
        /// <param name="ctrl"></param>
        /// <param name="text"></param>
        /// <param name="b"></param>
        delegate void ChangeStateDelegateRR(Control ctrl, string text, byte[] b);
        void ChangeStateTest(Control ctrl, string text, byte[] b)
        {
        }
       

        /// <summary>
        /// Определить COM порт подключенного прибора
        /// </summary>
        void findPort()
        {
            // Holds only the port object that the connected branch locks on.
            ServerPort.cSerialPort sPortTemp = null;

            // The loop never exits, so this method runs off the UI thread, and each UI change
            // below is posted through statusStrip1.BeginInvoke.
            while (true)
            {
                if (!isConnect)
                {
                    // The expected probe reply is rebuilt on each search pass; any port that
                    // returns other bytes counts as the wrong device.
                    findPrData = new byte[4] { 0x84, 0xFF, 0x64, 0x18 };
                    // Ports are tried in the order GetPortNames returns them, and the first one
                    // that answers correctly wins because of the break below.
                    foreach (var port in SerialPort.GetPortNames())
                    {
                        try
                        {
                            // The previous port is closed and dropped before the next one is
                            // opened, so at most one port is open during the search.
                            if (sPort != null)
                            {
                                closePort();
                                sPort = null;
                            }
                            sPort = new ServerPort.cSerialPort();
                            if (sPort.Open(port))
                            {
                                byte[] prData = new byte[4];
                                // isConnect goes to Read by ref, so the read can change the
                                // connection flag itself.
                                sPort.Read(ref prData, ref isConnect, true);

                                // On a match, the bytes at 3408 and 3440 are zeroed. These are the
                                // status bytes that isKomm1E and isRRE read later, so both labels
                                // show "нет" until the device sends fresh values.
                                if (Func.comparArr(prData, findPrData))
                                {
                                    dataSettings[3408] = 0;
                                    dataSettings[3440] = 0;
                                    getMetadataPribor();
                                    getStateZone();
                                    // The port name is remembered for the status label. Setting
                                    // isConnect sends the next pass of the while loop to the
                                    // packet-reading branch, and the break stops the scan.
                                    this.port = port;
                                    isConnect = true;
                                    isFindPort = false;
                                    break;
                                }
                                else
                                {
                                    // Wrong reply: pending commands and the action are discarded,
                                    // the port is closed and all six labels are reset. isConnE is
                                    // posted only when isConnect differs from isConnectOld.
                                    queue.Clear();
                                    action = "";
                                    isConnect = false;
                                    if (isConnectOld != isConnect)
                                        statusStrip1.BeginInvoke(new isConnectD(isConnE), new object[] { isConnect });
                                    this.port = "";
                                    closePort();
                                    statusStrip1.BeginInvoke(new ChangeStateLabel(ChangeState), new object[] { infoCom, "Прибор потерян", Color.Red });
                                    statusStrip1.BeginInvoke(new ChangeStateLabel(ChangeState), new object[] { infoHW, "Версия прибора - ---", Color.LightGray });
                                    statusStrip1.BeginInvoke(new ChangeStateLabel(ChangeState), new object[] { infoFW, "Версия прошивки - ---", Color.LightGray });
                                    statusStrip1.BeginInvoke(new ChangeStateLabel(ChangeState), new object[] { infoRR, "Радиорасширитель - ---", Color.LightGray });
                                    statusStrip1.BeginInvoke(new ChangeStateLabel(ChangeState), new object[] { infoKomm1, "GSM коммуникатор - ---", Color.LightGray });
                                    statusStrip1.BeginInvoke(new ChangeStateLabel(ChangeState), new object[] { infoIdentif, "Заводской номер - ---", Color.LightGray });
                                }
                            }
                            else
                            {
                                // The port failed to open; the same reset as for a wrong reply is
                                // applied, and the scan moves on to the next port.
                                queue.Clear();
                                action = "";
                                isConnect = false;
                                if (isConnectOld != isConnect)
                                    statusStrip1.BeginInvoke(new isConnectD(isConnE), new object[] { isConnect });
                                this.port = "";
                                closePort();
                                statusStrip1.BeginInvoke(new ChangeStateLabel(ChangeState), new object[] { infoCom, "Прибор потерян", Color.Red });
                                statusStrip1.BeginInvoke(new ChangeStateLabel(ChangeState), new object[] { infoHW, "Версия прибора - ---", Color.LightGray });
                                statusStrip1.BeginInvoke(new ChangeStateLabel(ChangeState), new object[] { infoFW, "Версия прошивки - ---", Color.LightGray });
                                statusStrip1.BeginInvoke(new ChangeStateLabel(ChangeState), new object[] { infoRR, "Радиорасширитель - ---", Color.LightGray });
                                statusStrip1.BeginInvoke(new ChangeStateLabel(ChangeState), new object[] { infoKomm1, "GSM коммуникатор - ---", Color.LightGray });
                                statusStrip1.BeginInvoke(new ChangeStateLabel(ChangeState), new object[] { infoIdentif, "Заводской номер - ---", Color.LightGray });
                            }
                        }
                        catch
                        {
                            // Any exception while probing a port gets the same reset, and the
                            // foreach continues with the next name.
                            queue.Clear();
                            isConnect = false;
                            if (isConnectOld != isConnect)
                                statusStrip1.BeginInvoke(new isConnectD(isConnE), new object[] { isConnect });
                            this.port = "";
                            action = "";
                            closePort();
                            statusStrip1.BeginInvoke(new ChangeStateLabel(ChangeState), new object[] { infoCom, "Прибор потерян", Color.Red });
                            statusStrip1.BeginInvoke(new ChangeStateLabel(ChangeState), new object[] { infoHW, "Версия прибора - ---", Color.LightGray });
                            statusStrip1.BeginInvoke(new ChangeStateLabel(ChangeState), new object[] { infoFW, "Версия прошивки - ---", Color.LightGray });
                            statusStrip1.BeginInvoke(new ChangeStateLabel(ChangeState), new object[] { infoRR, "Радиорасширитель - ---", Color.LightGray });
                            statusStrip1.BeginInvoke(new ChangeStateLabel(ChangeState), new object[] { infoKomm1, "GSM коммуникатор - ---", Color.LightGray });
                            statusStrip1.BeginInvoke(new ChangeStateLabel(ChangeState), new object[] { infoIdentif, "Заводской номер - ---", Color.LightGray });
                        }
                    }
                    // Reached after a pass over all ports, whether or not one matched; if none
                    // did, the while loop starts a new pass at once.
                    isFindPort = false;
                }
                else
                {
                    try
                    {
                        // Locks on the current sPort object; the assignment only stores that
                        // reference in sPortTemp.
                        lock (sPortTemp = sPort)
                        {
                            byte[] testbyte = new byte[200];
                            // The buffer is passed by ref, so the length tested next belongs to
                            // whatever array Read leaves there, not necessarily 200.
                            sPort.Read(ref testbyte, ref isConnect, true);

                            if (testbyte.Length != 0)
                            {
                                // Any data resets the empty-read counter, so only consecutive
                                // empty reads count toward a disconnect.
                                countEmptyReads = 0;
                                
                                // Packets are rebuilt byte by byte. tempPock, indAnalizPock and
                                // countByte are fields, so a packet split across two reads
                                // continues in the next one.
                                for (int i = 0; i < testbyte.Length; i++)
                                {
                                    if (indAnalizPock == 0)
                                    {
                                        // The first byte, masked, is the whole packet length;
                                        // int.Parse of the byte's string just yields the byte
                                        // value. For example, a masked value of 21 makes a 21-byte
                                        // packet whose index 20 holds the checksum. A masked
                                        // length of zero makes the store into tempPock[0] throw,
                                        // which lands in the outer catch.
                                        countByte = int.Parse(testbyte[i].ToString()) & mask;
                                        tempPock = new byte[countByte];
                                        tempPock[0] = byte.Parse(testbyte[i].ToString());
                                    }
                                    else
                                        tempPock[indAnalizPock] = testbyte[i];
                                    indAnalizPock++;

                                    // The packet is complete when the stored count reaches the
                                    // length taken from its first byte.
                                    if (indAnalizPock == countByte && indAnalizPock != 0)
                                    {
                                        // The last byte must equal Func.calcCheckSumm of the
                                        // packet. On a mismatch isConnect is cleared, so the next
                                        // pass of the while loop searches the ports again.
                                        if (Func.calcCheckSumm(tempPock) == tempPock[tempPock.Length - 1])
                                        {
                                            countByte = 0;
                                            indAnalizPock = 0;
                                            // While a command awaits its reply (isExecuteCMD
                                            // false), testData packets are only counted.
                                            // AnalizPocket sees every third one, for example
                                            // counts 1 and 2 are skipped and 3 is passed on. Any
                                            // other packet, or testData when nothing is pending,
                                            // is passed on at once.
                                            if (Func.comparArr(testData, tempPock) && isExecuteCMD == false)
                                                waitExecCMD++;
                                            else
                                                waitExecCMD = 3;
                                            if (waitExecCMD == 3)
                                            {
                                                try
                                                {
                                                    // Exceptions from decoding, such as Dequeue or Peek
                                                    // on an empty queue, are swallowed here, so one bad
                                                    // packet does not end the read loop.
                                                    AnalizPocket(tempPock);
                                                }
                                                catch
                                                {
                                                }
                                                waitExecCMD = 0;
                                            }
                                        }
                                        else
                                        {
                                            isConnect = false;
                                        }
                                    }
                                }
                            }
                            else
                                countEmptyReads++;
                            // The fourth empty read in a row clears isConnect and starts a new
                            // port search.
                            if (countEmptyReads > 3)
                                isConnect = false;
                        }
                    }
                    catch
                    {
                        // Any read failure drops the partial packet, starts a port search and
                        // reopens sending with isExecuteCMD.
                        indAnalizPock = 0;
                        isConnect = false;
                        isExecuteCMD = true;
                    }
                }
            }
        }

        /// <summary>
        /// Проанализировать структуру посылки
        /// </summary>
        /// <param name="bt"></param>
        void AnalizPocket(byte[] bt)
        {
            // Anything other than testData is a reply to decode; testData itself takes the else
            // branch, which sends queued commands.
            if (!Func.comparArr(testData, bt))
            {
                // Every decoded reply refreshes this time, which CheckConnectPribor compares
                // against its five-second limit.
                dtLastReply = DateTime.Now;
                // A reply that matches no rule below leaves this false and increments
                // counterIsConnect; more than ten in a row drop the connection.
                bool recognized = false;
                // 0xBD replies with a code from 0xD1 to 0xE3 and a checksum in byte 20, so the
                // packet must have at least 21 bytes. Payload bytes 4 to 19, sixteen in all, go to
                // dataSettings from markInArr(bt); an offset N fills N to N+15.
                if (bt[2] == 0xBD && (byte)Func.calcCheckSumm(bt) == bt[20] && bt[3] >= 0xD1 && bt[3] <= 0xE3)
                {
                    for (int i = 4; i <= 19; i++)
                    {
                        dataSettings[(actionPocket.markInArr(bt)) + i - 4] = bt[i];
                    }
                    isExecuteCMD = true;
                    // Removes the command this reply answers. An empty queue makes Dequeue throw
                    // into the caller's catch.
                    queue.Dequeue();
                    // Code 0xD5 redraws the device info only while buttonRW is "read"; 0xD6 and
                    // 0xD8 redraw it every time.
                    if (buttonRW == "read" && bt[3] == 0xD5)
                        DrawMetaData();
                    if (bt[3] == 0xD6 || bt[3] == 0xD8)
                        DrawMetaData();
                    // Codes 0xE3, 0xD5 and 0xD7 are also passed to ChangeStateLineRR on the UI
                    // thread.
                    if (bt[3] == 0xE3 || bt[3] == 0xD5 || bt[3] == 0xD7)
                        statusStrip1.BeginInvoke(new ChangeStateLineRRD(ChangeStateLineRR), new object[] { bt[3] });
                    
                    recognized = true;
                }
                // 0xBD replies with codes 0x01 to 0xD0 use the same 16-byte copy and dequeue,
                // except code 0x37, which drives the device scan.
                if (bt[2] == 0xBD && (byte)Func.calcCheckSumm(bt) == bt[20] && bt[3] >= 0x01 && bt[3] <= 0xD0)
                {
                    if (bt[3] != 0x37)
                    {
                        for (int i = 4; i <= 19; i++)
                        {
                            dataSettings[(actionPocket.markInArr(bt)) + i - 4] = bt[i];
                        }
                        queue.Dequeue();
                    }
                    else if (bt[3] == 0x37)
                    {
                        // The scan moves to the next device number only when the reply's byte 10
                        // equals waitNumberDevice; otherwise the number stays as it was.
                        if (bt[10] == waitNumberDevice)
                            waitNumberDevice++;

                        z = bt[6];
                        p = bt[7];

                        // 0xFF in byte 11 marks an empty slot. Other values are posted to
                        // AddDeviceRREvent as bytes 13, 11 and 10.
                        if (bt[11] != 0xFF)
                        {
                            statusStrip1.BeginInvoke(new AddDeviceRREventD(AddDeviceRREvent), new object[] { (int)bt[13], (int)bt[11], (int)bt[10] });
                        }
                        queue.Clear();
                        // The queue is rebuilt with the "trainingDevice" set while
                        // waitNumberDevice is below 32. Once the reply for number 31 raises it to
                        // 32, the queue stays empty and the scan ends.
                        if (waitNumberDevice < 32)
                        {

                            fillQueueReadEntity("trainingDevice");
                        }
                        else queue.Clear();
                    }
                    isExecuteCMD = true;
                    recognized = true;
                }
                // Key packets (0x8D, 0x68) carry seven key bytes from offset 3. "addKey" accepts
                // them only when the low nibble of byte 11 equals 7; "findKey" accepts any. The
                // type passed is always 2.
                if (bt[0] == 0x8D && bt[2] == 0x68 && (byte)Func.calcCheckSumm(bt) == bt[bt.Length - 1])
                {
                    byte[] keyData = new byte[7];
                    Array.Copy(bt, 3, keyData, 0, 7);
                    switch (actionKey)
                    {
                        case "addKey":
                            int keyType = bt[11] & 0xF;
                            if (keyType == 7)
                            {
                                                               
                                statusStrip1.BeginInvoke(new AddIdentifKeyDelegate(AddIdentifKey), new object[] { "addKey", keyData, 2 });
                            }
                            break;
                        case "findKey":
                            statusStrip1.BeginInvoke(new AddIdentifKeyDelegate(AddIdentifKey), new object[] { "findKey", keyData, 2 });
                            break;
                    }
                    isExecuteCMD = true;
                    recognized = true;
                }

                // For 0x8C key packets the type is 3 when the first two key bytes are 0x02 and
                // 0x01, and 2 otherwise. Unlike 0x8D, this packet also clears action.
                if (bt[0] == 0x8C && bt[2] == 0x68 && (byte)Func.calcCheckSumm(bt) == bt[bt.Length - 1])
                {
                    byte[] keyData = new byte[7];
                    Array.Copy(bt, 3, keyData, 0, 7);
                    int type = 2;
                    if (keyData[1] == 0x1 && keyData[0] == 0x2)
                    {
                        type = 3;
                    }
                    switch (actionKey)
                    {
                        case "addKey":
                            statusStrip1.BeginInvoke(new AddIdentifKeyDelegate(AddIdentifKey), new object[] { "addKey", keyData, type });
                            break;
                        case "findKey":
                            statusStrip1.BeginInvoke(new AddIdentifKeyDelegate(AddIdentifKey), new object[] { "findKey", keyData, type });
                            break;
                    }
                    isExecuteCMD = true;
                    action = "";
                    recognized = true;
                }
                // 0x04 and 0x05 packets with 0x23 are plain write acknowledgments, accepted only
                // while actionRW is "write"; they just release the head command.
                if (bt[0] == 0x04 && bt[2] == 0x23 && (byte)Func.calcCheckSumm(bt) == bt[bt.Length - 1] && actionRW == "write")
                {                    
                    queue.Dequeue();
                    isExecuteCMD = true;                    
                    recognized = true;
                }
                if (bt[0] == 0x05 && bt[2] == 0x23 && (byte)Func.calcCheckSumm(bt) == bt[bt.Length - 1] && actionRW == "write")
                {                    
                    queue.Dequeue();
                    isExecuteCMD = true;                    
                    recognized = true;
                }
                // On status 3, the type name comes from ТИП_ДАТЧИКА by deviceIndex, or stays empty
                // when no row exists. The device key is bytes 5 to 11, and byte 4 is passed on as
                // the device address.
                if (bt[0] == 0x0E && bt[2] == 0x23 && (byte)Func.calcCheckSumm(bt) == bt[bt.Length - 1] && actionRW == "write")
                {
                    if (bt[3] == 0x03)
                    {
                        DataView structType = Func.getSelectDb(connIntegr, "select НАИМЕНОВАНИЕ, ПОД_ТИП_ДАТЧИКА from ТИП_ДАТЧИКА where КОД_ТИПА_ДАТЧИКА = " + deviceIndex);
                        string strKey = "";
                        if (structType.Count != 0) strKey = structType[0][0].ToString();

                        byte[] idKeyDev = new byte[7];
                        Array.Copy(bt, 5, idKeyDev, 0, idKeyDev.Length);


                        // The queue is emptied before the key and the message are posted, so no
                        // queued command is resent after the device is added.
                        queue.Clear();
                        statusStrip1.BeginInvoke(new AddIdentifKeyDelegate(AddIdentifKey), new object[] { "addKey", idKeyDev, 2 });                       
                        statusStrip1.BeginInvoke(new ChangeStateDevice(ChangeStateD), new object[] { "Устройство типа " + strKey + " успешно добавлено. Включите следующее устройство или нажмите 'Отмена'", strKey, (int)bt[4], Color.Black });
                    }

                    isExecuteCMD = true;                    
                    recognized = true;

                }
                if (bt[0] == 0x06 && bt[2] == 0x23 && (byte)Func.calcCheckSumm(bt) == bt[bt.Length - 1] && actionRW == "write")
                {
                    // Only when the pending command has 0x36 at index 5 is byte 3 read as a device
                    // status; otherwise the reply is a plain acknowledgment. Peek on an empty
                    // queue throws into the caller's catch.
                    if (((ObjPockets)queue.Peek()).pocket[5] != 0x36)
                    {
                        queue.Dequeue();
                        isExecuteCMD = true;                        
                        recognized = true;
                    }
                    else
                    {
                        stateDevice = bt[3];
                        switch (stateDevice)
                        {
                            case 0://Устройство зарегистрировано в приборе
                                isExecuteCMD = true;                                
                                recognized = true;
                                // Byte 8 of the pending command tells which operation issued it
                                // and how much of the queue to release.
                                switch (((ObjPockets)queue.Peek()).pocket[8])
                                {
                                    case 0://команда при чтении присланных настроек
                                        queue.Dequeue();
                                        break;
                                    case 2://метод DetectCountDeviseInRR
                                        queue.Dequeue();
                                        break;
                                    case 3://метод DelDeviceRR                                        
                                        queue.Dequeue();
                                        // One deletion takes three replies. With the index at 0 or
                                        // 1, it is incremented and "DelDevice" is queued again; at
                                        // 2, message becomes "del", the index reaches 3, the queue
                                        // is cleared and "delDev" is posted.
                                        if (indexPocketDelDevice < 3)
                                        {
                                            message = indexPocketDelDevice == 2 ? "del" : "";
                                            indexPocketDelDevice++;
                                            if (indexPocketDelDevice != 3)
                                                fillQueueWriteEntity("DelDevice");
                                            else
                                            {
                                                queue.Clear();
                                                statusStrip1.BeginInvoke(new ChangeAnalisTypeDelegate(ChangeAnalisType), new object[] { "delDev" });
                                            }
                                        }
                                        break;
                                    case 4://метод AddDeviceRR
                                        queue.Dequeue();
                                        break;
                                    case 5:// RRSettings
                                        // Four entries are removed from the head at once; if fewer
                                        // are queued, the extra Dequeue throws into the caller's
                                        // catch.
                                        message = "succesSettRR";
                                        queue.Dequeue();
                                        queue.Dequeue();
                                        queue.Dequeue();
                                        queue.Dequeue();
                                        break;
                                    case 6:// PrSettings
                                        queue.Dequeue();
                                        break;
                                    case 7:// SaveSettings
                                        queue.Clear();
                                        break;
                                    case 9:                                      
                                        queue.Clear();
                                        break;
                                }
                                break;
                            case 1://Модуль для работы с устройствами переполнен
                                isExecuteCMD = true;
                                recognized = true;
                                // Statuses 1, 2, 4, 5 and 6 only post a message and leave the head
                                // command queued, so the next tick sends it again.
                                statusStrip1.BeginInvoke(new ChangeStateDevice(ChangeStateD), new object[] { "Адресное пространство прибора заполнено. Максимальное количество 32 устройства (с адресами от 0 до 31).", "", -1, Color.Black });
                                break;
                            case 2://Несоответствующий тип устройства
                                isExecuteCMD = true;
                                recognized = true;
                                statusStrip1.BeginInvoke(new ChangeStateDevice(ChangeStateD), new object[] { "Несоответствующий тип устройства.", "", -1, Color.Black });
                                break;
                            case 3://Устройство успешно зарегистрировано в приборе
                                // Status 3 also leaves the head queued. It posts the message and
                                // AddDeviceRREvent with nummZone, wd._deviceIndex and the address
                                // from byte 4.
                                DataView structType = Func.getSelectDb(connIntegr, "select НАИМЕНОВАНИЕ, ПОДТИП_ДАТЧИКА from ТИП_ДАТЧИКА where КОД_ТИПА_ДАТЧИКА = " + deviceIndex);
                                string strKey = "";
                                if (structType.Count != 0) strKey = structType[0][0].ToString();

                                isExecuteCMD = true;                                
                                recognized = true;
                                statusStrip1.BeginInvoke(new ChangeStateDevice(ChangeStateD), new object[] { "Устройство типа " + strKey + " успешно добавлено. Включите следующее устройство или нажмите 'Выход'", strKey, (int)bt[4], Color.Black });
                                statusStrip1.BeginInvoke(new AddDeviceRREventD(AddDeviceRREvent), new object[] { nummZone, wd._deviceIndex, (int)bt[4] });
                                break;
                            case 4://Модуль находится в режиме записи устройств
                                isExecuteCMD = true;                                
                                recognized = true;
                                statusStrip1.BeginInvoke(new ChangeStateDevice(ChangeStateD), new object[] { "Прибор в режиме записи устройств.", "", -1, Color.Black });
                                break;
                            case 5://Команда не обрабатывается прибором, т.к. он не в режиме программирования
                                isExecuteCMD = true;
                                recognized = true;
                                statusStrip1.BeginInvoke(new ChangeStateDevice(ChangeStateD), new object[] { "Прибор не в режиме программирования.", "", -1, Color.Black });
                                break;
                            case 6://Устройство уже зарегистрировано в других зонах
                                isExecuteCMD = true;
                                recognized = true;
                                statusStrip1.BeginInvoke(new ChangeStateDevice(ChangeStateD), new object[] { "Данное устройство уже зарегистрировано в приборе.", "", -1, Color.Black });
                                break;
                            case 7://Запись прошла успешно
                                queue.Dequeue();
                                isExecuteCMD = true;                                
                                recognized = true;
                                break;
                            case 8://Удаление прошло успешно
                                queue.Dequeue();
                                isExecuteCMD = true;                               
                                recognized = true;
                                break;
                            case 9://Ошибка при записи радиоустройства
                                // The error is only flagged for other code to read; the command is
                                // still dequeued like a success.
                                isErrorSettingsRR = true;
                                queue.Dequeue();
                                isExecuteCMD = true;                                
                                recognized = true;
                                break;
                        }
                        // Any status value counts as recognized, but values outside 0 to 9 leave
                        // isExecuteCMD false, so the head command is resent only after the tick
                        // timeout.
                        recognized = true;
                    }
                }

                // While errorPocketsRR is set, 0x04 and 0x05 packets with 0x17 are not recognized,
                // so they count toward the disconnect limit.
                if (bt[0] == 0x4 && bt[2] == 0x17 && (byte)Func.calcCheckSumm(bt) == bt[bt.Length - 1] && errorPocketsRR)
                {
                    recognized = false;
                }
                if (bt[0] == 0x5 && bt[2] == 0x17 && (byte)Func.calcCheckSumm(bt) == bt[bt.Length - 1] && errorPocketsRR)
                {
                    recognized = false;
                }



                if (!recognized)
                    counterIsConnect++;
                else
                    counterIsConnect = 0;
            }
            else
            {
                // A tick sends the head command only if one is queued, the previous reply has
                // arrived (isExecuteCMD) and IsQueueFill is false.
                if (queue.Count != 0 && isExecuteCMD && !IsQueueFill)
                {
                    // indexPock counts ticks since the send; the timeout below uses it.
                    indexPock = 0;
                    // actionRW is taken from the command being sent; the 0x23 acknowledgment rules
                    // above accept replies only while it is "write".
                    actionRW = ((ObjPockets)queue.Peek()).action;
                    try
                    {
                        action = actionRW;
                        ((ObjPockets)queue.Peek()).ExecuteSend(sPort);
                        // Blocks further sends until a reply sets the flag again or the tick
                        // timeout does.
                        isExecuteCMD = false;

                        // A write with 0x2C at index 2, 0x00 at index 5 and 0x03 at index 6
                        // expects no reply: it is dequeued at once and isConnect is cleared, so
                        // findPort searches the ports again.
                        if (actionRW == "write" && ((ObjPockets)queue.Peek()).pocket[2] == 0x2C && ((ObjPockets)queue.Peek()).pocket[5] == 0x00 && ((ObjPockets)queue.Peek()).pocket[6] == 0x03)
                        {
                            queue.Dequeue();
                            isConnect = false;
                            action = "";
                        }
                        if (queue.Count != 0)
                            statusStrip1.BeginInvoke(new percentD(percentE));

                    }
                    catch
                    {
                    }
                }
                else
                    CheckConnectPribor();

                // Reply timeout. The send leaves indexPock at 1; the next tick raises it to 2; the
                // tick after sees 2 > 1 and reopens sending, so the head command goes out again on
                // the following tick.
                if (!isExecuteCMD)
                {
                    if (indexPock > 1)
                        isExecuteCMD = true;
                }

                indexPock++;
                statusStrip1.BeginInvoke(new percentD(percentE));
            }

            #region обнуление переменных

            // Eleven unrecognized replies in a row drop the connection, clear the queue, set
            // message to "fack" and reset all six labels.
            if (counterIsConnect > 10)
            {
                isConnect = false;
                counterIsConnect = 0;
                queue.Clear();

                message = "fack";
                statusStrip1.BeginInvoke(new ChangeStateLabel(ChangeState), new object[] { infoCom, "Прибор потерян", Color.Red });
                statusStrip1.BeginInvoke(new ChangeStateLabel(ChangeState), new object[] { infoHW, "Версия прибора - ---", Color.LightGray });
                statusStrip1.BeginInvoke(new ChangeStateLabel(ChangeState), new object[] { infoFW, "Версия прошивки - ---", Color.LightGray });
                statusStrip1.BeginInvoke(new ChangeStateLabel(ChangeState), new object[] { infoRR, "Радиорасширитель - ---", Color.LightGray });
                statusStrip1.BeginInvoke(new ChangeStateLabel(ChangeState), new object[] { infoKomm1, "GSM коммуникатор - ---", Color.LightGray });
                statusStrip1.BeginInvoke(new ChangeStateLabel(ChangeState), new object[] { infoIdentif, "Заводской номер - ---", Color.LightGray });                
            }

            #endregion
        }

        /// <summary>
        /// Метод отображения информации о приборе
        /// </summary>
        void CheckConnectPribor()
        {
            // The comm and radio status is polled again after more than five seconds without a
            // reply. dtLastReply is refreshed by every decoded packet.
            TimeSpan ts = DateTime.Now.Subtract(dtLastReply);
            if (ts.TotalSeconds > 5)
            {
                // Resetting the timestamp here keeps the "changeKommRR" set from being queued on
                // every tick until another five seconds have passed.
                fillQueueReadEntity("changeKommRR");
                dtLastReply = DateTime.Now;
            }
        }
        /// <summary>
        /// Вывести данные о приборе
        /// </summary>
        void DrawMetaData()
        {         
            // 0xD00 is offset 3328; the two bytes there are copied into metaData.
            Array.Copy(dataSettings, 0xD00, metaData, 0, 2);

            Encoding ascii = Encoding.ASCII;
            // The device has a radio variant when byte 3330 holds the character 'R'; the label
            // then gets the "Р" suffix.
            typeRRPribor = dataSettings[3330] == 'R'? true : false;

            pribor._typeRRPribor = typeRRPribor;

            // The zone count is an ASCII digit minus 48: byte 0x34 ('4') gives 4 and the label
            // "Гранит-4", or "Гранит-4Р" when the device has the radio variant.
            statusStrip1.BeginInvoke(new ChangeStateLabel(ChangeState), new object[] { infoCom, "Гранит-" + (dataSettings[0xD00] - 48) + (pribor._typeRRPribor ? "Р" : "") + " обнаружен на " + port, Color.Green });         

            countZonePribor = dataSettings[0xD00] - 48;

            // countZone follows the device only when reading; otherwise the value the user set is
            // kept.
            if (buttonRW == "read")
                countZone = countZonePribor;

            versPribor = "Гранит " + countZonePribor;

            // Each version is two ASCII characters stored in swapped order: the byte at 3333 comes
            // first, then 3332. For example, '5' at 3332 and '9' at 3333 give "95".
            // Convert.ToInt32 throws if these are not digits.
            versHard = ascii.GetString(dataSettings, 3333, 1) + ascii.GetString(dataSettings, 3332, 1);
            versWeaving = ascii.GetString(dataSettings, 3335, 1) + ascii.GetString(dataSettings, 3334, 1);
            // When reading from a device whose hardware version is above 90, one extra query with
            // code 0xDA is queued.
            if (Convert.ToInt32(versHard) > 90 && buttonRW == "read")
                queue.Enqueue(new sendQueryPocket(0xDA));
            byte[] idPribor = new byte[4];
            Array.Copy(dataSettings, 3340, idPribor, 0, 4);
            // The serial number is four bytes from 3340, read as an Int32 in host byte order and
            // used to look up a record that is not marked deleted; when none is found, _idPribor
            // is -1.
            identifPribor = BitConverter.ToInt32(idPribor, 0);
            DataView identif = Func.getSelectDb(connIntegr, "select КОД_ПРИБОРА from ПРИБОР where ЗАВОДСКОЙ_НОМЕР = '" + identifPribor + "' and УДАЛЕН = false");
            if (identif != null && identif.Count != 0)
            {
                pribor._idPribor = Convert.ToInt32(identif[0][0]);
            }
            else pribor._idPribor = -1;

            // The reversed copy is used only for display: bytes 01 02 03 04 are shown as
            // "04-03-02-01", and a value of 0 is shown as "Нет".
            Array.Reverse(idPribor);

            statusStrip1.BeginInvoke(new ChangeStateLabel(ChangeState), new object[] { infoHW, "Версия прибора - " + versHard, Color.LightGray });
            statusStrip1.BeginInvoke(new ChangeStateLabel(ChangeState), new object[] { infoFW, "Версия прошивки - " + versWeaving, Color.LightGray });
            statusStrip1.BeginInvoke(new ChangeStateLabel(ChangeState), new object[] { infoIdentif, "Заводской номер - " + (identifPribor == 0 ? "Нет" : BitConverter.ToString(idPribor, 0, 4)), Color.LightGray });

            // The radio and comm labels are filled on the UI thread from the status bytes at 3440
            // and 3408.
            statusStrip1.BeginInvoke(new isRRD(isRRE), new object[] { infoRR, 3440, "Радиорасширитель - "});
            statusStrip1.BeginInvoke(new isKomm1D(isKomm1E), new object[] { infoKomm1, 3408, "Коммуникатор - "});

            statusStrip1.BeginInvoke(new isConnectD(isConnE), new object[] { isConnect });

            // isPriborDB repeats the lookup without the УДАЛЕН condition and, when it finds a row,
            // replaces the _idPribor set above.
            isPriborDB();
        }

        /// <summary>
        /// Проанализировать типы приборов из БД
        /// </summary>
        void isPriborDB()
        {
            // When no row matches, idPriborDB and _idPribor keep their earlier values.
            DataView identif = Func.getSelectDb(connIntegr, "select КОД_ПРИБОРА from ПРИБОР where ЗАВОДСКОЙ_НОМЕР = '" + identifPribor + "'");
            if (identif != null && identif.Count != 0)
            {
                idPriborDB = Convert.ToInt32(identif[0][0]);
                pribor._idPribor = Convert.ToInt32(identif[0][0]);
                
            }
                

        }

        /// <summary>
        /// Делегат заполнения информации о комму1
        /// </summary>
        /// <param name="ctrl"></param>
        /// <param name="posByte"></param>
        /// <param name="textKomm"></param>
        void isKomm1E(ToolStripStatusLabel ctrl, int posByte, string textKomm)
        {
            // Runs on the UI thread. A status byte other than 0x00, 0xFF, 0x79 and 0x73 leaves the
            // suffix empty and changes nothing else.
            string text = "";
            switch (dataSettings[posByte])
            {
                case 0x00:
                    text = "нет";
                    isGSMKomm1 = "";
                    if(vTabPage11.Enabled)
                        vTabPage11.Enabled = false;
                    break;
                case 0xFF:
                    text = "поиск";
                    isGSMKomm1 = "";
                    if (vTabPage11.Enabled)
                        vTabPage11.Enabled = false;
                    break;
                case 0x79:
                    // The comm firmware version is the byte two places after the status byte,
                    // shown as a decimal number.
                    text = "GT (версия прошивки: " + dataSettings[posByte + 2] + ")";
                    // isGSMKomm1 remembers the last detected type, so modem slot 0 and the comm
                    // grid are rebuilt only when the type changes. The slot is replaced when it is
                    // empty or holds another _typeModem.
                    if (isGSMKomm1 != "GT")
                    {
                        if (pribor._arrModem[0] == null)
                        {
                            pribor._arrModem[0] = new ModemGSM(1);
                        }
                        else if(pribor._arrModem[0]._typeModem != 1)
                        {
                            pribor._arrModem[0] = new ModemGSM(1);
                        }                      

                        // A new or replaced GT modem gets at least one SIM before the grid is
                        // built from it.
                        if (((ModemGSM)pribor._arrModem[0])._CountSIM == 0)
                        {
                            ((ModemGSM)pribor._arrModem[0])._CountSIM = 1;
                        }
                        
                        createGridKomm();
                    }
                    isGSMKomm1 = "GT";
                    if (!vTabPage11.Enabled)
                     vTabPage11.Enabled = true;
                    break;
                case 0x73:
                    text = "IP (версия прошивки: " + dataSettings[posByte + 2] + ")";
                    // Same rebuild rule as for GT, using type 2 and no SIM adjustment.
                    if (isGSMKomm1 != "IP")
                    {
                        if (pribor._arrModem[0] == null)
                        {
                            pribor._arrModem[0] = new ModemIP(2);
                        }
                        else if (pribor._arrModem[0]._typeModem != 2)
                        {
                            pribor._arrModem[0] = new ModemIP(2);
                        }
                        createGridKomm();
                    }
                    isGSMKomm1 = "IP";
                    if (!vTabPage11.Enabled)
                        vTabPage11.Enabled = true;
                    break;
            }
            ctrl.Text = textKomm + text;
        }
        /// <summary>
        /// Делегат заполнения информации о радиорасширителе
        /// </summary>
        /// <param name="ctrl"></param>
        /// <param name="posByte"></param>
        /// <param name="textKomm"></param>
        void isRRE(ToolStripStatusLabel ctrl, int posByte, string textKomm)
        {
            // Runs on the UI thread. Status 0x7A enables the radio tab, menu item and button; 0x00
            // and 0xFF disable them. Other values leave the suffix empty and isRRKomm unchanged.
            string text = "";
            switch (dataSettings[posByte])
            {
                case 0x00:
                    text = "нет";
                    isRRKomm = false;
                    if (vTabPage1.Enabled)
                        vTabPage1.Enabled = false;
                    радиоустройстваToolStripMenuItem.Enabled = false;
                    btAddKeyRR.Enabled = false;

                    // A disabled radio tab cannot stay selected, so tab index 3 is replaced by the
                    // first tab.
                    if (vTabControl2.SelectedIndex == 3)
                    {
                        vTabControl2.SelectedIndex = 0;
                    }
                    break;
                case 0xFF:
                    text = "поиск";
                    isRRKomm = false;
                    if (vTabPage1.Enabled)
                        vTabPage1.Enabled = false;
                    радиоустройстваToolStripMenuItem.Enabled = false;
                    btAddKeyRR.Enabled = false;

                    if (vTabControl2.SelectedIndex == 3)
                    {
                        vTabControl2.SelectedIndex = 0;
                    }
                    break;
                case 0x7A:
                    text = "(версия прошивки: " + dataSettings[posByte + 2] + ")";
                    isRRKomm = true;
                    if (!vTabPage1.Enabled)
                        vTabPage1.Enabled = true;
                    радиоустройстваToolStripMenuItem.Enabled = true;
                    btAddKeyRR.Enabled = true;
                    break;
            }

            // Column 4 takes the grid width beyond 585 pixels when a radio module is present,
            // never below 0: width 900 gives 315, and width 500 gives 0. Without a module it is
            // hidden with width 0.
            if (DGVSHParamm != null && DGVSHParamm.ColumnsHierarchy.Items.Count >= 5)
            {
                if (isRRKomm)
                {
                    DGVSHParamm.ColumnsHierarchy.Items[4].Width = DGVSHParamm.Width - 585 < 0?0:DGVSHParamm.Width - 585;
                }
                else DGVSHParamm.ColumnsHierarchy.Items[4].Width = 0;
            }
            ctrl.Text = textKomm + text;
        }
    }
}
