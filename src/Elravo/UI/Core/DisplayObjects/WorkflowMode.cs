/*
 * Lists the three purposes the workflow setting screen can be opened for.
 */
namespace Elravo.UI.Core.DisplayObjects
{
    /// <summary>
    /// ワークフロー設定画面を開いた目的
    /// </summary>
    public enum WorkflowMode
    {
        Create,
        Edit,
        CustomNotificationSetting,
    }
}
