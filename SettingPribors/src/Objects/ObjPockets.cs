/*
 * Models the packets sent to a device over a cSerialPort. A packet is either a 7-byte read query
 * for a numbered packet or an already built data packet to be written. Each subclass sends the
 * buffer its own constructor filled, and reports any exception from the port as false.
 * actionPocket parses fields of replies and computes the same checksum used elsewhere: 0xFF minus
 * the low byte of the sum of all bytes but the last.
 */
using System;
using ServerPort;
namespace SettingPribors.Objects
{
    class ObjPockets
    {
        internal byte[] queryPocket;
        internal byte[] pocket;
        private int nummPocket;
        public string action;
        public ObjPockets(int nummPocket)
        {
            // Query layout: byte 0 is the length 7, bytes 1–4 are the header, byte 5 is the packet
            // number cut to 8 bits, and byte 6 is the checksum. Byte 6 is still 0 when the
            // checksum is computed, and the sum leaves it out anyway.
            queryPocket = new byte[7];
            queryPocket[0] = 0x07;
            queryPocket[1] = 0xFF;
            queryPocket[2] = 0x3D;
            queryPocket[3] = 0x00;
            queryPocket[4] = 0x00;
            queryPocket[5] = (byte)nummPocket;
            queryPocket[6] = (byte)actionPocket.calcCheckSumm(queryPocket);
            action = "read";
        }
        public ObjPockets(byte[] pocket)
        {
            this.pocket = pocket;
            // The packet number is read from byte 5, so the array needs at least six bytes.
            nummPocket = pocket[5];
            action = "write";
        }
        public virtual bool ExecuteSend(cSerialPort sPort)
        {
            return false;
        }
    }
    class sendQueryPocket : ObjPockets
    {
        public sendQueryPocket(int nummPocket) : base(nummPocket) { }
        public override bool ExecuteSend(cSerialPort sPort)
        {
            bool result = false;
            try
            {
                sPort.Write(ref this.queryPocket);
                result = true;
            }
            catch
            {
                result = false;
            }
            return result;
        }
    }
    class sendDataPocket : ObjPockets
    {
        public sendDataPocket(byte[] pocket) : base(pocket) { }
        public override bool ExecuteSend(cSerialPort sPort)
        {
            bool result = false;
            try
            {
                sPort.Write(ref this.pocket);
                result = true;
            }
            catch
            {
                result = false;
            }
            return result;
        }
    }
    class actionPocket
    {
        public static int codeError(byte[] arrByte)
        {
            return Int32.Parse(arrByte[2].ToString());
        }
        public static int markInArr(byte[] arrByte)
        {
            // Turns the block number in byte 3, counted from 1, into a byte offset in 16-byte
            // blocks, for example 3 gives 32.
            return Int32.Parse(arrByte[3].ToString()) * 16 - 16;
        }
        public static int calcCheckSumm(byte[] bt)
        {
            int iSymma = 0;

            int lengthCalc = bt.Length - 1;
            for (int i = 0; i < lengthCalc; i++)
            {
                iSymma += bt[i];
            }
            return unchecked(0xFF - (iSymma & 0xff));
        }
        public static byte[] testByte()
        {
            byte[] data = new Byte[] { 0x84, 0xFF, 0x64, 0X18 };
            return data;
        }
    }
}
