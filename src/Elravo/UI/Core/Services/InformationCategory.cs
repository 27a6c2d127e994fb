/*
 * Lists the information screen items, the two groups they belong to, and the contract of a service
 * that supplies the items to show.
 */
using System.Collections.Generic;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 情報画面の項目 (宣言順に表示する)
    /// </summary>
    public enum InformationCategory
    {
        Guidance,
        MachineInformation,
        MachineNotification,
        Account,
        Offering,
        Workflow,
        Email,
        Cloud,
        AdminRestriction,
        ScanKeyService,
        DevicesList,
    }

    /// <summary>
    /// 情報画面の項目のまとまり
    /// </summary>
    public enum InformationCategoryGroups
    {
        APPLICATION_INFORMATION,
        DEVICE_INFORMATION,
    }

    /// <summary>
    /// 情報画面の項目一覧
    /// </summary>
    public interface IInformationCategoryService
    {
        /// <summary>
        /// Returns a sequence, so callers should expect deferred evaluation.
        /// </summary>
        IEnumerable<InformationCategory> GetInformationCategoryList();
    }
}
