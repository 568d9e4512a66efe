namespace GetWeatherChangeSplash
{
    /// <summary>
    /// One weather station as read from the feed.
    /// </summary>
    class Conditions
    {
        public string City { get; set; }
        public string Id { get; set; }
        public string Time { get; set; }
        public string TempC { get; set; }
        public string Image { get; set; }
        public string Condition { get; set; }
    }
}
