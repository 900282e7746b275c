// Program.cs - the panel stand-in.
//
// Stands in for the alarm control panel at the other end of the configurator's serial cable.
// It polls the line with the idle token 84 FF 64 18 every 75 ms, answers each command the
// program sends (block reads and writes of its 3632-byte settings image, the write session and
// its commit, the radio expander's block-54 commands and block-55 readout, the state blocks
// 209-227) and pushes what a person would do at the panel (a key at the reader, a radio device
// being learned, a zone alarm...) when a test tells it to.
//
// USAGE (run as root, so that the port link can be made in /dev):
//
//   mono panel.exe IMAGE FIFO [PORT]
//
//     IMAGE  the settings image file (3632 bytes). If it is missing, a seed image is written
//            there: an 8-zone radio model, serial number 1234567, GSM communicator GT, radio
//            expander present, zone names, zones in several modes and partitions, two keys
//            (one a PIN), one GSM user. Every change (commit, learned/deleted devices, hooks)
//            is saved back to it.
//     FIFO   a named pipe for test commands (made if missing); the same commands are read from
//            standard input. One command per line, e.g.  echo "pin 1234" > FIFO
//            (from C# under Mono open it with new FileStream(FIFO, FileMode.Open,
//            FileAccess.Write); File.AppendAllText seeks and fails on a pipe)
//     PORT   the name the program's end of the line is published under (default /dev/ttyUSB0;
//            Mono's SerialPort.GetPortNames lists /dev/ttyS*, /dev/ttyUSB*, /dev/ttyACM*).
//
//   Needs socat. The line is a socat pty pair; the program opens PORT with the real
//   System.IO.Ports.SerialPort, under LD_PRELOAD of stubs/tty (libtty.so). The stand-in
//   prints "ready ..." once PORT exists, logs one line per request, and stops on "quit",
//   "stop", SIGINT or SIGTERM (socat then removes the links). Run one stand-in per PORT.
//
//   Example (from the repository root, as root):
//     dotnet build stubs/panel/panel.csproj
//     gcc -shared -fPIC -O2 -o stubs/tty/libtty.so stubs/tty/tty.c -ldl
//     mono stubs/panel/bin/Debug/panel.exe /tmp/panel/image.bin /tmp/panel/panel.fifo &
//     LD_PRELOAD=$PWD/stubs/tty/libtty.so MONO_IOMAP=all mono SettingPribors/bin/Debug/SettingPribors.exe
//
// TEST COMMANDS
//   key <14 hex> [tt]     a key at the reader: 8C FF 68 k0..k6 00 CS
//                         (with tt: 8D FF 68 k0..k6 00 tt CS)
//   pin <digits>          a PIN typed at the keypad: 8C FF 68 02 01 <digits reversed, F-padded> 00 CS
//   learn <type> [14 hex] a radio device of that type (and id; random if left out) asks to be
//                         learned; the next poll (W54 command 1) answers for it
//   zone <n> <state> <type> <volts>   zone n (1..32) state 0..7, type 0 security / 1 fire, loop volts
//   tamper 0|1            case closed / open
//   power <220V 1|0> <battery 1|0> [volts]   mains and backup battery present or not, battery volts
//   gsm none|gt|search    communicator absent / GT / being searched
//   rr none|present       radio expander absent / present
//   dev <addr> flags <hex>   flags byte of the radio device at address 0..31
//   rrsetting-error       the next radio timing write (W54 command 5) fails with status 9
//   badcs                 send an idle token with a wrong checksum (the program drops the link)
//   quit | stop           stop the stand-in
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Mono.Unix;
using Mono.Unix.Native;

namespace PanelStandIn
{
    static class Program
    {
        const int periodToken = 75;      // ms between idle tokens
        const int timeReboot = 1000;     // no tokens for this long after a commit
        const int timeStale = 300;       // a half frame older than this is thrown away

        static Queue<string> commands = new Queue<string>();

