/*
 * Checks that any function added to ApplicationService.Instance can veto closing: CanClose calls
 * each added function and is false when one returns false. Removing the refusing function restores
 * true.
 */
using System;
using Elravo.UI.Core.Services;
using Xunit;

namespace Elravo.UI.Tests
{
    public class ApplicationServiceTests
    {
        [Fact]
        public void RegisteredFunctionVetoesClosingUntilRemoved()
        {
            var app = ApplicationService.Instance;
            var calls = 0;
            Func<bool> refuse = () => { calls++; return false; };
            Func<bool> allow = () => { calls++; return true; };

            Assert.True(app.CanClose());

            app.AddCanCloseFunctionListWithThreadSafe(allow);
            app.AddCanCloseFunctionListWithThreadSafe(refuse);
            try
            {
                Assert.False(app.CanClose());
                // Two calls means both added functions were asked once during this CanClose.
                Assert.Equal(2, calls);
            }
            finally
            {
                // Instance is shared, so the refusing function is removed in finally to keep it
                // from vetoing closing in other tests.
                app.RemoveCanCloseFunctionListWithThreadSafe(refuse);
            }
            Assert.True(app.CanClose());
            app.RemoveCanCloseFunctionListWithThreadSafe(allow);
        }
    }
}
