/*
 * Supplies the text and image URIs that represent each Function on screen. Most lookups read
 * dictionaries filled once in the constructor. Their getters fall back to a default when a
 * Function has no entry: "Unknown" for text and an empty string for icon URIs. The buy-supplies
 * highlight icon is instead chosen at call time from the current device status held by
 * ApplicationService.
 */
using System;
using System.Collections.Generic;
using Elravo.UI.Core.Services;
using Elravo.UI.Wpf.Properties;

namespace Elravo.UI.Wpf.Services
{
    public class FunctionDisplayService : IFunctionDisplayService
    {
        /* ワークフロー表示文字列 */
        private Dictionary<Function, string> displayNameDictionary;
        /// <summary>
        /// Category names exist only for Print and Scan; any other function falls back to
        /// "Unknown".
        /// </summary>
        private Dictionary<Function, string> workflowCategoryDictionary;
        /* ホーム画面表示用 */
        private Dictionary<Function, string> toolTipStringDictionary;
        private Dictionary<Function, string> normalIconNameDictionary;
        private Dictionary<Function, string> pressedIconNameDictionary;
        /* ワークフローカテゴリー */
        private Dictionary<Function, string> workflowCategoryIconDictionary;
        public FunctionDisplayService()
        {
            displayNameDictionary = new Dictionary<Function, string>() {
                {Function.Print, Resources.PRT_START_PRINT_PROCESS_FUNCTION},
                {Function.Scan, Resources.SCN_START_SCAN_PROCESS_FUNCTION},
                {Function.Copy, Resources.CPY_START_COPY_PROCESS_FUNCTION},
                {Function.InkStatus, Resources.DEV_START_STATUS_PROCESS_FUNCTION},
                {Function.EWS, Resources.DEV_START_EWS_PROCESS_FUNCTION},
                {Function.BasketIn, Resources.DEV_START_BASKETIN_PROCESS_FUNCTION},
            };

            workflowCategoryDictionary = new Dictionary<Function, string>()
            {
                {Function.Print, Resources.WFL_TEMPLATE_PRINT},
                {Function.Scan,Resources.WFL_TEMPLATE_SCAN},
            };

            // These four functions map to empty tooltips, while any other function yields
            // "Unknown".
            toolTipStringDictionary = new Dictionary<Function, string>()
            {
                {Function.Print, ""},
                {Function.Scan, ""},
                {Function.Copy, ""},
                {Function.BasketIn, ""},
            };

            // Home-screen icons come from the separate resources assembly; InkStatus and EWS have
            // display names but no icons, so their icon lookups return an empty string.
            normalIconNameDictionary = new Dictionary<Function, string>()
            {
                 {Function.Print, "pack://application:,,,/Elravo.UI.Wpf.Resources;component/Resources/Image/05_Home_Status_WorkFlow/png/top_print.png" },
                 {Function.Scan, "pack://application:,,,/Elravo.UI.Wpf.Resources;component/Resources/Image/05_Home_Status_WorkFlow/png/top_scan.png"},
                 {Function.Copy, "pack://application:,,,/Elravo.UI.Wpf.Resources;component/Resources/Image/05_Home_Status_WorkFlow/png/top_copy.png"},
                  {Function.BasketIn, "pack://application:,,,/Elravo.UI.Wpf.Resources;component/Resources/Image/05_Home_Status_WorkFlow/png/top_buysupplies_normal.png"},
            };
            // The pressed-state entries hold the same URIs as the normal ones, so pressing does
            // not change the image.
            pressedIconNameDictionary = new Dictionary<Function, string>()
            {
                 {Function.Print,"pack://application:,,,/Elravo.UI.Wpf.Resources;component/Resources/Image/05_Home_Status_WorkFlow/png/top_print.png" },
                 {Function.Scan, "pack://application:,,,/Elravo.UI.Wpf.Resources;component/Resources/Image/05_Home_Status_WorkFlow/png/top_scan.png"},
                 {Function.Copy, "pack://application:,,,/Elravo.UI.Wpf.Resources;component/Resources/Image/05_Home_Status_WorkFlow/png/top_copy.png"},
                  {Function.BasketIn, "pack://application:,,,/Elravo.UI.Wpf.Resources;component/Resources/Image/05_Home_Status_WorkFlow/png/top_buysupplies_normal.png"},
            };

            // These pack URIs name no assembly, so they resolve inside the application assembly,
            // unlike the home icons above.
            workflowCategoryIconDictionary = new Dictionary<Function, string>()
            {
                 {Function.Print,"pack://application:,,,/Resources/Image/06_PrintGeneral_WorkFlow_Cloud/png/print.png" },
                 {Function.Scan, "pack://application:,,,/Resources/Image/06_PrintGeneral_WorkFlow_Cloud/png/scan.png"},
                 {Function.Copy, "pack://application:,,,/Resources/Image/06_PrintGeneral_WorkFlow_Cloud/png/copy.png"},
            };
        }

