/*
 * Two converters each give the boolean converter base a pair of values: the integers 1 and 0, or
 * the doubles 0.5 and 0.0.
 */
namespace Intuit.Applications.ProSeries.Utils.Converters
{
    public class BooloeanToThicknessConverter : BaseClasses.BooleanConverter<int>
    {
        public BooloeanToThicknessConverter()
            : base(1, 0)
        {   
        }
    }

    public class BooleanToThicknessConverterDouble : BaseClasses.BooleanConverter<double>
    {
        public BooleanToThicknessConverterDouble()
            : base(0.5, 0.0)
        {   
        }
    }
}
