/*
 * Builds the startup for a WPF app that uses MvvmCross: it creates the core application object and
 * the debug trace. In the first-chance start-up step, it connects library log calls to the app's
 * asynchronous log writer. It then registers interface-to-implementation pairs in four separate
 * containers: Mvx, RDI, BDI and DIContainer. After that, it resolves some of those services to
 * configure the platform logging library and starts background log uploads. Finally, it
 * initialises the application service, TLS, named-pipe factories and, when not stationed, the
 * page-count and offering timers. Every registration must run before the resolve that needs it, so
 * the order of the steps in InitializeFirstChance matters.
 */
using BfLogger;
using BfPlatformLib;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using MvvmCross.Wpf.Platform;
using MvvmCross.Wpf.Views;
using Elravo.ADK;
using Elravo.ADK.Utility;
using Elravo.ADK.WinDesktop;
using Elravo.ADK.Windows;
using Elravo.Common.DI;
using Elravo.Common.ExecutionEnvironment;
using Elravo.Common.Log;
using Elravo.Functions.ADK;
using Elravo.Functions.WF;
using Elravo.Libraries.Common.Cloud;
using Elravo.Libraries.Common.Converter;
using Elravo.Libraries.Common.Device;
using Elravo.Libraries.Common.Email;
using Elravo.Libraries.Common.FTP;
using Elravo.Libraries.Common.MSOffice;
using Elravo.Libraries.Common.PDF;
using Elravo.Libraries.Common.Umbrella;
using Elravo.Libraries.Common.Util;
using Elravo.Libraries.Cloud;
using Elravo.Libraries.Converter;
using Elravo.Libraries.Util;
using Elravo.Libraries.WinDesktop.Cloud;
using Elravo.Libraries.Windows.Aspose;
using Elravo.Libraries.Windows.Device;
using Elravo.Libraries.Windows.Email;
using Elravo.Libraries.Windows.ExecutionEnvironment;
using Elravo.Libraries.WinDesktop.FTP;
using Elravo.Libraries.WinDesktop.Umbrella;
using Elravo.Libraries.WinDesktop.Util;
using Elravo.Libraries.Windows.Converter;
using Elravo.Notifier.Wpf.Service;
using Elravo.UI.Core;
using Elravo.UI.Core.Log;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.Services.Bridge;
using Elravo.UI.Core.Services.Cloud;
using Elravo.UI.Core.Services.PushFunctionSetting;
using Elravo.UI.Impl;
using Elravo.UI.Services;
using Elravo.UI.Wpf.Services;
using Elravo.UI.Wpf.Services.Bridge;
using Elravo.UI.Wpf.Services.Cloud;
using static Elravo.UI.Wpf.Services.ImageConverterService;
using Elravo.UI.Wpf.Services.PushFunctionSetting;
using System;
using System.Configuration;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Elravo.UI.Core.Services.Email;
using AppControl;
using AppControl.InterService.Interface;
using AppControl.WinDesktop.Impl;
using System.IO;
using Elravo.Libraries.WinDesktop.Email;
using MvvmCross.Core.Platform;
using Newtonsoft.Json;

namespace Elravo.UI.Wpf
{
    /// <summary>
    /// Start-up object for the WPF app. MvvmCross calls its overrides during start-up, and all
    /// service wiring happens in InitializeFirstChance before later initialisation stages run.
    /// </summary>
    public class Setup : MvxWpfSetup
    {
        /// <summary>
        /// Passes the WPF dispatcher and view presenter to the MvvmCross base, which uses them for
        /// UI-thread work and for showing views.
        /// </summary>
        public Setup(Dispatcher dispatcher, IMvxWpfViewPresenter presenter) : base(dispatcher, presenter) {}

        /// <summary>
        /// Supplies the shared core application object that MvvmCross starts once setup is
        /// complete.
        /// </summary>
        protected override IMvxApplication CreateApp()
        {
            return new Core.App();
        }

        /// <summary>
        /// Supplies the trace sink that MvvmCross writes its own diagnostic output to.
        /// </summary>
        protected override IMvxTrace CreateDebugTrace()
        {
            return new DebugTrace();
        }

