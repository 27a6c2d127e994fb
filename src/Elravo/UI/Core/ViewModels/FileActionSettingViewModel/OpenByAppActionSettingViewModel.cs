/*
 * Edits the file action that opens the saved file in an external application. The constructor
 * seeds the application path and command line from the per-file-type parameters that match the
 * setting's current file type. CompleteParam writes them back as a launch-app option on the action
 * parameter builder. The two commands pass this view model to dialog services, and the class
 * implements the command-line dialog listener interface. The command-line dialog also receives the
 * current path and command line.
 */
using System.Collections.Generic;
using System.Linq;
using Elravo.Common.DI;
using Elravo.Common.Descriptor.Application;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using FileType = Elravo.UI.Core.ValueObjects.FileType;

namespace Elravo.UI.Core.ViewModels.FileActionSettingViewModel
{
    /// <summary>
    /// ファイルアクション設定: アプリケーションで開く
    /// </summary>
    public class OpenByAppActionSettingViewModel : FileActionSettingViewModelBase, IOpenAppCommandLineSettingDialogListener
    {
        private string applicationPath;
        private string commandLine;

        public OpenByAppActionSettingViewModel(FileActionSettingContainer settingContainer, IEnumerable<FileType> supportedFileTypes, ScanMode mode)
            : base(settingContainer, supportedFileTypes)
        {
            Mode = mode;
            var setting = settingContainer.FileActionSetting;
            // Takes the first ParamsByFileTypeList entry whose FileTypeOption equals
            // CurrentFileType. If no entry matches, or it has no LaunchAppOption, both values
            // below fall back to empty strings.
            var launchAppOption = setting.ParamsByFileTypeList.FirstOrDefault(p => p.FileSaveSetting.FileTypeOption == setting.CurrentFileType)?.LaunchAppOption;
            applicationPath = launchAppOption?.ApplicationPath ?? string.Empty;
            CommandLine = launchAppOption?.CommandLine ?? string.Empty;
        }

        /// <summary> 開くアプリの実行ファイル </summary>
        public string ApplicationPath
        {
            get => applicationPath;
            set => SetProperty(ref applicationPath, value);
        }

        /// <summary> アプリに渡すコマンドライン </summary>
        public string CommandLine
        {
            get => commandLine;
            set => SetProperty(ref commandLine, value);
        }

        /// <summary> 開くアプリを変えるダイアログ </summary>
        public IMvxCommand ChangeApplicationCommand => new MvxCommand(() => RDI.Resolve<IOpenChangeTheApplicationDialogService>().Show(this));

        /// <summary> コマンドラインのダイアログ </summary>
        public IMvxCommand CommandLineCommand => new MvxCommand(() =>
            Mvx.Resolve<IOpenAppCommandLineSettingDialogService>().Show(this, new ExternalAppInfo { ApplicationPath = ApplicationPath }, CommandLine));

        /// <summary>
        /// Override hook of the base class. Null path or command line is replaced by an empty
        /// string, so the built ExternalAppSetting always gets non-null strings, and the same
        /// builder is returned to continue the chain.
        /// </summary>
        protected override FileActionParam.Builder CompleteParam(FileActionParam.Builder param)
        {
            return param.SetLaunchAppOption(ExternalAppSetting.CreateBuilder().SetApplicationPath(ApplicationPath ?? string.Empty).SetCommandLine(CommandLine ?? string.Empty).Build());
        }

        /// <summary> スキャンの種類 </summary>
        public ScanMode Mode { get; }
    }
}
