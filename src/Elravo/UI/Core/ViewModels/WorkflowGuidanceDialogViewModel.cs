/*
 * Builds the pages of a workflow guidance dialog: one title and message pair for each guidance
 * page value, with both texts taken from the display name service. Two flags passed in tell the
 * view whether to offer the show-next-time choice and workflow creation. Closing only dismisses
 * through the dialog service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elravo.UI.Core.Services;
using MvvmCross.Platform;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// ワークフローの案内ダイアログ
    /// </summary>
    public class WorkflowGuidanceDialogViewModel : MvxViewModel
    {
        private readonly IWorkflowGuidanceDialogService service;

        public WorkflowGuidanceDialogViewModel(IWorkflowGuidanceDialogService service, bool canControlShowNextTime, bool canCreateWorkflow)
        {
            this.service = service;
            CanControlShowNextTime = canControlShowNextTime;
            CanCreateWorkflow = canCreateWorkflow;
            var displayNameService = Mvx.Resolve<IDisplayNameService>();
            // Enum.GetValues returns the members sorted by numeric value, which here is
            // declaration order, so adding or reordering members changes the page order shown.
            // Each member needs a title and a message in the display name service.
            Pages = Enum.GetValues(typeof(WorkflowGuidancePage)).Cast<WorkflowGuidancePage>()
                .Select(page => new KeyValuePair<string, string>(displayNameService.GetTitle(page), displayNameService.GetMessage(page))).ToList();
        }

        /// <summary> 案内の各ページの題名(Key)と説明(Value) </summary>
        public IList<KeyValuePair<string, string>> Pages { get; }

        /// <summary> 「次回から表示しない」を選べるか </summary>
        public bool CanControlShowNextTime { get; }

        /// <summary> ワークフローを作れるか </summary>
        public bool CanCreateWorkflow { get; }

        /// <summary> 閉じる </summary>
        public IMvxCommand CloseCommand => new MvxCommand(() => service.Dismiss());

        /// <summary> 案内のページ </summary>
        public enum WorkflowGuidancePage
        {
            WorkflowFirst,
            GettingInformation,
            LaunchNotifier,
            KeyCreation,
            Custom,
            InputKey,
            Worflow,
            RefectWorkflowStart,
        }

        /// <summary> 案内する内容の種類 </summary>
        public enum ContentType
        {
            Standard,
            HasSeparator,
            Advanced,
            MetadataExtraction,
            HighModel,
            MonochromeHighModel,
            MonochromeStandard,
        }
    }
}