        protected override void InitializeFirstChance()
        {
            // Runs the base first-chance step before any registration here, so the framework's own
            // services exist when this method resolves from Mvx further down.
            base.InitializeFirstChance();

            // Installs a callback that the library logger invokes for every log call. Each call is
            // forwarded to the app's log writer together with its caller file, method and line.
            ADKLoggerWrapper.Injector((logLevel, originLogEvent, message, objects, callerFilePath, callerMethod, callerLineNumber) =>
            {
                // Any incoming event code that is not a member of the app's Event enum falls back
                // to Default. For example, an undefined code of 9999 is logged as Default, not
                // cast blindly.
                Common.Log.LogOutput.Event logEvent = Common.Log.LogOutput.Event.Default;
                // Enum.IsDefined checks the raw value against the enum's declared members, so the
                // cast on the next line only runs for known codes.
                if (Enum.IsDefined(typeof(Common.Log.LogOutput.Event), originLogEvent))
                {
                    logEvent = (Common.Log.LogOutput.Event)originLogEvent;
                }
                // Fire-and-forget: the logging caller never waits for the write and never sees its
                // exceptions. The level is cast to UInt32, and the empty strings and zeros fill
                // the writer's unused positional parameters.
                Task.Run(async () => await LogOutput.LogWriteAsync(logEvent, message, (UInt32)logLevel, null, objects, "", "", "", 0, 0, callerFilePath, callerMethod, callerLineNumber));
            });

            // RDI Ć╩ŹsüiDI ContainerüjīQé╔DIé­ēē“xé│é╣é╚éóé▒éŲé¬é┼é½é”éķé╠é┼üAŹ┼š¬é┼é╠DI ContainerŹņÉ¼
            // Common
            RDI.RegisterType<IFileIO, FileIO>();
            // From here on, the Mvx registrations use RegisterType, which builds a new
            // implementation instance on each resolve. Only the RegisterSingleton lines share one
            // object.
            RDI.RegisterType<IExecutionEnvironmentInfo, ExecutionEnvironmentInfo>();

            // UI.WPF.Wiper
            Mvx.RegisterType<IExternalFileOpenService, ExternalFileOpenService>();
            // Each pair maps a UI-facing interface to its WPF implementation. Code elsewhere
            // reaches these only through Mvx.Resolve, so a type missing here fails at resolve
            // time, not at build time.
            Mvx.RegisterType<IFunctionListService, FunctionListService>();
            Mvx.RegisterType<IFunctionDisplayService, FunctionDisplayService>();
            Mvx.RegisterType<IPrintSourceService, PrintSourceService>();
            Mvx.RegisterType<IPrintSourceDialogService, PrintSourceDialogService>();
            Mvx.RegisterType<IShortcutListService, ShortcutListService>();
            Mvx.RegisterType<IDisplayImageService, DisplayImageService>();
            Mvx.RegisterType<IFileVisitService, FileVisitService>();
            Mvx.RegisterType<INavigationService, NavigationService>();
            Mvx.RegisterType<IDisplayNameService, DisplayNameService>();
            Mvx.RegisterType<IDisplayIconService, DisplayIconService>();
            Mvx.RegisterType<IFileService, FileService>();
            Mvx.RegisterType<IPrintDetailSettingDialogService, PrintDetailSettingDialogService>();
            Mvx.RegisterType<IImageProcessingInformationService, ImageProcessingInformationService>();
            Mvx.RegisterType<IPrintSettingFilteringService, PrintSettingFilteringService>();
            Mvx.RegisterType<IDataStoreService, DataStoreService>();
            Mvx.RegisterType<ISettingStoreService, SettingStoreService>();
            Mvx.RegisterType<ILocalizeService, LocalizeService>();
            Mvx.RegisterType<IDefaultSettingService, DefaultSettingService>();
            Mvx.RegisterType<IDefaultDirectoryService, DefaultDirectoryService>();
            Mvx.RegisterType<IProgressDialogService, ProgressDialogService>();
            Mvx.RegisterType<IBocBolLinkProgressDialogService, BocBolLinkProgressDialogService>();
            Mvx.RegisterType<IDemoModeService, DemoModeService>();
            Mvx.RegisterType<ISettingTypeFilteringService, SettingTypeFilteringService>();
            Mvx.RegisterType<IErrorMessageService, ErrorMessageService>();
            Mvx.RegisterType<IEnvironmentService, EnvironmentService>();
            Mvx.RegisterType<IPhotoFileFilterService, PhotoFileFilterService>();
            Mvx.RegisterType<IDocumentFileFilterService, DocumentFileFilterService>();
            Mvx.RegisterType<IScanActionService, ScanActionService>();
            Mvx.RegisterType<IScanFileTypeService, ScanFileTypeService>();
            Mvx.RegisterType<IScanFileNameService, ScanFileNameService>();
            Mvx.RegisterType<IScanActionDialogService, ScanActionDialogService>();
            Mvx.RegisterType<INameValidationService, NameValidationService>();
            Mvx.RegisterType<ICircleIndicatorDialogService, CircleIndicatorDialogService>();
            Mvx.RegisterType<ISettingStoreToXMLService, SettingStoreToXMLService>();
            Mvx.RegisterType<IScanDisplaySettingGenerateService, ScanDisplaySettingGenerateService>();
            Mvx.RegisterType<IScanSettingFilteringService, ScanSettingFilteringService>();
            Mvx.RegisterType<ISelectDeviceDialogService, SelectDeviceDialogService>();
            Mvx.RegisterType<IScanKeySettingDialogService, ScanKeySettingDialogService>();
            Mvx.RegisterType<IButtonRegistrationSettingDialogService, ButtonRegistrationSettingDialogService>();
            Mvx.RegisterType<IButtonRegistrationSettingParameterService, ButtonRegistrationSettingParameterService>();
            Mvx.RegisterType<ISelectDeviceInformationDialogService, SelectDeviceInformationDialogService>();
            Mvx.RegisterType<IDeviceIconService, DeviceIconService>();
            Mvx.RegisterType<IWebBrowserService, WebBrowserService>();
            Mvx.RegisterType<IImageOpenCheckService, ImageOpenCheckService>();
            Mvx.RegisterType<IBitmapService, BitmapService>();
            Mvx.RegisterType<IMessageDialogService, MessageDialogService>();
            // Registers the existing static Instance, so every resolve of IWebViewDialogService
            // returns that same object rather than a new one.
            Mvx.RegisterSingleton<IWebViewDialogService>(WebViewDialogService.Instance);
            Mvx.RegisterType<IDisplayStringService, DisplayStringService>();
            Mvx.RegisterType<IScanDetailSettingDialogService, ScanDetailSettingDialogService>();
            Mvx.RegisterType<IDeviceSetupEnvironmentService, DeviceSetupEnvironmentService>();
            Mvx.RegisterType<IPrintPreviewParameterService, PrintPreviewParameterService>();
            Mvx.RegisterType<ISelectWorkflowTemplateDialogService, SelectWorkflowTemplateDialogService>();
            Mvx.RegisterType<IWorkflowSettingDialogService, WorkflowSettingDialogService>();
            Mvx.RegisterType<IInformationCategoryService, InformationCategoryService>();
            Mvx.RegisterType<IInformationDialogService, InformationDialogService>();
            Mvx.RegisterType<IApplicationInformationService, ApplicationInformationService>();
            Mvx.RegisterType<IWorkflowGuidanceDialogService, WorkflowGuidanceDialogService>();
            Mvx.RegisterType<IPrinterDriverRequiredDialogService, PrinterDriverRequiredDialogService>();
            Mvx.RegisterType<ISupportFileTypeFilterService, SupportFileTypeFilterService>();
            Mvx.RegisterType<IPushFunctionSettingAnnounceDialogService, PushFunctionSettingAnnounceDialogService>();
            Mvx.RegisterType<IPushFunctionSettingWizardService, PushFunctionSettingWizardService>();
            Mvx.RegisterType<IPushFunctionSettingCancelDialogService, PushFunctionSettingCancelDialogService>();
            Mvx.RegisterType<IOpenRemoteSetupService, OpenRemoteSetupService>();
            Mvx.RegisterType<IOpenEWSService, OpenEWSService>();
            Mvx.RegisterType<IInternetService, InternetService>();
            Mvx.RegisterType<IPushScanSettingDialogService, PushScanSettingDialogService>();
            Mvx.RegisterType<IWorkflowFileActionSettingDialogService, WorkflowFileActionSettingDialogService>();
            Mvx.RegisterType<IAppUpdateService, AppUpdateService>();
            Mvx.RegisterType<IAdvancedScanSettingDialogService, AdvancedScanSettingDialogService>();
            Mvx.RegisterType<IAdvancedScanSettingCategoryService, AdvancedScanSettingCategoryService>();
            Mvx.RegisterType<IAdvancedScanOptionSettingDialogService, AdvancedScanOptionSettingDialogService>();
            Mvx.RegisterType<IOpenDirectoryService, OpenDirectoryService>();
            Mvx.RegisterType<IMetadataAreaSpecifyingDialogService, MetadataAreaSpecifyingDialogService>();
            Mvx.RegisterType<IDeviceTableService, DeviceTableService>();
            Mvx.RegisterType<IMainThreadService, MainThreadService>();
            Mvx.RegisterType<ICloudSettingEncryptService, CloudSettingEncryptService>();
            Mvx.RegisterType<ICloudTypeService, CloudTypeService>();
            Mvx.RegisterType<IRemainingPageSettingDialogService, RemainingPageSettingDialogService>();
            Mvx.RegisterType<INetworkSearchOptionSettingDialogService, NetworkSearchOptionSettingDialogService>();
            Mvx.RegisterType<IPushWorkflowSettingDialogService, PushWorkflowSettingDialogService>();
            Mvx.RegisterType<IOpenAppCommandLineSettingDialogService, OpenAppCommandLineSettingDialogService>();
            Mvx.RegisterType<IInstallBridgeDialogService, InstallBridgeDialogService>();
            Mvx.RegisterType<IHttpToUsbBridgeService, HttpToUsbBridgeService>();
            Mvx.RegisterType<ISkipInstallationBridgeDialogService,SkipInstallationBridgeDialogService>();
            Mvx.RegisterType<IExportWorkflowSettingDialogService, ExportWorkflowSettingDialogService>();
            Mvx.RegisterType<IButtonRegistrationGuidanceDialogService, ButtonRegistrationGuidanceDialogService>();
            Mvx.RegisterType<IEWSGuidanceDialogService, EWSGuidanceDialogService>();
            Mvx.RegisterType<IRemoteSetupInstallErrorDialogService, RemoteSetupInstallErrorDialogService>();
            Mvx.RegisterType<IUserAuthenticationDialogService, UserAuthenticationDialogService>();
            Mvx.RegisterType<IFirmwareUpdateDialogService, FirmwareUpdateDialogService>();
            Mvx.RegisterType<IRegisterDeviceService,RegisterDeviceService>();
            Mvx.RegisterType<ICopySettingFilteringService, CopySettingFilteringService>();
            Mvx.RegisterType<ICopyContinueDialogService,CopyContinueDialogService>();
            Mvx.RegisterType<ICanContinueMessageDialogViewService, CanContinueMessageDialogViewService > ();
            Mvx.RegisterType<IChangeDefaultService, ChangeDefaultService>();
            Mvx.RegisterType<IWorkflowImportExportService, WorkflowImportExportService>();
            Mvx.RegisterType<IMacroHelpService, MacroHelpService>();
            Mvx.RegisterType<IBIDHandlerService, BIDHandlerService>();
            Mvx.RegisterType<IConfirmNonSeparationModeDialogService, ConfirmNonSeparationModeDialogService>();
            Mvx.RegisterType<IChangeBOCLogSettingDialogService, ChangeBOCLogSettingDialogService>();
            Mvx.RegisterType<IBOCLogSettingInformationDialogService, BOCLogSettingInformationDialogService>();
            Mvx.RegisterType<IBOCLogSettingErrorMessageDialogService, BOCLogSettingErrorMessageDialogService>();           
            Mvx.RegisterType<IIntegrationInstalledCheckService, IntegrationInstalledCheckService>();
            Mvx.RegisterType<ICheckRequireBOCandThankyouPageService, CheckRequireBOCandThankyouPageService>();
            Mvx.RegisterType<ISubscriptionService, SubscriptionService>();
            Mvx.RegisterType<ISubscriptionServiceIntroductionDialogService,SubscriptionServiceIntroductionDialogService>();
            Mvx.RegisterType<IBocBolLinkDialogService, BocBolLinkDialogService>();
            Mvx.RegisterType<ISubscriptionSetupService, SubscriptionSetupService>();
            Mvx.RegisterType<IBolRedirectHtmlService, BolRedirectHtmlService>();
            Mvx.RegisterType<IRunFirmwareUpdateToolService, RunFirmwareUpdateToolService>();
            Mvx.RegisterType<IServiceVisibilityChecker, ServiceVisibilityChecker> ();
            Mvx.RegisterType<IServiceSetupBase, ServiceSetupBase>();
            Mvx.RegisterType<IBplusSetupService, BplusSetupService>();
            Mvx.RegisterType<IBolAuthService, BolAuthService>();
            Mvx.RegisterType<IOneBenefitSetupService,OneBenefitSetupService > ();
            // The singleton is constructed right here, during setup, and is then shared by every
            // resolver for the life of the app.
            Mvx.RegisterSingleton<IOperationLogInformationManagementService>(new OperationLogInformationManagementService());
            Mvx.RegisterType<ILicenseManagementSystemAccessService, LicenseManagementSystemAccessService>();
            Mvx.RegisterType<ITzAppSettingService, TzAppSettingService>();
            Mvx.RegisterType<ICurrentDeviceService, CurrentDeviceService>();
            Mvx.RegisterType<ICommandLineOptionService, CommandLineOptionService>();
            Mvx.RegisterType<IDnsService,DnsService>();
            Mvx.RegisterType<IInstalledPrinterService, InstalledPrinterService>();
            // Like the operation-log singleton above, this is created eagerly and shared by all
            // resolvers.
            Mvx.RegisterSingleton<IOperationRelayService>(new OperationRelayService());
            Mvx.RegisterType<IOfferingCapabilityRequestService, OfferingCapabilityRequestService>();
            Mvx.RegisterType<IGetMonthlyAvgCountService, GetMonthlyAvgCntService>();
            Mvx.RegisterType<IOfferingCapability, OfferingCapability>();
            Mvx.RegisterType<IOfferingPrepareDialogService, OfferingPrepareDialogService>();
            Mvx.RegisterType<IInduceService, InduceService>();
            Mvx.RegisterType<ICheckUseBrYnSvcService, CheckUseBrYnSvcService>();
            Mvx.RegisterType<IBasketInDialogService, BasketInDialogService>();
            Mvx.RegisterType<IAppInstanceInjectorService,AppInstanceInjectorService>();
            Mvx.RegisterType<ICheckSubscriptionModeService, CheckSubscriptionModeService>();
            Mvx.RegisterType<IForceUpdateService, ForceUpdateService>();
            Mvx.RegisterType<ICheckDeviceInfoService,CheckDeviceInfoService>();
            Mvx.RegisterType<IFirmwareUpdateSetupService,FirmwareUpdateSetupService>();
            Mvx.RegisterType<IRestrictionPasswordService, RestrictionPasswordService>();
            Mvx.RegisterType<IIPSProcessControlService, IPSProcessControlService>();
            // This one goes into RDI, not Mvx, even though it sits among the Mvx entries.
            // Consumers must resolve IImageConverterService from RDI.
            RDI.RegisterType<IImageConverterService, ImageConverterService>();
            Mvx.RegisterType<IEmailSettingDialogService,EmailSettingDialogService>();
            Mvx.RegisterType<IEmailPreviewDialogService,EmailPreviewDialogService> ();

            // ADK.WPF
            RDI.RegisterType<IADKPrint, ADKPrint>();
            // ADK interfaces and their wrappers are registered in RDI. Code that resolves them
            // through Mvx will not find them here.
            RDI.RegisterType<IADKCopy, ADKCopy>();
            RDI.RegisterType<IADKScan, ADKScan>();
            RDI.RegisterType<IADKScanServiceWrapper, ADKScanServiceWrapper>();
            RDI.RegisterType<IADKCopyServiceWrapper, ADKCopyServiceWrapper>();
            RDI.RegisterType<IADKDiscovery, ADKDiscovery>();
            RDI.RegisterType<IADKDiscoveryWrapper, ADKDiscoveryWrapper>();
            RDI.RegisterType<IADKQuery2, ADKQuery2>();
            RDI.RegisterType<IADKQueryServiceExWrapper, ADKQueryServiceExWrapper>();
            RDI.RegisterType<IADKBoc, ADKBoc>();
            RDI.RegisterType<IADKBocUtilityWrapper, ADKBocUtilityWrapper>();
            RDI.RegisterType<IADKQueryBOCServiceWrapper, ADKQueryBOCServiceWrapper>();

            // Libraries.Windows
            RDI.RegisterType<IMSWord, AsposeWord>();
            // Office and PDF document interfaces are mapped to the Aspose-based implementations
            // from the Windows library.
            RDI.RegisterType<IMSExcel, AsposeExcel>();
            RDI.RegisterType<IMSPowerPoint, AsposePowerPoint>();
            RDI.RegisterType<IPDF, AsposePDF>();
            RDI.RegisterType<IImageConverter, ImageConverter>();
            // Registers only when IFileIO has no registration yet. Because the top of this method
            // already registered it in RDI, that earlier registration is the one kept.
            if (!RDI.IsRegistered<IFileIO>())
            {
                RDI.RegisterType<IFileIO, FileIO>();
            }
            RDI.RegisterType<IFileFormatConverter, FileFormatConverter>();
            // Same guard as for IFileIO: the ExecutionEnvironmentInfo registration at the top of
            // the method is left in place.
            if (!RDI.IsRegistered<IExecutionEnvironmentInfo>())
            {
                RDI.RegisterType<IExecutionEnvironmentInfo, ExecutionEnvironmentInfo>();
            }
            RDI.RegisterType<IPushScanSetup, PushScanSetup>();
            RDI.RegisterType<IFileConverter, FileConverter>();

            // Libraries.WinDesktop
            RDI.RegisterType<IFileAssocService, FileAssocService>();
            RDI.RegisterType<IProcessService, ProcessService>();
            RDI.RegisterType<IMailerManager, MailerManager>();
            // The fully qualified name pins the implementation to the WinDesktop.Util namespace
            // among the many namespaces imported here.
            RDI.RegisterType<IExternalApplicationService, Libraries.WinDesktop.Util.ExternalApplicationService>();
            RDI.RegisterType<IGeoInfoService, GeoInfoService>();
            RDI.RegisterType<IOptionSettingDialogService, OptionSettingDialogService>();
            RDI.RegisterType<ICSDKLicenseHandler, CSDKLicenseHandler>();
            RDI.RegisterType<IDropOutCustomColorDialogService, DropOutCustomColorDialogService>();
            RDI.RegisterType<IStatusInformationDialogService, StatusInformationDialogService>();
            RDI.RegisterType<IWebStorageServiceWrapperFactory, WebStorageServiceWrapperFactory>();
            RDI.RegisterType<ICloudRedirectHTMLHandler, CloudRedirectHTMLHandler>();
            RDI.RegisterType<IWebProxyHandler, WebProxyHandler>();
            RDI.RegisterType<ICloudParameterHandler, CloudParameterHandler>();
            RDI.RegisterType<ISharePointServiceWrapper, SharePointServiceWrapper>();
            // IHttpToUsbBridgeService is also registered in Mvx above. The two containers keep
            // separate registrations, so each resolver gets the type from whichever container it
            // asks.
            RDI.RegisterType<IHttpToUsbBridgeService, HttpToUsbBridgeService>();
            RDI.RegisterType<IADKCommunityName, ADKCommunityName>();
            RDI.RegisterType<IMacroReplaceServiceWrapper, MacroReplaceServiceWrapper>();
            RDI.RegisterType<IEncryptionService, EncryptionService>();
            // A single CcCounterService is created now and registered as an instance. Later in
            // this method, the counter is seeded from the saved settings on that same object.
            RDI.RegisterInstance<ICcCounterService>(new CcCounterService());
            RDI.RegisterType<IUsbDriverCheckService, UsbDriverCheckService>();
            RDI.RegisterType<IMonitorSettingService, MonitorSettingService>();
            RDI.RegisterType<IIndexFileService, IndexFileService>();
            RDI.RegisterType<IOutLookServiceWrapper, OutLookServiceWrapper>();
            RDI.RegisterType<ISMTPServiceWrapper, SMTPServiceWrapper>();
            RDI.RegisterType<IProcessMetadataService, ProcessMetadataService>();
            RDI.RegisterType<ISharePointOnlineServiceWrapper, SharePointOnlineServiceWrapper>();
            RDI.RegisterType<IStringService, StringService>();

            //BfLogger
            BDI.RegisterType<IBfPlatformLib, BfPlatformLibrary>();
            RDI.RegisterType<IScanJobOperationWaiting, ScanJobOperationWaitingService>();

            RDI.RegisterType<IMergeImage, MergeImage>();
            RDI.RegisterType<ILoadFirmware, LoadFirmwareWrapper>();
            RDI.RegisterType<IFirmwareUpdateSetup,FirmwareUpdateSetupWrapper>();
            RDI.RegisterType<IFTPServiceWrapperFactory, FTPServiceWrapperFactory>();
            RDI.RegisterType<IOpenFTPServerSettingDialogService, OpenFTPServerSettingDialogService>();
            RDI.RegisterType<IOpenIndexDataSettingDialogService, OpenIndexDataSettingDialogService>();
            RDI.RegisterType<IOpenChangeTheApplicationDialogService, OpenChangeTheApplicationDialogService>();
            // Registers the object returned by GetInstance, so RDI hands out that shared instance.
            RDI.RegisterInstance<IOfferMessageHandlingService>(OfferMessageHandlingService.GetInstance());
            RDI.RegisterType<ICheckHighEndModelService, CheckHighEndModelService>();
            RDI.RegisterType<IUpdateInsertNameRuleService, UpdateInsertNameRuleService>();
            RDI.RegisterType<IMetadataValueEncryptService, MetadataValueEncryptService>();
            RDI.RegisterType<IScanKeySettingCheckService, ScanKeySettingCheckService>();
            RDI.RegisterType<IImageClassRegistrySearchService, ImageClassRegistrySearchService>();
            RDI.RegisterType<IUserAgentService, UserAgentService>();
            RDI.RegisterType<IHelpFileService, HelpFileService>();            

            // Reads the community name values from the registry once and hands them to the utility
            // before any ADK code needs them.
            ADKCommunityNameUtil.Inject(GetCommunityNameInfoOfRepositry());

            // The settings service is created directly, not resolved. Its constructor needs
            // ISettingStoreToXMLService, which is why this line must come after the Mvx
            // registrations above.
            var settingService = new ApplicationSettingService(Mvx.Resolve<ISettingStoreToXMLService>());
            // Saving here writes the current settings through the XML store before AppSetting is
            // read below.
            settingService.Save();
            // Seeds the shared counter instance registered in RDI with the stored scan total.
            RDI.Resolve<ICcCounterService>().SetCcCount(settingService.AppSetting.ScanTotalCountForMacro);
            IApplicationInformationService applicationInfo = Mvx.Resolve< IApplicationInformationService>();
            var dataStoreService = Mvx.Resolve<IDataStoreService>();
            IBfPlatformLib bfPlatformLib = BDI.Resolve<IBfPlatformLib>();
            // The default address comes from app config, or from the release constant when config
            // has none.
            string bFirstServerAddress = GetBFirstServerAddress();
            // A non-empty BfirstConfig overrides the address from config. Any value other than
            // "Qas" or "Dev" leaves the earlier address unchanged.
            if (!string.IsNullOrEmpty(Elravo.UI.Core.Services.ApplicationService.Instance.FeatureCustomizeSetting.BfirstConfig))
            {
                // For example, if config gives a custom path but BfirstConfig is "Dev", the
                // development constant wins. If BfirstConfig is "Prod", the custom path stays.
                switch (Elravo.UI.Core.Services.ApplicationService.Instance.FeatureCustomizeSetting.BfirstConfig)
                {
                    case "Qas":
                        bFirstServerAddress = BfConstParam.BFIRST_SERVER_BASE_URL_FOR_QA; break;
                    case "Dev":
                        bFirstServerAddress = BfConstParam.BFIRST_SERVER_BASE_URL_FOR_DEVELOPMENT;break;
                }
            }
            // Initializes the logging library with the stored client ID, fixed store limits, app
            // ID, the running app's version, the log format constant, the chosen server address
            // and the local data directory path.
            bfPlatformLib.Initialize(settingService.AppSetting.ClientID, BFirstConstant.StoreCount,
                BFirstConstant.StoreHour, BFirstConstant.WinAppID, applicationInfo.GetVersion(),
                BfConstParam.BFIRST_LOG_VERSION_100, bFirstServerAddress, dataStoreService.GetBFirstDirectory().Path);
            // Uses the system proxy so that uploads follow the machine's proxy configuration.
            var proxy = WebRequest.GetSystemWebProxy();
            if (proxy != null)
            {
                // Attaches the current Windows user's default credentials, so an authenticating
                // proxy can accept the upload without a prompt.
                proxy.Credentials = CredentialCache.DefaultCredentials;
                bfPlatformLib.SetProxy(proxy);
            }
            // ĢsŹüŗZŖō“░É½«uŚØäšsż¬üEŗZŖō“░É½«uŚØäÄµé©
            // īŃé╔”bÉ”é╚é─}ŹXé╔æŹöusÅoé╚é╠éŠé©
            bfPlatformLib.SetPermission(Elravo.UI.Core.Services.ApplicationService.Instance.UserAgreedToApplicationImprovementProgram);
            // Runs in the background and is not awaited, so start-up continues while install
            // logging and setup log upload proceed.
            Task.Run(async () =>
            {
                // Only the first launch after install writes the install record and forces an
                // immediate upload. The setup-log check below runs on every launch.
                if (Elravo.UI.Core.Services.ApplicationService.Instance.IsFirstLaunchAfterInstall)
                {
                    await LogOutput.LogWriteAsync(BFirstUtil.CreateInstallDictionary());
                    await LogOutput.LogForceUpload();
                }
                // Runs after the install record has been written and its upload awaited, so the
                // two uploads do not overlap within this task.
                SetupLogInformation.Instance.UploadSetupLogIfNeeded();
            });
            // Runs after the logging library has been initialised above, and before the pipe
            // factories and TLS are set up below.
            Elravo.UI.Core.Services.ApplicationService.Instance.InitializeApp();

            // Registers the named-pipe server and client factories, plus a logger instance, in the
            // separate DIContainer used by the AppControl code.
            DIContainer.Register<INamedPipeServerStreamFactory, LocalServiceNamedPipeServerFactory>();
            DIContainer.Register<INamedPipeClientStreamFactory, NamedPipeClientFactoryWithImpersonationOnWindows>();
            // A single Logger instance is registered, so every resolve of ILogger from DIContainer
            // shares it.
            DIContainer.RegisterInstance<AppControl.Interface.ILogger>(new Impl.Logger());

            // Applies the TLS configuration before the timers and offering requests below open
            // network connections.
            TlsSettingService.SetupTlsSetting();

            // The page-count timer and the offering requests start only when
            // NotificationSetting.IsStationed is false.
            if (!settingService.AppSetting.NotificationSetting.IsStationed)
            {
                // The timer is started first and then set, in that order, before control moves on
                // to the offering service.
                var avg = Mvx.Resolve<IGetMonthlyAvgCountService>();
                avg.StartGetTotalPageTimer();
                avg.SetGetTotalPageTimer();

                // Passes the user's consent to receive offerings, then starts the offering update.
                var offeringCapabilityRequestSevice = Mvx.Resolve<IOfferingCapabilityRequestService>();
                offeringCapabilityRequestSevice.OnAppStartuUpNotStationed(settingService.AppSetting.NotificationSetting.IsAgreeReceiveOfferings);
                offeringCapabilityRequestSevice.OfferingUpdateService();
            }

            // The old status monitor's devices are imported once the services and the device records exist.
            StatusMonitorImport.ImportIfAccepted();
        }

