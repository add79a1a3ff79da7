using System.Linq;
using Telvato.CommonControls.DxAreaSharp.Classes;

namespace Telvato.CommonControls.DxAreaSharp
{
    /// <summary>
    /// Orders map objects by their centre, top to bottom or left to right; objects at the same
    /// place keep their order.
    /// </summary>
    public class QuickSort<T> where T : GenericObject
    {
        public QuickSort(T[] input)
        {
            Output = input;
        }

        public T[] Output { get; private set; }

        public void Sort_V()
        {
            Output = Output.OrderBy(o => o.CenterPoint.Y).ToArray();
        }

        public void Sort_H()
        {
            Output = Output.OrderBy(o => o.CenterPoint.X).ToArray();
        }
    }
}
