/*
 * Exercises the administrator and notification settings view models against the real XML setting
 * store in the user data directory. PasswordDialogs stands in for the password windows by running
 * the real set and confirm view models with the Typed password and capturing their result through
 * Dismiss. Its Set then writes the encrypted password through a fresh ApplicationSettingService.
 * The constructor snapshots the stored administrator and notification settings, and Dispose writes
 * them back so a test leaves no password or changed notification options. ShownPages records
 * navigation.
 */
using System;
using System.Collections.Generic;
using Elravo.Common.DI;
using Elravo.Common.Descriptor.Workflow;
using Elravo.Libraries.Common.Util;
using Elravo.UI.Core;
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Core.ViewModels.Information;
using Elravo.UI.Core.ViewModels.RestrictionPassword;
using Elravo.UI.Wpf.Services;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Xunit;

namespace Elravo.UI.Tests
{
    /// <summary> The settings page's categories, with the services Setup registers (windows stand in). </summary>
    public class SettingsPageTests : IDisposable
    {
        private readonly ShownPages screens = new ShownPages();
        private readonly PasswordDialogs dialogs = new PasswordDialogs();
        /// <summary>
        /// Snapshot taken before each test, which Dispose restores.
        /// </summary>
        private readonly ApplicationSetting saved;

        /// <summary> The password dialogs (windows): the user types the given password and presses OK, then cancels if it was refused. </summary>
        private class PasswordDialogs : IRestrictionPasswordService
        {
            /// <summary>
            /// Both Set and Confirm read this password, so a test changes it between steps to type
            /// a wrong or right one.
            /// </summary>
            public string Typed;
            /// <summary>
            /// Counts Confirm calls, so tests can tell when and how often the password was asked
            /// for.
            /// </summary>
            public int ConfirmAsked;
            /// <summary>
            /// Reset to null before each dialog. It stays null unless the view model dismissed,
            /// which marks a dialog left open.
            /// </summary>
            private bool? result;

            public bool Set()
            {
                result = null;
                // New and confirmation passwords are the same string, so OK should dismiss with
                // true.
                new SetViewModel(this) { NewPassword = Typed, ConfirmPassword = Typed }.OkCommand.Execute();
                if (result != true)
                {
                    return false;
                }
                // A fresh service loads the current file, so writing the password keeps the other
                // stored settings.
                var settingService = new ApplicationSettingService(Mvx.Resolve<ISettingStoreToXMLService>());
                settingService.AppSetting.AdministratorSetting.EncryptedPassword = RDI.Resolve<IEncryptionService>().Encrypt(Typed);
                return settingService.Save();
            }

            public bool Confirm()
            {
                ConfirmAsked++;
                result = null;
                // Decrypts the stored password and gives it to ConfirmViewModel as the one to
                // compare against.
                var registered = RDI.Resolve<IEncryptionService>().Decrypt(new ApplicationSettingService(Mvx.Resolve<ISettingStoreToXMLService>()).AppSetting.AdministratorSetting.EncryptedPassword);
                var confirm = new ConfirmViewModel(this, registered) { Password = Typed };
                confirm.OkCommand.Execute();
                if (result == null)
                {
                    confirm.CancelCommand.Execute();
                }
                return result == true;
            }

            public bool Change() => false;
            public bool Delete() => false;
            public void Dismiss(bool? dialogResult) => result = dialogResult;
        }

        public SettingsPageTests()
        {
            Mvx.Initialize();
            Mvx.RegisterSingleton<IMvxViewDispatcher>(screens);
            Mvx.RegisterType<IDataStoreService, DataStoreService>();
            Mvx.RegisterType<IFileService, FileService>();
            Mvx.RegisterType<ISettingStoreService, SettingStoreService>();
            Mvx.RegisterType<ISettingStoreToXMLService, SettingStoreToXMLService>();
            Mvx.RegisterType<IChangeDefaultService, ChangeDefaultService>();
            Mvx.RegisterType<INavigationService, NavigationService>();
            // Registered as a singleton, so the view models reach this instance and its counters.
            Mvx.RegisterSingleton<IRestrictionPasswordService>(dialogs);
            // The relay does nothing, so settings that would notify the resident monitor can
            // change here.
            Mvx.RegisterSingleton<IOperationRelayService>(new RelayStandIn());
            RDI.RegisterType<IEncryptionService, EncryptionService>();
            RDI.RegisterType<IFeatureCustomizeSettingService, FeatureCustomizeSettingService>();
            saved = new ApplicationSettingService(Mvx.Resolve<ISettingStoreToXMLService>()).AppSetting;
        }

        public void Dispose()
        {
            var settingService = new ApplicationSettingService(Mvx.Resolve<ISettingStoreToXMLService>());
            // Only the two parts these tests touch are restored. The rest of the file keeps its
            // current values.
            settingService.AppSetting.AdministratorSetting = saved.AdministratorSetting;
            settingService.AppSetting.NotificationSetting = saved.NotificationSetting;
            settingService.Save();
        }

        [Fact]
        public void ARestrictedWorkflowAsksForThePasswordAndRefusesAWrongOne()
        {
            dialogs.Typed = "secret";
            var administrator = new AdministratorSettingViewModel(new ApplicationSettingService(Mvx.Resolve<ISettingStoreToXMLService>()));
            // HasPassword afterwards shows the typed password was set.
            administrator.SetPasswordCommand.Execute();
            Assert.True(administrator.HasPassword);
            // Turning the restriction on asks for the password once.
            administrator.IsRestrictWorkflowModify = true;
            Assert.Equal(1, dialogs.ConfirmAsked);
            var row = new WorkflowDisplayObject(Workflow.CreateBuilder().SetUuid("wf-r").Build());

            dialogs.Typed = "guess";
            // A wrong password is asked for again and refused, and no page is shown.
            new WorkflowManagementViewModel().EditCommand.Execute(row);
            Assert.Equal(2, dialogs.ConfirmAsked);
            Assert.Empty(screens.Shown);

            dialogs.Typed = "secret";
            new WorkflowManagementViewModel().EditCommand.Execute(row);
            // With the right password, exactly one navigation happens, and it is compared by view
            // model name.
            Assert.Equal("EditWorkflow2ViewModel", Assert.Single(screens.Shown).Name);
        }

        [Fact]
        public void ThePartsShareOneSettingsRecordSoASaveKeepsTheOthersChanges()
        {
            // One service is shared by both view models, so each save writes the other's changes
            // too.
            var shared = new ApplicationSettingService(Mvx.Resolve<ISettingStoreToXMLService>());
            var administrator = new AdministratorSettingViewModel(shared);
            var notification = new NotificationSettingViewModel(shared);
            dialogs.Typed = "secret";
            administrator.SetPasswordCommand.Execute();
            notification.IsNotifyDeviceError = false;
            notification.Sound = NotificationSetting.Sounds.Chime;

            // A separate service reads the file, proving that both view models' changes reached
            // the store.
            var readBack = new ApplicationSettingService(Mvx.Resolve<ISettingStoreToXMLService>()).AppSetting;
            Assert.NotNull(readBack.AdministratorSetting.EncryptedPassword);
            Assert.False(readBack.NotificationSetting.IsNotifyDeviceError);
            Assert.Equal(NotificationSetting.Sounds.Chime, readBack.NotificationSetting.Sound);
        }
    }
}
