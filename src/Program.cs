/*
 * Lists weather stations, or stamps the current conditions of one station onto a splash image.
 * Main parses the switches, and with -l prints every station name and ID from the feed. With -s
 * and -i, it fetches that station's current conditions and, for each match, writes a new image to
 * the -s path through CreateImage. Without -s the usage text is shown, even after a -l listing,
 * and the program waits for Enter. CreateImage reads a template and an icon from the working
 * directory, and GetIconPath keeps icon lookups inside the icons folder.
 */
using System;
using System.Linq;
using System.IO;
using System.Drawing;
using System.Threading;

namespace GetWeatherChangeSplash
{
    class Program
    {
        static void Main(string[] args)
        {
            Arguments CommandLine = new Arguments(args);
            Weather.GetAllStations();

            //-l
            if (CommandLine["l"] != null)
            {
                Console.WriteLine("");
                Console.WriteLine("Stationname:                            ID:");
                Console.WriteLine("--------------------------------------------");
                foreach (var city in Weather.GetAllStations())
                {
                    // The name is padded to 40 columns and the ID to 10, so the rows line up under
                    // the header.
                    Console.WriteLine(string.Format("{0,-40}{1,-10}", city.City, city.Id));
                }
            }
            //-i xxxxx -s "C:\Program Files (x86)\Microsoft Dynamics NAV\61\RoleTailored Client\Images\Splash.png"
            if (CommandLine["s"] != null)
            {
                if (CommandLine["i"] != null)
                {
                    // The ID is matched against each station's id attribute; an unknown ID yields
                    // no stations, so nothing is drawn or printed.
                    foreach (var weather_city in Weather.GetForecast(CommandLine["i"]))
                    {
                        // Each match writes to the same -s path, so a later station overwrites an
                        // earlier image.
                        CreateImage(weather_city.Image, weather_city.TempC, CommandLine["s"]);
                        Console.WriteLine("Weather station:                         ID:   T:   Condition: ");
                        Console.WriteLine("-------------------------------------------------------------------------------");
                        Console.WriteLine(String.Format("{0,-40}{1,-6}{2,-5}{3,10}", weather_city.City, weather_city.Id, weather_city.TempC, weather_city.Condition));

                        // Pauses five seconds after each station before moving on or ending.
                        Thread.Sleep(5000);
                    }
                }
                else
                {
                    Console.WriteLine("Parameter [-i] is missing");
                    Console.ReadLine();
                }
            }
            else
            {
                Console.WriteLine("");
                Console.WriteLine("GetWeatherChangeSplash.exe [-l] or [-i xxxxx]");
                Console.WriteLine("                           [-s \"C:\\Program Files (x86)\\Microsoft Dynamics NAV\\");
                Console.WriteLine("                                71\\RoleTailored Client\\Images\\Splash.png\"] ");
                Console.WriteLine("");
                Console.WriteLine(String.Format("{0,2}{1,-5}{2,-10}", "", "-l", "Show list of all available weather stations in The Netherlands."));
                Console.WriteLine(String.Format("{0,2}{1,-5}{2,-10}", "", "-i", "Use this stationid from the list of available weather stations."));
                Console.WriteLine(String.Format("{0,2}{1,-5}{2,-10}", "", "-s", "Image save location."));
                Console.WriteLine("");
                Console.WriteLine("Press enter.....");
                Console.ReadLine();
            }

        }

        /// <summary>
        /// Copies the template Splash_.png from the working directory and draws the condition icon
        /// with its top-left corner at pixel (300,125). It draws the temperature with a degree sign
        /// in white at (300,230), then saves the result to savelocation in the template's own
        /// format. A missing template or icon, or an icon name rejected by GetIconPath, raises
        /// FileNotFoundException, which is printed before waiting for Enter; other exceptions
        /// propagate to Main.
        /// </summary>
        private static void CreateImage(string conditionicon, string tempc, string savelocation)
        {
            try
            {
                FileStream fs = new FileStream("Splash_.png", FileMode.Open, FileAccess.Read);
                Image image = Image.FromStream(fs);

                FileStream fs2 = new FileStream(GetIconPath(conditionicon), FileMode.Open, FileAccess.Read);
                Image iconimage = Image.FromStream(fs2);

                // Drawing happens on a new Bitmap built from the template, and that copy is what
                // gets saved.
                Bitmap img = new Bitmap(image);
                Graphics g = Graphics.FromImage(img);

                Font fnt = new Font("Segoe UI Semilight", 19, GraphicsUnit.Pixel);
                g.DrawImage(iconimage, 300, 125);
                g.DrawString(tempc + "°", fnt, Brushes.White, 300, 230);

                img.Save(savelocation, image.RawFormat);
                g.Dispose();
                fnt.Dispose();
                iconimage.Dispose();
                fs2.Close();
                image.Dispose();
                img.Dispose();
                fs.Close();
            }
            catch (FileNotFoundException ex)
            {
                Console.WriteLine(ex);
                Console.ReadLine();
            }

        }

        /// <summary>
        /// Resolves an icon file name inside the icons folder under the working directory. The
        /// appended separator makes the prefix test reject a sibling folder such as icons2. A name
        /// like ..\x.png resolves outside the folder and throws FileNotFoundException, which
        /// CreateImage catches.
        /// </summary>
        private static string GetIconPath(string conditionicon)
        {
            string iconfolder = Path.GetFullPath("icons") + Path.DirectorySeparatorChar;
            string iconpath = Path.GetFullPath(Path.Combine(iconfolder, conditionicon));
            if (!iconpath.StartsWith(iconfolder, StringComparison.OrdinalIgnoreCase))
                throw new FileNotFoundException("Icon not found in icons folder.", conditionicon);
            return iconpath;
        }
    }
}
