/*
 * Supplies one fixed print preview size of 1600 by 2400 pixels: every call to
 * GetDesirablePrintPreviewSize returns the value held in a read-only field.
 */
using System;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;

namespace Elravo.UI.Wpf.Services
{
    public class ImageProcessingInformationService : IImageProcessingInformationService
    {
        #region Private Fields

        private readonly PixelSize PrintPreviewSize = new PixelSize(1600, 2400);

        #endregion Private Fields

        #region Action Methods

        public PixelSize GetDesirablePrintPreviewSize()
        {
            return PrintPreviewSize;
        }
        #endregion Action Methods
    }
}
