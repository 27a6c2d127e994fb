/*
 * Defines the screens and device connections that startup arguments can select, a read-only view
 * of the parsed arguments, and the service that returns them. The enum numbers mirror the startup
 * argument class in App.xaml.cs, so both must change together.
 */
namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 起動引数で選べる画面と接続 (App.xaml.cs の起動引数クラスと同じ番号)
    /// </summary>
    public static class CommandLineOptions
    {
        /// <summary>起動時に開く画面</summary>
        public enum ScreenIDs
        {
            /// <summary>
            /// None is 0, the default value, so a field that was never set reads as no screen
            /// requested.
            /// </summary>
            None = 0,
            home = 1,
            setting_guidance = 2,
            setting_general = 3,
            setting_notification = 4,
            setting_account = 5,
            setting_offerings = 6,
            setting_workflow = 7,
            setting_mail_server = 8,
            setting_cloud = 9,
            setting_administrator = 10,
            setting_scan = 11,
            setting_devices = 12,
            setting_ews = 13,
        }

        /// <summary>デバイスとの接続</summary>
        public enum Interfaces
        {
            /// <summary>
            /// None is 0, the default value, so an unset interface reads as no connection given.
            /// </summary>
            None = 0,
            usb = 1,
            net = 2,
        }
    }

    /// <summary>
    /// 起動引数
    /// </summary>
    public interface ICommandLineOptions
    {
        /// <summary>デバイス名</summary>
        string CurrentDevice { get; }

        /// <summary>ドライバー名</summary>
        string CurrentDriver { get; }

        /// <summary>デバイスとの接続</summary>
        CommandLineOptions.Interfaces Interface { get; }

        /// <summary>デバイスの IP アドレス</summary>
        string IpAddress { get; }

        /// <summary>デバイスのノード名</summary>
        string NodeName { get; }

        /// <summary>開く画面</summary>
        CommandLineOptions.ScreenIDs Show { get; }
    }

    /// <summary>
    /// 起動引数を返す (ウィンドウを出さずに起動したとき、読めなかったときは null)
    /// </summary>
    public interface ICommandLineOptionService
    {
        /// <summary>
        /// Callers must check for a null result before reading any option, because a windowless
        /// start or unreadable arguments give null.
        /// </summary>
        ICommandLineOptions Get();
    }
}
