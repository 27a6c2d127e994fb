// Stand-in for the maker's read-only list (Elravo.Common.Collections).
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Elravo.Common.Collections
{
    public class ReadOnlyList<T> : ReadOnlyCollection<T>
    {
        public ReadOnlyList(IList<T> list) : base(list)
        {
        }
    }
}
