// Stand-in for the maker's mail sending providers (Elravo.Libraries.Common.Email): a message sent
// through an SMTP server or through the Outlook account, each with its server information. There is
// no mail server here; the providers hold the settings they are given.
namespace Elravo.Libraries.Common.Email
{
    /// <summary>The SMTP server messages are sent through.</summary>
    public class EmailServerInfo
    {
        public string Host { get; set; } = "";
        public int Port { get; set; } = 25;
        public bool UseSsl { get; set; }
        public string UserName { get; set; } = "";
        public string SenderAddress { get; set; } = "";
    }

    /// <summary>The Outlook account messages are sent from.</summary>
    public class OutlookServerInfo
    {
        public string Account { get; set; } = "";
    }

    public class SMTPEmailServiceProvider
    {
        public SMTPEmailServiceProvider(EmailServerInfo serverInfo)
        {
            ServerInfo = serverInfo ?? new EmailServerInfo();
        }

        public EmailServerInfo ServerInfo { get; set; }
    }

    public class OutlookEmailServiceProvider
    {
        public OutlookEmailServiceProvider(OutlookServerInfo serverInfo)
        {
            ServerInfo = serverInfo ?? new OutlookServerInfo();
        }

        public OutlookServerInfo ServerInfo { get; set; }
    }
}

namespace Elravo.Libraries.Common.Email
{
    /// <summary>The SMTP and Outlook clients the program registers; it calls none of their members.</summary>
    public interface ISMTPServiceWrapper { }

    public interface IOutLookServiceWrapper { }
}

namespace Elravo.Libraries.Windows.Email
{
    public class SMTPServiceWrapper : Common.Email.ISMTPServiceWrapper { }
}

namespace Elravo.Libraries.WinDesktop.Email
{
    public class OutLookServiceWrapper : Common.Email.IOutLookServiceWrapper { }
}
