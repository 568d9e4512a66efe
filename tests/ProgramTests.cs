using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

// Console and the working directory are global to the process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GetWeatherChangeSplash.Tests
{
    public class ProgramTests
    {
        const string Feed = @"<?xml version=""1.0"" encoding=""utf-8""?>
<buienradarnl><weergegevens><actueel_weer><weerstations>
<weerstation id=""6260""><stationcode>6260</stationcode><stationnaam regio=""Utrecht"">Meetstation De Bilt</stationnaam>
<datum>12/13/2026 13:50:00</datum><temperatuurGC>7.4</temperatuurGC>
<icoonactueel ID=""c"" zin=""Zwaar bewolkt"">http://xml.buienradar.nl/icons/c.gif</icoonactueel></weerstation>
<weerstation id=""6999""><stationcode>6999</stationcode><stationnaam regio=""Nergens"">Meetstation Buiten</stationnaam>
<datum>12/13/2026 13:50:00</datum><temperatuurGC>-1.2</temperatuurGC>
<icoonactueel ID=""../Splash_.png"" zin=""Onbekend"">http://xml.buienradar.nl/icons/x.gif</icoonactueel></weerstation>
</weerstations></actueel_weer></weergegevens></buienradarnl>";

        // The feed's URL is fixed in Weather.cs: a responder on 127.0.0.1, set as the proxy,
        // answers every request with Feed.
        static ProgramTests()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    {
                        NetworkStream stream = client.GetStream();
                        StreamReader request = new StreamReader(stream);
                        while (!string.IsNullOrEmpty(request.ReadLine()))
                        {
                        }
                        byte[] body = Encoding.UTF8.GetBytes(Feed);
                        byte[] head = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Type: text/xml\r\nContent-Length: "
                            + body.Length + "\r\nConnection: close\r\n\r\n");
                        stream.Write(head, 0, head.Length);
                        stream.Write(body, 0, body.Length);
                    }
                }
            }) { IsBackground = true }.Start();
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        }

        static string Run(params string[] args)
        {
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            Console.SetIn(new StringReader(""));
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            typeof(Arguments).Assembly.EntryPoint.Invoke(null, new object[] { args });
            return output.ToString();
        }

        [Fact]
        public void ListPrintsEachStationWithItsCode()
        {
            string output = Run("-l");

            Assert.Contains("Meetstation De Bilt".PadRight(40) + "6260", output);
            Assert.Contains("Meetstation Buiten".PadRight(40) + "6999", output);
        }

        [Fact]
        public void NoSwitchesPrintUsage()
        {
            string output = Run();

            Assert.Contains("GetWeatherChangeSplash.exe [-l] or [-i xxxxx]", output);
            Assert.Contains("  -s   Image save location.", output);
        }

        [Fact]
        public void SaveWithoutStationSaysItIsMissing()
        {
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "out.png"));

            string output = Run("-s", "out.png");

            Assert.Contains("Parameter [-i] is missing", output);
            Assert.False(File.Exists("out.png"));
        }
    }
}
