// Stand-in for the DLToolkit.Forms.Controls.FlowListView package (not served here): only the
// collection type the app uses.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DLToolkit.Forms.Controls
{
    public class FlowObservableCollection<T> : ObservableCollection<T>
    {
        public FlowObservableCollection() { }
        public FlowObservableCollection(IEnumerable<T> items) : base(items) { }
    }
}
