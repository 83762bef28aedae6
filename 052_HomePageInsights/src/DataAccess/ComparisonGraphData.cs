namespace HomePageInsights.DataAccess
{
    /// <remarks />
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class WidgetDataSeries
    {
        private string nameField;
        private string typeField;
        private sbyte pixelPointWidthField;
        private sbyte showLabelOnPointsField;
        private string unitOfMeasureField;
        private WidgetDataSeriesColors colorsField;
        private WidgetDataSeriesPoints[] dataPointsField;
        private string dataPointBreakdownField;
        private string quickZoomColorsField;


        /// <remarks/>
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        /// <remarks/>
        public string Type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }

        /// <remarks/>
        public sbyte PixelPointWidth
        {
            get
            {
                return this.pixelPointWidthField;
            }
            set
            {
                this.pixelPointWidthField = value;
            }
        }

        /// <remarks/>
        public sbyte ShowLabelOnPoints
        {
            get
            {
                return this.showLabelOnPointsField;
            }
            set
            {
                this.showLabelOnPointsField = value;
            }
        }

        /// <remarks/>
        public string UnitOfMeasure
        {
            get
            {
                return this.unitOfMeasureField;
            }
            set
            {
                this.unitOfMeasureField = value;
            }
        }

        /// <remarks/>
        public WidgetDataSeriesColors Colors
        {
            get
            {
                return this.colorsField;
            }
            set
            {
                this.colorsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Points", IsNullable=false)]
        public WidgetDataSeriesPoints[] DataPoints
        {
            get
            {
                return this.dataPointsField;
            }
            set
            {
                this.dataPointsField = value;
            }
        }

        /// <remarks/>
        public string DataPointBreakdown
        {
            get
            {
                return this.dataPointBreakdownField;
            }
            set
            {
                this.dataPointBreakdownField = value;
            }
        }

        /// <remarks/>
        public string QuickZoomColors
        {
            get
            {
                return this.quickZoomColorsField;
            }
            set
            {
                this.quickZoomColorsField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class WidgetDataSeriesColorsColor
    {
        private sbyte idField;
        private string baseColorField;
        private string innerColorField;
        private string legendColorField;

        /// <remarks/>
        public sbyte Id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        /// <remarks/>
        public string BaseColor
        {
            get
            {
                return this.baseColorField;
            }
            set
            {
                this.baseColorField = value;
            }
        }

        /// <remarks/>
        public string InnerColor
        {
            get
            {
                return this.innerColorField;
            }
            set
            {
                this.innerColorField = value;
            }
        }

        /// <remarks/>
        public string LegendColor
        {
            get
            {
                return this.legendColorField;
            }
            set
            {
                this.legendColorField = value;
            }
        }
    }
}
