/*
 * Returns a square 2000-pixel print preview size; the layout type argument is not used by either
 * method.
 */
using Elravo.Common.Descriptor.Element;
using Elravo.UI.Core.Services;

namespace Elravo.UI.Wpf.Services
{
	public class PrintPreviewParameterService : IPrintPreviewParameterService
	{
		#region Private Fields

		private const int PrintPreviewPixelSize = 2000;

		#endregion Private Fields

		#region Public Methods

		public int GetPreviewWidth(LayoutType layoutType)
		{
			return PrintPreviewPixelSize;
		}

		public int GetPreviewHeight(LayoutType layoutType)
		{
			// Height delegates to width, so the two stay equal.
			return GetPreviewWidth(layoutType);
		}
		#endregion Public Methods
	}
}
