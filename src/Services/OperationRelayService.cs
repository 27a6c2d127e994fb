/*
 * Links this UI to the Monitor over a gRPC channel on the port from PortUtils and relays events
 * both ways. Outgoing notifications are async calls that are not awaited, so those methods return
 * without waiting for a reply. Incoming requests are polled: a timer fires at once and then every
 * second, calls Retrieve synchronously, and dispatches the result to the delegates registered
 * through the Set methods. A delegate not yet set is skipped by ?.Invoke, so a request retrieved
 * before registration is dropped.
 */
using Elravo.UI.Core;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Grpc;
using Elravo.UI.Grpc.PB;
using System;
using System.Reactive;
using System.Reactive.Linq;
using static Elravo.UI.Grpc.PB.OperationRelayService;


namespace Elravo.UI.Wpf.Services
{
    using CommandLineOptions = Elravo.UI.Core.Services.CommandLineOptions;

    /// <summary>
    /// Monitor との操作連携サービスクラス
    /// </summary>
    class OperationRelayService : IOperationRelayService
    {
        private readonly global::Grpc.Net.Client.GrpcChannel channel;
        private OperationRelayServiceClient operationRelayServiceClient;
        private Action<CommandLineOptions.ScreenIDs> actionToShowScreen;
        private Action<bool> actionOnIsAutoRepairConnectionChanged;
        /// <summary>
        /// The subscription returned by Subscribe below is not kept, so nothing in this class stops
        /// the polling.
        /// </summary>
        private readonly IObservable<long> timer;
        private Action<InduceParam> actionToInduce;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public OperationRelayService()
        {
            this.channel = GrpcService.GetChannel(PortUtils.GetGrpcPort());
            this.operationRelayServiceClient = new OperationRelayServiceClient(this.channel);
            
            // First tick at zero seconds, then one per second; with Rx's default scheduler the
            // ticks, and therefore the registered delegates, run off the UI thread.
            timer = Observable.Timer(TimeSpan.FromSeconds(0), TimeSpan.FromSeconds(1));
            timer.Subscribe(_ =>
            {
                // Any exception from Retrieve or from a delegate is swallowed, and the next tick
                // simply tries again.
                try
                {
                    var retval = this.operationRelayServiceClient.Retrieve(new Google.Protobuf.WellKnownTypes.Empty());
                    if (retval == null)
                    {
                        return;
                    }

                    // The Has checks test presence of the optional fields, so only values the
                    // Monitor actually sent trigger a delegate.
                    if (retval.HasScreenID)
                    {
                        // A pending induce parameter from file takes priority: the screen request
                        // is not shown, and the return also skips the auto-repair check for this
                        // tick.
                        var inducedParam = MvvmCross.Platform.Mvx.Resolve<IInduceService>().GetInduceParamFromFile();
                        if ( inducedParam != null)
                        {
                            this.actionToInduce?.Invoke(inducedParam);
                            return;
                        } else
                        {
                            // The numeric ScreenID is cast straight to the enum, so both sides
                            // must share its values.
                            this.actionToShowScreen?.Invoke((CommandLineOptions.ScreenIDs)retval.ScreenID);
                        }
                    }

                    if (retval.HasIsAutoRepairConnection)
                    {
                        this.actionOnIsAutoRepairConnectionChanged?.Invoke(retval.IsAutoRepairConnection);
                    }

                }  catch 
                {
                }
            });
        }

        /// <summary>
        /// 画面に応じたナビゲーション実行用の delegate を指定する
        /// </summary>
        public void SetActionToShowScreen(Action<CommandLineOptions.ScreenIDs> action)
        {
            // Each Set method replaces the earlier delegate; only one handler per event is kept.
            this.actionToShowScreen = action;
        }

        public void SetActionToInduce(Action<InduceParam> action)
        {
            this.actionToInduce = action;
        }

        /// <summary>
        /// 自己故障診断設定変更時に実行する delegate を指定する
        /// </summary>
        public void SetActionOnAutoRepairConnectionSettingChanged(Action<bool> action)
        {
            this.actionOnIsAutoRepairConnectionChanged = action;
        }

        /// <summary>
        /// スキャン通知設定変更時に Monitor に通知する
        /// </summary>
        public void OnScanNotifySettingChanged()
        {
            this.operationRelayServiceClient.OnScanNotifySettingChangedAsync(new Google.Protobuf.WellKnownTypes.Empty());
        }

        /// <summary>
        /// デバイスが追加された時に Monitor と送受する
        /// </summary>
        /// <param name="unique_id">デバイスの一意ID</param>
        public void OnDeviceAdded(string unique_id)
        {
            // Sends only the UniqueId in a Device message; the reply is not awaited.
            this.operationRelayServiceClient.OnDeviceAddedAsync(new Device() {UniqueId = unique_id});
        }

        /// <summary>
        /// デバイスが削除された時に Monitor と送受する
        /// </summary>
        /// <param name="unique_id">デバイスの一意ID</param>
        public void OnDeviceDeleted(string unique_id)
        {
            this.operationRelayServiceClient.OnDeviceDeletedAsync(new Device() { UniqueId = unique_id });
        }

        /// <summary>
        /// 常駐設定変更時に Monitor と送受する
        /// </summary>
        public void OnResidentSettingChanged(bool ShouldResident)
        {
            this.operationRelayServiceClient.OnResidentSettingChangedAsync(new Google.Protobuf.WellKnownTypes.BoolValue { Value = ShouldResident });
        }

        /// <summary>
        /// 誘導に成功した場合に Monitorと送受する。アプリ内お知らせ情報のIDを引数に取る
        /// </summary>
        public void OnOfferingInduceSuccess(string id)
        {
            this.operationRelayServiceClient.OnOfferingInduceSuccessAsync(new Google.Protobuf.WellKnownTypes.StringValue { Value = id });
        }

        /// <summary>
        /// 同意状態が変更された場合にMonitor に通知する
        /// </summary>
        public void OnIsAgreeReceiveOfferingsChanged(bool isAgree)
        {
            this.operationRelayServiceClient.OnIsAgreeReceiveOfferingsChangedAsync(new Google.Protobuf.WellKnownTypes.BoolValue { Value = isAgree });
        }

    }
}