        static int Main(string[] args)
        {
            if (args.Length < 2 || args.Length > 3)
            {
                Console.Error.WriteLine("usage: mono panel.exe IMAGE FIFO [PORT]   (see the note at the top of Program.cs)");
                return 2;
            }
            string fifo = args[1];
            Panel panel = new Panel(args[0]);
            Link link = new Link(args.Length > 2 ? args[2] : "/dev/ttyUSB0");

            UnixSignal[] signals = new UnixSignal[] { new UnixSignal(Signum.SIGINT), new UnixSignal(Signum.SIGTERM) };
            StartFifo(fifo);
            Thread stdin = new Thread(delegate()
            {
                string line;
                while ((line = Console.In.ReadLine()) != null)
                    Command(line);
            });
            stdin.IsBackground = true;
            stdin.Start();

            link.Start();
            Console.WriteLine("ready on " + link._portLink + ", image " + args[0] + ", commands on stdin and " + fifo);

            Stopwatch clock = Stopwatch.StartNew();
            long nextToken = 0, pauseUntil = 0, lastByte = 0, nextCheck = 1000;
            List<byte> rx = new List<byte>();
            bool run = true;
            while (run)
            {
                long now = clock.ElapsedMilliseconds;
                if (now >= nextToken)
                {
                    if (now >= pauseUntil)
                        link.Send(Frame.Token());
                    nextToken = now + periodToken;
                }

                if (link.Poll((int)Math.Max(0, Math.Min(nextToken - now, periodToken))))
                {
                    byte[] got = link.ReadAvailable();
                    now = clock.ElapsedMilliseconds;
                    if (now < pauseUntil)
                        got = new byte[0];      // restarting: nothing is heard
                    if (got.Length != 0)
                        lastByte = now;
                    rx.AddRange(got);
                    byte[] f;
                    while ((f = NextFrame(rx)) != null)
                    {
                        if (Frame.CheckSum(f) != f[f.Length - 1])
                        {
                            Console.WriteLine("! " + Frame.Hex(f) + ": bad checksum, dropped");
                            continue;
                        }
                        byte[] reply = panel.Handle(f);
                        if (reply != null)
                            link.Send(reply);
                        if (panel._rebooting)
                        {
                            panel._rebooting = false;
                            pauseUntil = clock.ElapsedMilliseconds + timeReboot;
                            rx.Clear();
                        }
                    }
                }
                else if (rx.Count != 0 && clock.ElapsedMilliseconds - lastByte > timeStale)
                {
                    Console.WriteLine("! " + Frame.Hex(rx.ToArray()) + ": half a frame, thrown away");
                    rx.Clear();
                }

                // test commands go out between tokens, one write per packet
                string[] todo;
                lock (commands)
                {
                    todo = commands.ToArray();
                    commands.Clear();
                }
                foreach (string line in todo)
                {
                    string cmd = line.Trim();
                    if (cmd == "quit" || cmd == "stop")
                    {
                        run = false;
                        break;
                    }
                    foreach (byte[] packet in panel.Hook(cmd))
                    {
                        if (link.Send(packet))
                            Console.WriteLine("sent " + Frame.Hex(packet));
                    }
                }

                foreach (UnixSignal s in signals)
                    if (s.IsSet)
                        run = false;
                if (clock.ElapsedMilliseconds >= nextCheck)
                {
                    nextCheck = clock.ElapsedMilliseconds + 1000;
                    if (!link._isAlive)
                    {
                        Console.WriteLine("socat has stopped");
                        return 1;
                    }
                }
            }
            link.Stop();
            Console.WriteLine("stopped");
            return 0;
        }

        static void Command(string line)
        {
            lock (commands)
                commands.Enqueue(line);
        }

        /// <summary>
        /// Takes the next whole frame off the input (its length is byte 0 &amp; 0x7F), or null.
        /// </summary>
        static byte[] NextFrame(List<byte> rx)
        {
            while (rx.Count != 0 && (rx[0] & 0x7F) < 3)
            {
                Console.WriteLine("! byte " + rx[0].ToString("X2") + " cannot start a frame, dropped");
                rx.RemoveAt(0);
            }
            if (rx.Count == 0 || rx.Count < (rx[0] & 0x7F))
                return null;
            byte[] f = rx.GetRange(0, rx[0] & 0x7F).ToArray();
            rx.RemoveRange(0, f.Length);
            return f;
        }

        /// <summary>
        /// Reads test commands from the named pipe, made if missing. It is opened for reading and
        /// writing, so it stays open while writers come and go.
        /// </summary>
        static void StartFifo(string fifo)
        {
            if (!File.Exists(fifo) && Syscall.mkfifo(fifo, (FilePermissions)Convert.ToUInt32("666", 8)) != 0)
                throw new IOException("cannot make " + fifo + ": " + Stdlib.GetLastError());
            int fd = Syscall.open(fifo, OpenFlags.O_RDWR);
            if (fd < 0)
                throw new IOException("cannot open " + fifo + ": " + Stdlib.GetLastError());
            Thread t = new Thread(delegate()
            {
                byte[] buf = new byte[1024];
                StringBuilder line = new StringBuilder();
                int n;
                while ((n = LibC.read(fd, buf, (IntPtr)buf.Length)) > 0)
                {
                    for (int i = 0; i < n; i++)
                    {
                        if (buf[i] == '\n')
                        {
                            Command(line.ToString());
                            line.Length = 0;
                        }
                        else
                            line.Append((char)buf[i]);
                    }
                }
            });
            t.IsBackground = true;
            t.Start();
        }
    }
}
