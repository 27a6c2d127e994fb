/*
 * Identifies the pages of the main window, several of which have more than one name sharing a
 * single value. Also declares the navigation contract used to move between pages.
 */
namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// メイン画面に表示する画面 (同じ画面の別名は同じ値)
    /// </summary>
    public enum Pages
    {
        NONE,
        HomePage = NONE,
        PHOTO_SELECT,
        Photo = PHOTO_SELECT,
        DOCUMENT_SELECT,
        Print = DOCUMENT_SELECT,
        PRINT_PREVIEW,
        PrintPreview = PRINT_PREVIEW,
        SCAN_BEFORE,
        Scan = SCAN_BEFORE,
        SCAN_AFTER,
        ScanPreview = SCAN_AFTER,
        SAVE_WORKFLOW,
        CREATE_WORKFLOW,
        EDIT_WORKFLOW_IN_WORKFLOW_LIST,
        RUN_WORKFLOW,
        INFORMATION,
        /// <summary>
        /// Settings and SettingPage share INFORMATION's value, so a check against any of the three
        /// matches the same page. ToString on such a value may return any of its names.
        /// </summary>
        Settings = INFORMATION,
        SettingPage = INFORMATION,
        COPY,
        Copy = COPY,
    }

    /// <summary>
    /// 画面遷移
    /// </summary>
    public interface INavigationService
    {
        /// <summary>表示中の画面</summary>
        Pages CurrentPage { get; set; }

        /// <summary>前の画面に戻る</summary>
        void Back();

        /// <summary>画面を表示する</summary>
        void MoveTo(Pages nextPage, object parameterValuesObject = null);

        /// <summary>メインウィンドウを前面に出す</summary>
        void Focus();
    }
}
