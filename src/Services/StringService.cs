/*
 * Forwards string lookups by id to the display string service resolved from the MvvmCross
 * container.
 */
using MvvmCross.Platform;
using Elravo.Libraries.Common.Util;
using Elravo.UI.Core.Services;

namespace Elravo.UI.Wpf.Services
{
    public class StringService : IStringService
    {
        public string GetString(string id)
        {
            return this._displayStringService.GetString(id);
        }

        /// <summary>
        /// Resolved when the instance is created, so IDisplayStringService must already be
        /// registered by then.
        /// </summary>
        private IDisplayStringService _displayStringService
            = Mvx.Resolve<IDisplayStringService>();
    }
}
