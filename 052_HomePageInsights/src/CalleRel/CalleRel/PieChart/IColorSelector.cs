/*
 * Contract for picking a chart brush from a data item and its index.
 */
using System.Windows.Media;

namespace CalleRel.CalleRel.PieChart
{
    public interface IColorSelector
    {
        Brush SelectBrush(object item, int index);
    }
}