        /// <summary>
        /// Example: Function.Copy gives the copy label resource, while a function without an entry,
        /// such as Fax, gives the literal "Unknown".
        /// </summary>
        public string GetDisplayName(Function f)
        {
            if (displayNameDictionary.ContainsKey(f))
            {
                return displayNameDictionary[f];
            }
            return "Unknown";
        }

        public string GetWorkflowCategoryDisplayName(Function f)
        {
            if (workflowCategoryDictionary.ContainsKey(f))
            {
                return workflowCategoryDictionary[f];
            }
            return "Unknown";
        }

        public string GetToolTipString(Function f)
        {
            if (toolTipStringDictionary.ContainsKey(f))
            {
                return toolTipStringDictionary[f];
            }
            return "Unknown";
        }

        /// <summary>
        /// The icon getters return an empty string rather than null for unmapped functions, so
        /// callers can test for emptiness.
        /// </summary>
        public string GetNormalIconName(Function f)
        {
            if (normalIconNameDictionary.ContainsKey(f))
            {
                return normalIconNameDictionary[f];
            }
            return "";
        }

        public string GetPressedIconName(Function f)
        {
            if (pressedIconNameDictionary.ContainsKey(f))
            {
                return pressedIconNameDictionary[f];
            }
            return "";
        }

        public string GetWorkflowCategoryIconName(Function f)
        {
            if (workflowCategoryIconDictionary.ContainsKey(f))
            {
                return workflowCategoryIconDictionary[f];
            }
            return "";
        }

        /// <summary>
        /// Returns the highlighted buy-supplies icon only when status polling applies to the
        /// current device and its status code is one of the listed values; otherwise it returns an
        /// empty string.
        /// </summary>
        public string GetBasketinHighlightIconName()
        {
            // Null-conditional chains turn a missing service, status, manager or device into null
            // instead of an exception.
            var deviceStatusCode = ApplicationService.Instance.DeviceStatusService?.DeviceStatus?.StatusCode;
            var infocap = ApplicationService.Instance.DeviceManager?.CurrentDevice?.DeviceInfoCapability;
            // This gate is checked before the status code, so any code held by the status service
            // is ignored when ShouldGetDeviceStatus returns false.
            if (!ApplicationService.Instance.ShouldGetDeviceStatus(infocap))
            {
                return "";
            }
            if (deviceStatusCode == null)
                return "";
            // Codes are compared as exact strings; any code outside this list leaves the icon
            // unhighlighted.
            if (deviceStatusCode.Equals("40038") ||
                deviceStatusCode.Equals("40309") ||
                deviceStatusCode.Equals("40310") ||
                deviceStatusCode.Equals("40311") ||
                deviceStatusCode.Equals("40312") ||
                deviceStatusCode.Equals("10006") ||
                deviceStatusCode.Equals("10209") ||
                deviceStatusCode.Equals("10210") ||
                deviceStatusCode.Equals("10211") ||
                deviceStatusCode.Equals("10212"))
            {
                return "pack://application:,,,/Elravo.UI.Wpf.Resources;component/Resources/Image/05_Home_Status_WorkFlow/png/top_buysupplies_hilight.png";
            }
            return "";

        }
    }
}
