/*
 * Checks NavigationService against a dispatcher that records the view model types shown. MoveTo
 * shows the page and updates both its own CurrentPage and ApplicationService.Instance, while Back
 * returns to TopViewModel once and shows nothing on a second call.
 */
using System;
using System.Collections.Generic;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Services;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Xunit;

namespace Elravo.UI.Tests
{
    public class NavigationServiceTests
    {
        /// <summary>Records the view model requests that the WPF presenter would show.</summary>
        private class ShownScreens : IMvxViewDispatcher
        {
            public readonly List<Type> Shown = new List<Type>();
            public bool ShowViewModel(MvxViewModelRequest request) { Shown.Add(request.ViewModelType); return true; }
            /// <summary>
            /// Runs the action inline, so main-thread work happens synchronously in the test.
            /// </summary>
            public bool RequestMainThreadAction(Action action, bool maskExceptions = true) { action(); return true; }
        }

        [Fact]
        public void MoveToShowsThePageAndBackReturnsHome()
        {
            var screens = new ShownScreens();
            Mvx.Initialize();
            Mvx.RegisterSingleton<IMvxViewDispatcher>(screens);
            Mvx.RegisterType<INavigationService, NavigationService>();
            var navigation = Mvx.Resolve<INavigationService>();

            navigation.MoveTo(Pages.PHOTO_SELECT);
            Assert.Equal(new[] { typeof(PhotoSelectViewModel) }, screens.Shown);
            Assert.Equal(Pages.PHOTO_SELECT, navigation.CurrentPage);
            Assert.Equal(Pages.PHOTO_SELECT, ApplicationService.Instance.CurrentPage);

            navigation.Back();
            Assert.Equal(typeof(TopViewModel), screens.Shown[1]);
            // After Back the service reports NONE while the shared state reports HomePage.
            Assert.Equal(Pages.NONE, navigation.CurrentPage);
            Assert.Equal(Pages.HomePage, ApplicationService.Instance.CurrentPage);

            navigation.Back();
            // A second Back at home shows nothing, so the count stays at 2.
            Assert.Equal(2, screens.Shown.Count);
        }
    }
}
