/*
 * Gives the shared boolean converter base false and true, in that order.
 */
namespace Intuit.Applications.ProSeries.Utils.Converters
{
    public class BooleanToInverseConverter : BaseClasses.BooleanConverter<bool>
    {
        public BooleanToInverseConverter()
            : base(false, true)
        {   
        }
    }
}
