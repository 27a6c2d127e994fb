/*
 * Reports internet access by checking that a network interface is up and then opening a fixed
 * connectivity-test URL; a successful open means available, and no network or any exception means
 * unavailable.
 */
using Elravo.UI.Core.Services;
using System;
using System.Net;
using System.Net.NetworkInformation;

namespace Elravo.UI.Wpf.Services
{
    public class InternetService : IInternetService
    {
        public bool IsInternetAvailable()
        {
            if (NetworkInterface.GetIsNetworkAvailable())
            {
                try
                {
                    using (WebClient wc = new())
                    {
                        using (var stream = wc.OpenRead("http://www.msftconnecttest.com/connecttest.txt"))
                        {
                            return true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    return false;
                }
            }
            return false;
        }
    }
}
