/*
 * Pairs a file action setting, which the screen replaces, with the converter's supported file
 * types, and builds a PDF default for actions that have no setting yet.
 */
using Elravo.Common.Descriptor.Application;
using Elravo.Libraries.Common.Converter;

namespace Elravo.UI.Core.ValueObjects
{
    /// <summary>
    /// 画面で変えるファイルアクションの設定と、変換で使えるファイルの種類
    /// </summary>
    public class FileActionSettingContainer
    {
        /// <summary>
        /// Each new container also calls GetCapability once for its ImageConverterCapability.
        /// </summary>
        public FileActionSettingContainer(FileActionSetting fileActionSetting)
        {
            FileActionSetting = fileActionSetting;
        }

        /// <summary> 設定(画面で変えると置き換わる) </summary>
        public FileActionSetting FileActionSetting { get; set; }

        /// <summary> 変換で読み書きできるファイルの種類 </summary>
        public ImageConverterCapability ImageConverterCapability { get; } = ImageConverterCapability.GetCapability();

        /// <summary>
        /// まだ設定のないアクションの既定の設定(PDF で保存する)
        /// </summary>
        public static FileActionSettingContainer CreateDefaultScanActionSetting(FileActionSetting.Types.FileActionType fileActionType)
        {
            // The type is fully qualified because an unqualified FileType inside this namespace is
            // the ValueObjects enum, not the converter element type.
            return new FileActionSettingContainer(FileActionSetting.CreateBuilder()
                .SetFileActionType(fileActionType)
                .SetCurrentFileType(Elravo.Common.Descriptor.Element.FileType.PDF)
                .Build());
        }
    }
}
