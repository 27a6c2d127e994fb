namespace Elravo.Notifier.Wpf.ValueObjects
{
    public class MonitorSetting
    {
        public bool IsInformationDisplayed { get; set; }

        public int DeviceCountOnBrMfInfo { get; set; }

        /// <summary>
        /// Residency on startup defaults to on when no file exists.
        /// </summary>
        public bool CanResidentOnStartup { get; set; } = true;
    }
}
