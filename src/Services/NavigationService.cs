/*
 * Tracks which page is showing and moves between view models, asking the app-wide
 * ApplicationService for permission before each move. MoveTo maps a Pages value to one view model
 * type. It tells ApplicationService through OnMove, which also records the page there, then shows
 * the view model through MvvmCross and records the page locally last. Back checks a separate
 * back-navigation permission and leads somewhere only from PHOTO_SELECT. Focus brings the main WPF
 * window to the front on the UI thread.
 */
namespace Elravo.UI.Wpf.Services
{
    using MvvmCross.Core.ViewModels;
    using MvvmCross.Platform;
    using Elravo.UI.Core.Services;
    using Elravo.UI.Core.ViewModels;
    using Elravo.UI.Core.ViewModels.WorkflowHandling;
    using System.Windows;

    /// <summary>navigation service.</summary>
    public class NavigationService : MvxNavigatingObject, INavigationService
    {
        /// <summary>Gets or sets CurrentPage.</summary>
        public Pages CurrentPage { get; set; }

        /// <summary>start setting page or not.</summary>
        /// <param name="page">Current page num.</param>
        public NavigationService(Pages page = Pages.NONE)
        {
            // Records the starting page only; ApplicationService.Instance.CurrentPage is not
            // written and no view model is shown.
            this.CurrentPage = page;
        }

        /// <summary>move back to the previous page.</summary>
        public void Back()
        {
            // When back navigation is refused nothing changes, CurrentPage included.
            if (!ApplicationService.Instance.CanNavigateBack())
            {
                return;
            }

            // Only PHOTO_SELECT has a back target; NONE and every page without a case fall through
            // with no effect, so Back from COPY, for example, does nothing.
            switch (this.CurrentPage)
            {
                case Pages.NONE:
                    break;
                case Pages.PHOTO_SELECT:
                    // Returns to TopViewModel, the same view model MoveTo shows for NONE, then
                    // sets the local page to match; ApplicationService.Instance.CurrentPage is not
                    // written on this path.
                    this.BackToViewModel<TopViewModel>();
                    this.CurrentPage = Pages.NONE;
                    break;
            }
        }

        /// <summary>
        /// Called by BackToViewModel before the view model is shown, so ApplicationService learns
        /// of the back move first.
        /// </summary>
        private void OnBack()
        {
            ApplicationService.Instance.OnNavigateBack();
        }

        /// <summary>
        /// Back counterpart of MoveToViewModel: notify first, then show; the bool from
        /// ShowViewModel is passed up, but Back ignores it.
        /// </summary>
        private bool BackToViewModel<T>(object parameterValuesObject = null)
            where T : IMvxViewModel
        {
            this.OnBack();
            return this.ShowViewModel<T>(parameterValuesObject);
        }

