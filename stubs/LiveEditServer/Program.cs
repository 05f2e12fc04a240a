// Stand-in for the game's live-edit server: Geometry Dash with its live-edit mod listens on
// ws://127.0.0.1:1313 and adds the object that each {"key":"ADD","value":"<object>"} message
// carries to the level open in the editor. This one prints each such object, one a line, in the
// order they come until the client closes, and runs until it is stopped.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;

namespace LiveEditServer
{
    static class Program
    {
        static void Main()
        {
            var listener = new TcpListener(IPAddress.Loopback, 1313);
            listener.Start();
            Console.Error.WriteLine("Listening on ws://127.0.0.1:1313");
            while (true)
            {
                using (var client = listener.AcceptTcpClient())
                {
                    try
                    {
                        Serve(client.GetStream());
                    }
                    catch (IOException)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Answers the WebSocket opening handshake, then reads the client's masked frames, joining
        /// fragments, until its close frame, which it answers.
        /// </summary>
        static void Serve(NetworkStream stream)
        {
            var reader = new BinaryReader(stream);
            string line, key = "";
            while ((line = ReadLine(reader)) != "")
            {
                if (line.StartsWith("Sec-WebSocket-Key:", StringComparison.OrdinalIgnoreCase))
                    key = line.Substring(18).Trim();
            }
            var accept = Convert.ToBase64String(SHA1.Create().ComputeHash(Encoding.ASCII.GetBytes(key + "258EAFA5-E914-47DA-95CA-C5AB0DC85B11")));
            Write(stream, Encoding.ASCII.GetBytes("HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\nSec-WebSocket-Accept: " + accept + "\r\n\r\n"));

            var message = new MemoryStream();
            while (true)
            {
                int first = reader.ReadByte(), second = reader.ReadByte();
                long length = second & 127;
                if (length == 126)
                    length = (ushort)IPAddress.NetworkToHostOrder(reader.ReadInt16());
                else if (length == 127)
                    length = IPAddress.NetworkToHostOrder(reader.ReadInt64());
                var mask = (second & 128) != 0 ? reader.ReadBytes(4) : new byte[4];
                var payload = reader.ReadBytes((int)length);
                for (int i = 0; i < payload.Length; i++)
                    payload[i] ^= mask[i % 4];

                var opcode = first & 15;
                if (opcode == 8)
                {
                    Write(stream, new byte[] { 0x88, 0 });
                    return;
                }
                if (opcode > 2)
                    continue;
                message.Write(payload, 0, payload.Length);
                if ((first & 128) != 0)
                {
                    var received = JObject.Parse(Encoding.UTF8.GetString(message.ToArray()));
                    if ((string)received["key"] == "ADD")
                        Console.WriteLine((string)received["value"]);
                    message.SetLength(0);
                }
            }
        }

        static string ReadLine(BinaryReader reader)
        {
            var line = new StringBuilder();
            for (char c; (c = (char)reader.ReadByte()) != '\n';)
            {
                if (c != '\r')
                    line.Append(c);
            }
            return line.ToString();
        }

        static void Write(Stream stream, byte[] bytes) => stream.Write(bytes, 0, bytes.Length);
    }
}
