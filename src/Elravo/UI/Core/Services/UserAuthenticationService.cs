/*
 * Holds the user's cloud-account state as one process-wide object that other code reads and
 * writes: whether services are shown, the names of services in use, the account-wide service
 * capability and whether the member service is joined.
 */
using System.Collections.Generic;
using Elravo.Common.Descriptor.Device;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 利用者のクラウドアカウントの状態(サインインするまでは、サービスは見えず、何も使っていない)
    /// </summary>
    public class UserAuthenticationService
    {
        /// <summary>
        /// Created once when the type is first used; every caller shares this object and its
        /// settings.
        /// </summary>
        public static UserAuthenticationService Instance { get; } = new UserAuthenticationService();

        /// <summary>
        /// The private constructor leaves Instance as the only way to reach this object.
        /// </summary>
        private UserAuthenticationService()
        {
        }

        /// <summary> サービスを見せるか </summary>
        public bool IsServiceVisivle { get; set; }

        /// <summary> 利用者が使っているサービスの名前 </summary>
        public List<string> ServiceList { get; set; } = new List<string>();

        /// <summary> デバイスによらないアカウントのサービスの情報 </summary>
        public BolServiceCapability BolServiceCapability { get; set; }

        /// <summary> デバイスによらないサービスの情報をサーバーに問い合わせたか </summary>
        public bool IsBolServiceCapabilityAccessed { get; set; }

        /// <summary> 会員サービスに加入しているか(確かめるまでは加入していない) </summary>
        public bool IsEnrollBPlus { get; set; }
    }
}
