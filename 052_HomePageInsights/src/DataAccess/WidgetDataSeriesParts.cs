namespace HomePageInsights.DataAccess
{
    /// <remarks>The colours of a widget data series (the Colors element of WidgetDataSeries).</remarks>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class WidgetDataSeriesColors
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Color")]
        public WidgetDataSeriesColorsColor[] Color { get; set; }
    }

    /// <remarks>One point of a widget data series (a Points element of DataPoints).</remarks>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class WidgetDataSeriesPoints
    {
        /// <remarks/>
        public string Label { get; set; }

        /// <remarks/>
        public decimal Value { get; set; }

        /// <remarks/>
        public sbyte ColorId { get; set; }
    }
}
