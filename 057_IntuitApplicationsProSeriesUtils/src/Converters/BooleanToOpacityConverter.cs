/*
 * Gives the boolean converter base opacities 1.0 and 0.0 as its value pair.
 */
namespace Intuit.Applications.ProSeries.Utils.Converters
{
    public class BooleanToOpacityConverter : BaseClasses.BooleanConverter<double>
    {
        public BooleanToOpacityConverter()
            : base(1.0, 0.0)
        {   
        }
    }
}
