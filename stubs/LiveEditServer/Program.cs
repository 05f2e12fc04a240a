// Stand-in for the game's live-edit server: Geometry Dash with its live-edit mod listens on
// ws://127.0.0.1:1313 and adds the object that each {"key":"ADD","value":"<object>"} message
// carries to the level open in the editor. This one prints each such object, one a line, and runs
// until it is stopped.
using System;
using System.Threading;
using Newtonsoft.Json.Linq;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace LiveEditServer
{
    class Editor : WebSocketBehavior
    {
        protected override void OnMessage(MessageEventArgs e)
        {
            var message = JObject.Parse(e.Data);
            if ((string)message["key"] == "ADD")
                Console.WriteLine((string)message["value"]);
        }
    }

    static class Program
    {
        static void Main()
        {
            var server = new WebSocketServer("ws://127.0.0.1:1313");
            server.AddWebSocketService<Editor>("/");
            server.Start();
            Console.Error.WriteLine("Listening on ws://127.0.0.1:1313");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
