/*
 * Presents the password box to UI Automation as an edit control, reported as a password field only
 * while the owner is masking its text.
 */
using System.Windows.Automation.Peers;

namespace Elravo.UI.Wpf.Views.UserControls
{
    /// <summary>
    /// DisplayablePasswordbox用UIAutomationのPeers
    /// </summary>
    public class DisplayablePasswordboxAutomationPeer : UserControlAutomationPeer
    {
        private readonly DisplayablePasswordbox _owner;

        public DisplayablePasswordboxAutomationPeer(DisplayablePasswordbox owner)
            : base(owner)
        {
            _owner = owner;
        }

        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.Edit;
        }

        /// <summary>
        /// 伏字表示中はパスワードとして扱う
        /// </summary>
        protected override bool IsPasswordCore()
        {
            // IsEncrypting is read on every query, so toggling masking changes the answer without
            // recreating the peer.
            return _owner.IsEncrypting;
        }
    }
}
