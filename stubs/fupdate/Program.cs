// Stand-in for the outside firmware flasher fupdate.exe that the configurator's firmware job
// runs from its own folder. It flashes nothing: it reports the port and the firmware file it was
// given and exits 0.
using System;
using System.IO;

namespace FUpdate
{
    static class Program
    {
        static int Main(string[] args)
        {
            Console.WriteLine("fupdate: порт " + (args.Length > 0 ? args[0] : "") + ", файл прошивки " + (args.Length > 1 ? args[1] : ""));
            if (args.Length > 1)
            {
                Console.WriteLine("fupdate: файл " + (File.Exists(args[1]) ? new FileInfo(args[1]).Length + " байт" : "не найден"));
            }
            return 0;
        }
    }
}
