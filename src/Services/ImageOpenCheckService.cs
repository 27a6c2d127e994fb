using System.IO;
using System.Windows.Media.Imaging;
using Elravo.UI.Core.Services;

namespace Elravo.UI.Wpf.Services
{
    public class ImageOpenCheckService : IImageOpenCheckService
    {
        /// <summary>
        /// DelayCreation reads only enough of the stream to pick a decoder, so this checks that the
        /// format is recognised, not that every pixel decodes.
        /// </summary>
        public bool CanOpen(string filePath)
        {
            try
            {
                using (FileStream stream = File.OpenRead(filePath))
                {
                    _ = BitmapFrame.Create(stream, BitmapCreateOptions.DelayCreation, BitmapCacheOption.None);
                }

                return true;
            }
            catch
            {
                // ignored because the user is able to open an invalid image (it will be displayed with a cross sign)
            }

            return false;
        }
    }
}
