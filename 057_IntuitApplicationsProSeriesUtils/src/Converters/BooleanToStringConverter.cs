/*
 * Gives the boolean converter base two fixed default strings as its pair of values.
 */
namespace Intuit.Applications.ProSeries.Utils.Converters
{
    public class BooleanToStringConverter : BaseClasses.BooleanConverter<string>
    {
        public BooleanToStringConverter()
            : base("Default True Value", "Default False Value")
        {   
        }
    }
}
