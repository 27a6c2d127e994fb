/*
 * Declares how agreement to the license terms is shown, stored and read back, and an event that
 * reports the outcome through ApplicationAuthenticatedEventArgs. The event arguments carry two
 * separate flags, so agreement to the license and agreement to the improvement program can differ.
 */
using System;
using System.Threading.Tasks;
using Elravo.Common.Descriptor.Application;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 使用許諾 (EULA・プライバシーポリシー) への同意の表示と記録
    /// </summary>
    public interface IApplicationAuthenticationService
    {
        /// <summary>同意画面が閉じられた (同意したかどうかは引数で分かる)</summary>
        event EventHandler<ApplicationAuthenticatedEventArgs> ApplicationAuthenticated;

        /// <summary>同意を記録する</summary>
        Task MarkAsAuthenticated(ApplicationAuthenticationInfo authInfo);

        /// <summary>同意画面を表示する (閉じるまで戻らない)</summary>
        void ShowAuthenticationUI();

        /// <summary>同意画面を閉じる</summary>
        void DismissUI();

        /// <summary>記録された同意 (無ければ null)</summary>
        Task<ApplicationAuthenticationInfo> GetAuthenticationInfo();

        /// <summary>
        /// Takes the same ApplicationAuthenticationInfo type that MarkAsAuthenticated records and
        /// GetAuthenticationInfo returns.
        /// </summary>
        Task SetAuthenticationInfo(ApplicationAuthenticationInfo authInfo);
    }

    public class ApplicationAuthenticatedEventArgs : EventArgs
    {
        /// <summary>使用許諾に同意した</summary>
        public bool Authenticated { get; set; }

        /// <summary>品質向上プログラムに同意した</summary>
        public bool ImprovementProgramAgreed { get; set; }
    }
}
