// Stand-in for the maker's download server that the update check of the configurator asks for
// its version file. A small HTTP server on 127.0.0.1: the program reaches it through the
// standard http_proxy setting, so the address written in the program stays as it is. Every GET
// is answered with the version file "<version>\r\n<file name>" and its Content-Length.
// Usage: mono update.exe <port> <version> <file name>
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace UpdateServer
{
    static class Program
    {
        static void Main(string[] args)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            byte[] body = Encoding.ASCII.GetBytes(args[1] + "\r\n" + args[2]);
            listener.Start();
            Console.WriteLine("update: http://127.0.0.1:" + args[0] + " -> " + args[1] + " " + args[2]);
            while (true)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    NetworkStream stream = client.GetStream();
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                    string request = reader.ReadLine();
                    // остаток заголовков запроса до пустой строки
                    while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                    Console.WriteLine("update: " + request);
                    byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                    stream.Write(head, 0, head.Length);
                    stream.Write(body, 0, body.Length);
                }
            }
        }
    }
}