        /// <summary>MoveTo.</summary>
        /// <param name="nextPage">NextPage.</param>
        /// <param name="parameterValuesObject">parameterValuesObject.</param>
        public void MoveTo(Pages nextPage, object parameterValuesObject = null)
        {
            // Permission is asked per target page; on refusal neither ApplicationService nor
            // CurrentPage changes.
            if (!ApplicationService.Instance.CanNavigate(nextPage))
            {
                return;
            }

            // Each case runs the same three steps in this order: OnMove, then show the view model,
            // then set CurrentPage. A Pages value without a case does nothing even after
            // CanNavigate returned true.
            switch (nextPage)
            {
                case Pages.NONE:
                    this.OnMove(nextPage);
                    this.MoveToViewModel<TopViewModel>(parameterValuesObject);
                    this.CurrentPage = Pages.NONE;
                    break;
                case Pages.PHOTO_SELECT:
                    this.OnMove(nextPage);
                    this.MoveToViewModel<PhotoSelectViewModel>(parameterValuesObject);
                    this.CurrentPage = Pages.PHOTO_SELECT;
                    break;
                case Pages.DOCUMENT_SELECT:
                    this.OnMove(nextPage);
                    // Calls ShowViewModel directly; MoveToViewModel only wraps that same call, so
                    // the effect matches the other cases.
                    this.ShowViewModel<DocumentSelectViewModel>(parameterValuesObject);
                    this.CurrentPage = Pages.DOCUMENT_SELECT;
                    break;
                case Pages.PRINT_PREVIEW:
                    this.OnMove(nextPage);
                    this.MoveToViewModel<PrintPreviewViewModel>(parameterValuesObject);
                    this.CurrentPage = Pages.PRINT_PREVIEW;
                    break;
                case Pages.SCAN_BEFORE:
                    this.OnMove(nextPage);
                    this.MoveToViewModel<ScanBeforeViewModel>(parameterValuesObject);
                    this.CurrentPage = Pages.SCAN_BEFORE;
                    break;
                case Pages.SCAN_AFTER:
                    this.OnMove(nextPage);
                    this.MoveToViewModel<ScanAfterViewModel>(parameterValuesObject);
                    this.CurrentPage = Pages.SCAN_AFTER;
                    break;
                case Pages.SAVE_WORKFLOW:
                    this.OnMove(nextPage);
                    this.MoveToViewModel<SaveWorkflowViewModel>(parameterValuesObject);
                    this.CurrentPage = Pages.SAVE_WORKFLOW;
                    break;
                case Pages.CREATE_WORKFLOW:
                    this.OnMove(nextPage);
                    this.MoveToViewModel<CreateWorkflowViewModel>(parameterValuesObject);
                    this.CurrentPage = Pages.CREATE_WORKFLOW;
                    break;
                case Pages.EDIT_WORKFLOW_IN_WORKFLOW_LIST:
                    this.OnMove(nextPage);
                    this.MoveToViewModel<EditWorkflow2ViewModel>(parameterValuesObject);
                    this.CurrentPage = Pages.EDIT_WORKFLOW_IN_WORKFLOW_LIST;
                    break;
                case Pages.RUN_WORKFLOW:
                    this.OnMove(nextPage);
                    this.MoveToViewModel<RunWorkflowViewModel>(parameterValuesObject);
                    this.CurrentPage = Pages.RUN_WORKFLOW;
                    break;
                case Pages.INFORMATION:
                    this.OnMove(nextPage);
                    this.MoveToViewModel<InformationViewModel>(parameterValuesObject);
                    this.CurrentPage = Pages.INFORMATION;
                    break;
                case Pages.COPY:
                    this.OnMove(nextPage);
                    this.MoveToViewModel<CopyViewModel>(parameterValuesObject);
                    this.CurrentPage = Pages.COPY;
                    break;
            }
        }

        /// <summary>
        /// Plain wrapper that sends no notification, since MoveTo calls OnMove itself before this.
        /// </summary>
        private bool MoveToViewModel<T>(object parameterValuesObject = null)
            where T : IMvxViewModel
        {
            return this.ShowViewModel<T>(parameterValuesObject);
        }

        /// <summary>
        /// The shared page is written before OnNavigate is raised, so code run by that call already
        /// reads the new page from ApplicationService.Instance.CurrentPage.
        /// </summary>
        private void OnMove(Pages nextPage)
        {
            ApplicationService.Instance.CurrentPage = nextPage;
            ApplicationService.Instance.OnNavigate(nextPage);
        }

        /// <summary>move window to front.</summary>
        public void Focus()
        {
            // WPF windows may only be touched on the UI thread, so the work goes through the
            // MvvmCross dispatcher.
            this.Dispatcher.RequestMainThreadAction(() =>
            {
                var mainWindow = System.Windows.Application.Current.MainWindow;
                // A minimized window is restored first so that activating it makes it visible.
                if (mainWindow.WindowState == System.Windows.WindowState.Minimized)
                {
                    mainWindow.WindowState = WindowState.Normal;
                }

                // Setting Topmost on and then off lifts the window above others without leaving it
                // pinned above every window afterwards.
                mainWindow.Topmost = true;
                mainWindow.Activate();
                mainWindow.Topmost = false;
            });
        }
    }
}