        /// <summary>
        /// Builds the community name info from two registry values, Get and Set. If the key is
        /// absent, the info is returned as constructed, with no update applied.
        /// </summary>
        private CommunityNameInfo GetCommunityNameInfoOfRepositry()
        {
            // Stays unchanged and is still returned when the registry key does not exist.
            var communityNameInfo = new CommunityNameInfo();

            // 64bitŹXé╔æ╬éĄé─wow6432nodeé═ÅoŚ═é│é╣é─é¶é║é╚é░é╠é┼ŹĒÅ£
            string fiferRegistryPath = Environment.Is64BitProcess
                ? "SOFTWARE\\WOW6432Node\\BSInfo\\Community Name"
                : "SOFTWARE\\BSInfo\\Community Name";
            // The using block disposes the LocalMachine handle once the values have been read.
            using (var localMachineKey = Microsoft.Win32.Registry.LocalMachine)
            {
                // OpenSubKey returns null when the path does not exist, which is the case the
                // check below handles.
                var communityNameRegistryKey = localMachineKey.OpenSubKey(fiferRegistryPath);
                // Without this check, reading values from a missing key would throw a null
                // reference error.
                if (communityNameRegistryKey != null)
                {
                    // GetValue returns null for a missing value name. The ?.ToString() calls below
                    // then pass null instead of throwing.
                    object getcommunityName = communityNameRegistryKey.GetValue("Get");
                    object setcommunityName = communityNameRegistryKey.GetValue("Set");
                    // Either value can be null here when only one of Get or Set exists under the
                    // key.
                    communityNameInfo.UpdateCommunityName(getcommunityName?.ToString(), setcommunityName?.ToString());
                }
            }

            // Returned whether or not the registry supplied any values.
            return communityNameInfo;
        }

        /// <summary>
        /// Returns the server base address from the app config key BFirstRootPath. When that key is
        /// missing or empty, or when reading config throws, it returns the release constant.
        /// </summary>
        private string GetBFirstServerAddress()
        {
            try
            {
                // ConfigurationManager can throw when the config file is malformed. The catch
                // below turns that into the release default instead of failing start-up.
                var path = ConfigurationManager.AppSettings["BFirstRootPath"];
                if (!string.IsNullOrEmpty(path))
                {
                    // Any non-empty config value is used as is, with no format check.
                    return path;
                }
            }
            catch (Exception) { }

            // Reached when the config value is missing, empty or unreadable.
            return BfConstParam.BFIRST_SERVER_BASE_URL_FOR_RELEASE;
        }
    }
}
