/*
 * Backs the license agreement dialog. The constructor starts IsEULAAgreed at false and picks the
 * improvement-program default from the ISO2 geo code. It also fills a one-item collection with the
 * license text and the privacy policy title and body. The OK and Cancel commands are built lazily
 * on first read and then reused. Each records the choice in IsOkSelected or IsEULAAgreed, then
 * asks the authentication service passed to the constructor to dismiss the UI.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using Elravo.Common.DI;
using Elravo.Libraries.Common.Util;
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Core.Services;
using Elravo.UI.Wpf.Services;
using Elravo.UI.Wpf.Properties;

namespace Elravo.UI.Wpf.ViewModels
{

    public class EULADialogViewModel 
    {
        #region -- Field --
        #region Command Field

        private ICommand _okCommand;
        private ICommand _cancelCommand;

        #endregion

        private ApplicationAuthenticationService _eulaDialogService;

        #endregion

        #region -- Properties --
        public bool IsOEM
        {
            get { return false; }
        }



        #region Command Properties

        /// <summary>
        /// OK sets only IsOkSelected, so IsEULAAgreed keeps whatever value the dialog bound into
        /// it.
        /// </summary>
        public ICommand OKCommand => _okCommand ?? (_okCommand = new EULACommand(() =>
        {
            IsOkSelected = true;
            CloseWindow();
        }));
        /// <summary>
        /// Cancel clears IsEULAAgreed and leaves IsOkSelected false, so OK and Cancel are told
        /// apart by IsOkSelected.
        /// </summary>
        public ICommand CancelCommand => _cancelCommand ?? (_cancelCommand = new EULACommand(() =>
        {
            IsEULAAgreed = false;
            CloseWindow();
        }));

        public bool IsEULAAgreed { get; set; }

        public bool IsApplicationImprovementProgramAgreed { get;  set; }

        public bool IsOkSelected { get; private set; }

        #endregion
        public ObservableCollection<EULADisplayObject> EULACollection { get; private set; }
        #endregion

        #region -- Constructor --
        public EULADialogViewModel(ApplicationAuthenticationService informationDialogService)
        {
            _eulaDialogService = informationDialogService;
            IsEULAAgreed = false;
            var geoInfo = RDI.Resolve<IGeoInfoService>();
            // Only the code "CA" starts the improvement program unchecked. Every other result,
            // e.g. "US", or a null or empty string, takes the else branch and starts it checked.
            if (geoInfo.GetGeoInfoISO2() == "CA")
            {
                IsApplicationImprovementProgramAgreed = false;
            }
            else
            {
                IsApplicationImprovementProgramAgreed = true;
            }

            // A single display object carries all the text. The privacy policy body is built from
            // the display string service and the LastUpdated value.
            EULACollection = new ObservableCollection<EULADisplayObject>
            {
                new EULADisplayObject
                {
                    EULABody = Properties.Resources.APP_EULA_BODY,
                    PrivacyPolicyTitle = Properties.Resources.APP_COMMON_PRIVACYPOLICY_TITLE,
                    PrivacyPolicyBody = PrivacyPolicyTextBuilder.Build(RDI.Resolve<IDisplayStringService>(),PrivacyPolicyTextBuilder.LastUpdated),
                }
            };
        }
        #endregion

		#region -- Member Function --
        private void CloseWindow()
        {
            _eulaDialogService.DismissUI();
        }
        #endregion

        #region -- Embed class --
        /// <summary>
        /// CanExecute always returns true and CanExecuteChanged ignores subscribers, so bound
        /// buttons are never disabled. Execute runs the stored action and skips a null one.
        /// </summary>
        private class EULACommand : ICommand
        {
            private Action _action;

            public event EventHandler CanExecuteChanged
            {
                add { }
                remove { }
            }

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public void Execute(object parameter)
            {
                _action?.Invoke();
            }

            public EULACommand(Action action)
            {
                _action = action;
            }
        }
        #endregion
    }
}
