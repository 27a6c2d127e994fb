using System.Collections.Generic;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ViewModels.RestrictionPassword;
using Xunit;

namespace Elravo.UI.Tests
{
    public class RestrictionPasswordTests
    {
        /// <summary>Records how the password dialogs were closed.</summary>
        private class Dialogs : IRestrictionPasswordService
        {
            /// <summary>
            /// One entry per Dismiss call, in call order, holding the true, false or null the view
            /// model passed.
            /// </summary>
            public readonly List<bool?> Results = new List<bool?>();
            public bool Set() => false;
            public bool Change() => false;
            public bool Confirm() => false;
            public bool Delete() => false;
            public void Dismiss(bool? dialogResult) => Results.Add(dialogResult);
        }

        [Fact]
        public void NewPasswordNeedsMatchingConfirmationAndTheCurrentPasswordToChange()
        {
            var dialogs = new Dialogs();
            var set = new SetViewModel(dialogs) { NewPassword = "abc", ConfirmPassword = "abd" };
            // "abc" and "abd" differ, so OK must not dismiss and Results stays empty.
            set.OkCommand.Execute();
            Assert.Empty(dialogs.Results);
            set.ConfirmPassword = "abc";
            set.OkCommand.Execute();
            Assert.Equal(new bool?[] { true }, dialogs.Results);

            var change = new ChangeViewModel(dialogs, "old") { CurrentPassword = "wrong", NewPassword = "new", ConfirmPassword = "new" };
            // The constructor's "old" is the password to match, so "wrong" keeps CanSet false even
            // though the new and confirmation fields agree.
            Assert.False(change.CanSet);
            change.CurrentPassword = "old";
            Assert.True(change.CanSet);
            // A fresh set view model has empty fields, which is not enough to set.
            Assert.False(new SetViewModel(dialogs).CanSet);
        }

        [Fact]
        public void WrongPasswordKeepsTheConfirmationOpen()
        {
            var dialogs = new Dialogs();
            var confirm = new DeleteViewModel(dialogs, "secret") { Password = "guess" };
            confirm.OkCommand.Execute();
            Assert.True(confirm.IsPasswordWrong);
            Assert.Empty(dialogs.Results);

            confirm.Password = "secret";
            // With the matching password, OK dismisses with true and clears the wrong-password
            // flag.
            confirm.OkCommand.Execute();
            Assert.False(confirm.IsPasswordWrong);
            confirm.CancelCommand.Execute();
            // Cancel adds false after OK's true, so the list records both closings in order.
            Assert.Equal(new bool?[] { true, false }, dialogs.Results);
        }
    }
}
