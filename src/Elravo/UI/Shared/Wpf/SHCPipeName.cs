/*
 * Defines two constant pipe name strings: one for request commands and one for event
 * notifications.
 */
using System;
using System.Windows;
using System.Windows.Controls;
namespace Elravo.UI.Shared.Wpf
{
    public static class SHCPipeName
    {
        public const String RequestCommand = "iPSReceiveRequestCommandPipe";
        public const String NotifyEvent = "iPSNotifyEventPipe";
    }
}
