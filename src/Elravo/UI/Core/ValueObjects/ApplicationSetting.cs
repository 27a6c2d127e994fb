namespace Elravo.UI.Core.ValueObjects
{
    /// <summary>
    /// アプリケーションの設定(XML で保存する)
    /// </summary>
    public class ApplicationSetting
    {
        /// <summary> 管理者の設定 </summary>
        public AdministratorSetting AdministratorSetting { get; set; } = new AdministratorSetting();

        /// <summary> お知らせの設定 </summary>
        public NotificationSetting NotificationSetting { get; set; } = new NotificationSetting();

        /// <summary> メールを送るサーバーの設定 </summary>
        public EmailServerSetting EmailServerSetting { get; set; } = new EmailServerSetting();

        /// <summary> アプリを更新する前にお知らせを受け取ることに同意していたか(まだ決めていなければ null) </summary>
        public bool? WasAgreeOfferingsBeforeUpdate { get; set; }

        /// <summary> 初めての設定でアカウントのサインインのページを出した </summary>
        public bool FirstBolLoginHasShown { get; set; }

        /// <summary> 会員サービスのある国か(最後に確かめたとき。まだなら null) </summary>
        public bool? IsBPlusCountry { get; set; }

        /// <summary> IsBPlusCountry を確かめたときの国 </summary>
        public string CountryCode { get; set; }

        /// <summary> メッセージのアカウントに最後に知らせたタイムゾーン </summary>
        public string TimeZone { get; set; }

        /// <summary> メッセージのアカウントに最後に知らせた言語 </summary>
        public string Language { get; set; }

        /// <summary> メッセージのアカウントに最後に知らせたアプリのバージョン </summary>
        public string AppVersion { get; set; }

        /// <summary> 利用記録でこのインストールを表す ID (初めての起動で作る) </summary>
        public string ClientID { get; set; }

        /// <summary> ファイル名のカウンター($cc)に使うスキャンの合計 </summary>
        public long ScanTotalCountForMacro { get; set; }
    }

    /// <summary>
    /// メールを送るサーバーの設定: SMTP サーバーか Outlook のアカウント
    /// </summary>
    public class EmailServerSetting
    {
        public string SmtpHost { get; set; }
        public int SmtpPort { get; set; } = 25;
        public bool SmtpUseSsl { get; set; }
        public string SmtpUserName { get; set; }
        public string SenderAddress { get; set; }
        public string OutlookAccount { get; set; }
    }

    /// <summary>
    /// 管理者の設定: 制限を解くパスワード(暗号化したもの)と、制限する操作
    /// </summary>
    public class AdministratorSetting
    {
        public byte[] EncryptedPassword { get; set; }

        /// <summary> ワークフローを変えられなくする </summary>
        public bool IsRestrictWorkflowModify { get; set; }

        /// <summary> メール送信の設定を変えられなくする </summary>
        public bool IsRestrictMailSendSettingsModify { get; set; }
    }

    /// <summary>
    /// お知らせの設定
    /// </summary>
    public class NotificationSetting
    {
        /// <summary> デバイスのエラーを知らせるとき </summary>
        public enum DisplayConditions
        {
            WheneverOccurs,
            DuringPrinting,
        }

        /// <summary> 知らせるときの音 </summary>
        public enum Sounds
        {
            None,
            Chime,
            Note,
        }

        /// <summary> 警告を知らせ直す間隔 </summary>
        public enum WarningReminders
        {
            NoReminder,
            Once,
            Repeat12Hours,
            Repeat24Hours,
        }

        /// <summary> 印刷の結果を出しておく秒数 </summary>
        public enum DisplayDurations
        {
            InfinityTime,
            Five,
            Ten,
        }

        /// <summary> デバイスのエラーを知らせる </summary>
        public bool IsNotifyDeviceError { get; set; } = true;

        public DisplayConditions DeviceErrorDisplayCondition { get; set; }

        public Sounds Sound { get; set; }

        public WarningReminders WarningReminder { get; set; } = WarningReminders.Once;

        /// <summary> エラーのときに FAQ を開く </summary>
        public bool IsAutomaticallyOpenFAQ { get; set; }

        /// <summary> つながらなくなったデバイスの接続を直す </summary>
        public bool IsAutoRepairConnection { get; set; }

        /// <summary> スキャンの進み具合を知らせる(しなければエラーだけ) </summary>
        public bool IsNotifyScanProgress { get; set; } = true;

        /// <summary> 印刷の結果を知らせる </summary>
        public bool IsNotifyPrintResult { get; set; }

        public DisplayDurations PrintResultDisplayDuration { get; set; } = DisplayDurations.Five;

        /// <summary> キャンペーンなどのお知らせを受け取る </summary>
        public bool IsAgreeReceiveOfferings { get; set; }

        /// <summary> 常駐している </summary>
        public bool IsStationed { get; set; }

        /// <summary> 消耗品の情報を受け取る </summary>
        public bool IsReceiveSupplyInformation { get; set; }

        /// <summary> サービスの情報を受け取る </summary>
        public bool IsReceiveServiceInformation { get; set; }
    }
}
