/*
 * Passes the action and the optional can-execute check unchanged to MvxCommand and adds no
 * behaviour.
 */
using System;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core
{
    /// <summary>
    /// 画面のコマンド
    /// </summary>
    public class ElravoMvxCommand : MvxCommand
    {
        public ElravoMvxCommand(Action execute, Func<bool> canExecute = null) : base(execute, canExecute)
        {
        }
    }
}
