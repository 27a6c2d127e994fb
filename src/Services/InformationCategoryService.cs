/*
 * Lazily yields every InformationCategory enum member, in the order Enum.GetValues returns them,
 * which is sorted by underlying value.
 */
using System;
using System.Collections.Generic;
using Elravo.UI.Core.Services;

namespace Elravo.UI.Wpf.Services
{
    public class InformationCategoryService : IInformationCategoryService
    {
        public IEnumerable<InformationCategory> GetInformationCategoryList()
        {
            foreach (InformationCategory category in Enum.GetValues(typeof(InformationCategory)))
            {
                yield return category;
            }
        }
    }

}
