/*
 * Reads the weather feed as XML and turns its station elements into Conditions objects. Both
 * methods download the whole feed on every call and walk the weerstation elements under
 * weerstations. GetAllStations keeps only the name and code. GetForecast filters on the id
 * attribute and also reads the time, the temperature and the current icon's ID and zin attributes.
 */
using System.Collections.Generic;
using System.Xml;

namespace GetWeatherChangeSplash
{
    class Weather
    {
        public static List<Conditions> GetAllStations()
        {
            List<Conditions> Cities = new List<Conditions>();
            XmlDocument weatherDoc = new XmlDocument();

            weatherDoc.Load("http://xml.buienradar.nl/");

            XmlNodeList stationdata = weatherDoc.SelectNodes("//weerstations/weerstation");

            foreach (XmlNode value in stationdata)
            {
                Conditions city = new Conditions();
                // Every station must have these child elements; for a missing one the indexer
                // returns null and the InnerText access throws NullReferenceException.
                city.City = value["stationnaam"].InnerText;
                city.Id = value["stationcode"].InnerText;

                Cities.Add(city);
            }
            return Cities;
        }

        public static List<Conditions> GetForecast(string location)
        {
            List<Conditions> Cities = new List<Conditions>();
            XmlDocument weatherDoc = new XmlDocument();

            weatherDoc.Load("http://xml.buienradar.nl/");

            XmlNodeList stationdata =
                       weatherDoc.SelectNodes("//weerstations/weerstation[@id='" + location + "']");

            foreach (XmlNode node in stationdata)
            {
                Conditions city = new Conditions();

                city.City = node["stationnaam"].InnerText;
                city.Time = node["datum"].InnerText;
                city.TempC = node["temperatuurGC"].InnerText;
                city.Id = node["stationcode"].InnerText;
                // Image holds the icon's ID attribute, which Program uses as a file name inside
                // the icons folder.
                city.Image = node["icoonactueel"].Attributes["ID"].Value;
                city.Condition = node["icoonactueel"].Attributes["zin"].Value;

                Cities.Add(city);
            }
            return Cities;
        }
    }

}
