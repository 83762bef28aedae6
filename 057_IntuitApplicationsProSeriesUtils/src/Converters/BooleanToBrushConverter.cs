/*
 * Passes white and black brushes to the shared boolean converter base as its two values.
 */
using System.Windows.Media;

namespace Intuit.Applications.ProSeries.Utils.Converters
{
    public class BooleanToBrushConverter : BaseClasses.BooleanConverter<Brush>
    {
        public BooleanToBrushConverter()
            : base(Brushes.White, Brushes.Black)
        {
            
        }
    }
}
