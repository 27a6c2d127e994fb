using System.Collections.Generic;
using System.Linq;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.Services.Cloud;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace Elravo.UI.Core.ViewModels.Information
{
    /// <summary>
    /// 設定画面のクラウドの項目: 保存先に使えるクラウドのサービス
    /// </summary>
    public class CloudSettingViewModel : MvxViewModel
    {
        /// <summary> 使えるクラウドのサービスの名前 </summary>
        public IList<string> CloudServices { get; } = Mvx.Resolve<ICloudTypeService>().GetSupportedCloudTypes()
            .Select(Mvx.Resolve<IDisplayNameService>().Get).ToList();
    }
}
