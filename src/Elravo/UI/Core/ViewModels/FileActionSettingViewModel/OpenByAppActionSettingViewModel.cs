using System.Collections.Generic;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using FileType = Elravo.UI.Core.ValueObjects.FileType;

namespace Elravo.UI.Core.ViewModels.FileActionSettingViewModel
{
    /// <summary>
    /// ファイルアクション設定: アプリケーションで開く
    /// </summary>
    public class OpenByAppActionSettingViewModel : FileActionSettingViewModelBase
    {
        public OpenByAppActionSettingViewModel(FileActionSettingContainer settingContainer, IEnumerable<FileType> supportedFileTypes, ScanMode mode)
            : base(settingContainer, supportedFileTypes)
        {
            Mode = mode;
        }

        /// <summary> スキャンの種類 </summary>
        public ScanMode Mode { get; }
    }
}
