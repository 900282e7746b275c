using System;
using System.IO.Ports;

namespace ServerPort
{
    /// <summary>
    /// Обмен с прибором по последовательному порту (8N1, без управления потоком)
    /// </summary>
    class cSerialPort
    {
        SerialPort sp = null;

        // The panel sends its idle token every 50-100 ms, so a wait of 300 ms for the first byte
        // is enough on a live port. A silent port costs one such wait per scan.
        const int timeOutRead = 300;
        // Once data has started, a gap this long ends the packet. At 9600 baud one byte takes
        // about 1 ms, so the bytes of one packet never leave a gap this long.
        const int timeOutByte = 20;
        const int timeOutWrite = 300;

        public cSerialPort()
        {
        }

        /// <summary>
        /// Открыть порт
        /// </summary>
        /// <param name="portName">имя порта</param>
        /// <returns>true, если порт открыт</returns>
        public bool Open(string portName)
        {
            sp = new SerialPort(portName, 9600, Parity.None, 8, StopBits.One);
            sp.Handshake = Handshake.None;
            sp.ReadTimeout = timeOutRead;
            sp.WriteTimeout = timeOutWrite;
            try
            {
                sp.Open();
            }
            catch
            {
                return false;
            }
            // Bytes left in the port from an earlier session would be taken for the greeting, so
            // the input is discarded before the first read.
            sp.DiscardInBuffer();
            return true;
        }

        /// <summary>
        /// Прочитать данные из порта
        /// </summary>
        /// <param name="buffer">буфер; заменяется массивом ровно из прочитанных байт</param>
        /// <param name="isConnect">признак связи (здесь не меняется)</param>
        /// <param name="flag">всегда true у вызывающих</param>
        public void Read(ref byte[] buffer, ref bool isConnect, bool flag)
        {
            int count = 0;
            try
            {
                // ждём первый байт не дольше timeOutRead
                sp.ReadTimeout = timeOutRead;
                count = sp.Read(buffer, 0, buffer.Length);
                // дочитываем посылку, пока байты идут без паузы
                // (0 прочитанных байт - линия закрыта другой стороной)
                sp.ReadTimeout = timeOutByte;
                int n = count;
                while (count < buffer.Length && n > 0)
                {
                    n = sp.Read(buffer, count, buffer.Length - count);
                    count += n;
                }
            }
            catch (TimeoutException)
            {
            }
            // A port error is not caught here: the caller's catch drops the link and resets the
            // packet assembly.
            Array.Resize(ref buffer, count);
        }

        /// <summary>
        /// Записать посылку в порт
        /// </summary>
        /// <param name="data">посылка</param>
        public void Write(ref byte[] data)
        {
            sp.Write(data, 0, data.Length);
        }

        /// <summary>
        /// Закрыть порт
        /// </summary>
        public void Close()
        {
            if (sp != null)
                sp.Close();
        }
    }
}
