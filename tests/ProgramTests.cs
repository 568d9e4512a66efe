/*
 * Runs the program's entry point in-process against a fixed two-station feed served by a local
 * HTTP responder, and captures what it writes to the console. The tests check the station listing,
 * the usage text, the missing-station message, the drawn splash image, and the refusal of an icon
 * path that leaves the icons folder. The static constructor starts the responder once and sends
 * web requests through it as a proxy. Each test's constructor resets the working directory, and
 * Run swaps console output and input before the call.
 */
using System;
using System.Drawing;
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
        /// <summary>
        /// The second station's icon ID begins with ../, the case
        /// IconOutsideTheIconsFolderIsNotDrawn expects to be refused.
        /// </summary>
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
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint to
            // build the proxy address.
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
                        // Reads header lines up to the blank line that ends them. The request
                        // itself is never inspected, so every URL gets the same feed.
                        while (!string.IsNullOrEmpty(request.ReadLine()))
                        {
                        }
                        byte[] body = Encoding.UTF8.GetBytes(Feed);
                        // Content-Length counts the UTF-8 bytes of the body, not its characters,
                        // and Connection: close ends the exchange after the body.
                        byte[] head = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Type: text/xml\r\nContent-Length: "
                            + body.Length + "\r\nConnection: close\r\n\r\n");
                        stream.Write(head, 0, head.Length);
                        stream.Write(body, 0, body.Length);
                    }
                }
            }) { IsBackground = true }.Start();
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        }

        // The program reads Splash_.png and icons/ from the working directory.
        public ProgramTests()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
        }

        static string Run(params string[] args)
        {
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            // An empty reader gives end-of-input at once, so any console read returns instead of
            // blocking the test.
            Console.SetIn(new StringReader(""));
            // A null target suits the static entry point, and args is wrapped as its single
            // string[] parameter.
            typeof(Arguments).Assembly.EntryPoint.Invoke(null, new object[] { args });
            return output.ToString();
        }

        [Fact]
        public void ListPrintsEachStationWithItsCode()
        {
            string output = Run("-l");

            // Each station name is padded to 40 columns and followed directly by its code.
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
            // Deleting any leftover file first lets the last assertion show that this run wrote
            // nothing.
            File.Delete("out.png");

            string output = Run("-s", "out.png");

            Assert.Contains("Parameter [-i] is missing", output);
            Assert.False(File.Exists("out.png"));
        }

        [Fact]
        public void StationIsDrawnOntoTheTemplate()
        {
            File.Delete("splash.png");

            string output = Run("-i", "6260", "-s", "splash.png");

            Assert.Contains("Meetstation De Bilt".PadRight(40) + "6260  7.4  Zwaar bewolkt", output);
            using (Bitmap image = new Bitmap("splash.png"))
            {
                Assert.Equal(new Size(480, 300), image.Size);
                // These fixed pixels must carry exactly these colours in the saved image.
                Assert.Equal(Color.FromArgb(240, 200, 60).ToArgb(), image.GetPixel(315, 140).ToArgb());
                Assert.Equal(Color.FromArgb(20, 40, 80).ToArgb(), image.GetPixel(100, 100).ToArgb());
                // At least one pixel in the 60 by 30 box starting at (300,230) must have a
                // brightness above 0.8.
                bool light = false;
                for (int x = 300; x < 360; x++)
                    for (int y = 230; y < 260; y++)
                        light |= image.GetPixel(x, y).GetBrightness() > 0.8f;
                Assert.True(light);
            }
        }

        [Fact]
        public void IconOutsideTheIconsFolderIsNotDrawn()
        {
            File.Delete("escaped.png");

            string output = Run("-i", "6999", "-s", "escaped.png");

            Assert.Contains("Icon not found in icons folder.", output);
            // No image is saved when the icon is refused.
            Assert.False(File.Exists("escaped.png"));
        }
    }
}
