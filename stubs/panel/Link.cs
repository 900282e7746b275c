// Link.cs - the serial cable between the PC and the panel, for the panel stand-in.
// Stands in for the panel's serial line: socat makes a pty pair, the program's end is published
// as a serial device name (default /dev/ttyUSB0, which Mono's SerialPort.GetPortNames lists),
// and the stand-in holds the other end, opened non-blocking.
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Mono.Unix.Native;

namespace PanelStandIn
{
    static class LibC
    {
        [DllImport("libc", SetLastError = true)]
        public static extern int read(int fd, byte[] buf, IntPtr count);
        [DllImport("libc", SetLastError = true)]
        public static extern int write(int fd, byte[] buf, IntPtr count);

        public const int EAGAIN = 11;
    }

    class Link
    {

        Process socat;
        int fd = -1;
        string ownEnd;

        public string _portLink { get; private set; }

        public Link(string portLink)
        {
            _portLink = portLink;
            ownEnd = Path.Combine(Path.GetTempPath(), "panel-" + Process.GetCurrentProcess().Id + ".pty");
        }

        /// <summary>
        /// Starts socat and opens the stand-in's end of the pair.
        /// </summary>
        public void Start()
        {
            // socat replaces an old link of the same name; a real device of that name is left alone.
            Stat st;
            if (Syscall.lstat(_portLink, out st) == 0 && (st.st_mode & FilePermissions.S_IFMT) != FilePermissions.S_IFLNK)
                throw new IOException(_portLink + " exists and is not a link: not replacing it");

            ProcessStartInfo psi = new ProcessStartInfo("socat",
                "pty,raw,echo=0,link=" + _portLink + " pty,raw,echo=0,link=" + ownEnd);
            psi.UseShellExecute = false;
            socat = Process.Start(psi);

            // Both links appear once socat has made the pair.
            DateTime limit = DateTime.Now.AddSeconds(10);
            while (!(File.Exists(_portLink) && File.Exists(ownEnd)))
            {
                if (socat.HasExited || DateTime.Now > limit)
                    throw new IOException("socat did not make the pty pair");
                Thread.Sleep(20);
            }
            fd = Syscall.open(ownEnd, OpenFlags.O_RDWR | OpenFlags.O_NOCTTY | OpenFlags.O_NONBLOCK);
            if (fd < 0)
                throw new IOException("cannot open " + ownEnd + ": " + Stdlib.GetLastError());
        }

        public bool _isAlive
        {
            get { return !socat.HasExited; }
        }

        /// <summary>
        /// Waits up to ms milliseconds for input; true if there is some.
        /// </summary>
        public bool Poll(int ms)
        {
            Pollfd[] pfd = new Pollfd[1];
            pfd[0].fd = fd;
            pfd[0].events = PollEvents.POLLIN;
            int r = Syscall.poll(pfd, (uint)1, ms);
            return r > 0 && (pfd[0].revents & PollEvents.POLLIN) != 0;
        }

        /// <summary>
        /// Everything that can be read now (an empty array if nothing).
        /// </summary>
        public byte[] ReadAvailable()
        {
            byte[] buf = new byte[4096];
            int n = LibC.read(fd, buf, (IntPtr)buf.Length);
            if (n <= 0)
                return new byte[0];
            Array.Resize(ref buf, n);
            return buf;
        }

        /// <summary>
        /// One write() per packet, never blocking: a packet the line cannot take now is dropped.
        /// </summary>
        public bool Send(byte[] packet)
        {
            int n = LibC.write(fd, packet, (IntPtr)packet.Length);
            if (n == packet.Length)
                return true;
            int err = n < 0 ? Marshal.GetLastWin32Error() : 0;
            Console.WriteLine("! packet " + Frame.Hex(packet) + " not sent" + (err == LibC.EAGAIN ? " (line full)" : n < 0 ? " (errno " + err + ")" : " (cut short)"));
            return false;
        }

        /// <summary>
        /// Closes the stand-in's end and stops socat, which removes both links.
        /// </summary>
        public void Stop()
        {
            if (fd >= 0)
            {
                Syscall.close(fd);
                fd = -1;
            }
            if (socat != null && !socat.HasExited)
            {
                Syscall.kill(socat.Id, Signum.SIGTERM);
                socat.WaitForExit(2000);
            }
        }
    }
}
