/*
 * Pairs an information category with its label and works out which of two groups it belongs to
 * each time InformationCategoryGroup is read.
 */
using Elravo.UI.Core.Services;

namespace Elravo.UI.Core.DisplayObjects
{
    /// <summary>
    /// 情報画面の項目の表示情報
    /// </summary>
    public class InformationCategoryDisplayObject
    {
        public InformationCategoryDisplayObject(InformationCategory informationCategory)
        {
            InformationCategory = informationCategory;
        }

        public InformationCategory InformationCategory { get; }

        /// <summary> 項目の名前 </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// 本体に関する項目は「本体の情報」、それ以外は「アプリケーションの情報」にまとめる
        /// </summary>
        public InformationCategoryGroups InformationCategoryGroup
        {
            get
            {
                // Only these four categories go to the device group. Every other value, including
                // categories added later, falls to the application group; for example, DevicesList
                // gives DEVICE_INFORMATION.
                switch (InformationCategory)
                {
                    case InformationCategory.MachineInformation:
                    case InformationCategory.MachineNotification:
                    case InformationCategory.ScanKeyService:
                    case InformationCategory.DevicesList:
                        return InformationCategoryGroups.DEVICE_INFORMATION;
                    default:
                        return InformationCategoryGroups.APPLICATION_INFORMATION;
                }
            }
        }
    }
}
