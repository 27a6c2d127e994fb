using System;
using System.Collections.Generic;
using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Tests
{
    /// <summary> The resident monitor is a separate program: its relay does nothing here. </summary>
    internal class RelayStandIn : IOperationRelayService
    {
        public void OnIsAgreeReceiveOfferingsChanged(bool isAgree) { }
        public void OnDeviceAdded(string unique_id) { }
        public void OnOfferingInduceSuccess(string id) { }
        public void SetActionToShowScreen(Action<CommandLineOptions.ScreenIDs> action) { }
        public void SetActionToInduce(Action<InduceParam> action) { }
        public void SetActionOnAutoRepairConnectionSettingChanged(Action<bool> action) { }
        public void OnScanNotifySettingChanged() { }
        public void OnDeviceDeleted(string unique_id) { }
        public void OnResidentSettingChanged(bool ShouldResident) { }
    }

    /// <summary> Records the pages the WPF presenter would show (by name: some view models hold WPF types) with the values handed to them; main-thread work runs at once. </summary>
    internal class ShownPages : IMvxViewDispatcher
    {
        public readonly List<(string Name, object Parameter)> Shown = new List<(string, object)>();
        public bool ShowViewModel(MvxViewModelRequest request) { lock (Shown) { Shown.Add((request.ViewModelType.Name, request.ParameterValuesObject)); } return true; }
        public bool RequestMainThreadAction(Action action, bool maskExceptions = true) { action(); return true; }
    }

    /// <summary> The message dialog (a window): records what it was asked to show. </summary>
    internal class ShownMessages : IMessageDialogService
    {
        public readonly List<(string Title, string Message)> Shown = new List<(string, string)>();
        public void Show(IMessageDialogListener listener, MessageDialogType type, string title, string message, List<MessageDialogButton> buttons, bool shouldShowSupportSiteButton = false, string url = "", Action dialogClosedAciton = null, bool shouldShowOpenButton = false, string openButtonTitle = "", Action openCommandAction = null, bool isShowCenterScreen = false, bool shouldShowWindowCloseButton = true)
            => Shown.Add((title, message));
        public IMessageDialogListener GetListener() => null;
        public void Dismiss() { }
    }
}
