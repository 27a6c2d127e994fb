using System.Collections.Generic;
using Elravo.Common.Descriptor.Element;
using Elravo.UI.Core.ViewModels.FileActionSettingViewModel;

namespace Elravo.UI.Core.Services.Cloud
{
    /// <summary>
    /// 保存先に選べるクラウドのサービスと、それを選ぶダイアログ
    /// </summary>
    public interface ICloudTypeService
    {
        /// <summary> 選べるサービス(Outlook のサービスを含めるか) </summary>
        IEnumerable<CloudServiceType> GetSupportedCloudTypes(bool isOutlookService = false);

        /// <summary> ダイアログでサービスを選ぶ(選んだら true、設定の画面に反映する) </summary>
        bool ShowCloudServiceSelectionDialog(SaveCloudActionSettingViewModel org_vm);

        /// <summary> ダイアログでサービスを選んだ </summary>
        void OnCloudServiceSelected();
    }
}
