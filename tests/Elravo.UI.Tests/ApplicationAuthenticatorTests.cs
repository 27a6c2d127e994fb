/*
 * Drives the static ApplicationAuthenticator through a consent screen that keeps its record in
 * memory and is registered with RDI. The screen's behaviour and its stored record are static
 * fields, so the test sets and reads them whichever instance the container builds. One test
 * declines and then agrees, checking what gets stored and the processing flag. The other stores
 * versions 1 and 1 and asks about newer licence or policy versions.
 */
using System;
using System.Threading.Tasks;
using Elravo.Common.Descriptor.Application;
using Elravo.Common.DI;
using Elravo.UI.Core.Services;
using Xunit;

namespace Elravo.UI.Tests
{
    public class ApplicationAuthenticatorTests
    {
        /// <summary>The consent screen and record, kept in memory (the real screen is WPF).</summary>
        private class ConsentScreen : IApplicationAuthenticationService
        {
            /// <summary>
            /// Agree sets both answers the event carries: Authenticated and
            /// ImprovementProgramAgreed.
            /// </summary>
            public static bool Agree;
            public static bool SawProcessing;
            public static ApplicationAuthenticationInfo Stored;

            public event EventHandler<ApplicationAuthenticatedEventArgs> ApplicationAuthenticated;

            public void ShowAuthenticationUI()
            {
                // Records the processing flag at the moment the screen is shown, so the test can
                // check it is set during authentication and cleared afterwards.
                SawProcessing = ApplicationAuthenticator.IsAuthenticationProcessing;
                // The answer is raised synchronously inside ShowAuthenticationUI, so Authenticate
                // gets it before this call returns.
                ApplicationAuthenticated?.Invoke(this, new ApplicationAuthenticatedEventArgs { Authenticated = Agree, ImprovementProgramAgreed = Agree });
            }

            /// <summary>
            /// Marking as authenticated stores the info in the same way as SetAuthenticationInfo.
            /// </summary>
            public Task MarkAsAuthenticated(ApplicationAuthenticationInfo authInfo) => SetAuthenticationInfo(authInfo);
            public void DismissUI() { }
            public Task<ApplicationAuthenticationInfo> GetAuthenticationInfo() => Task.FromResult(Stored);
            public Task SetAuthenticationInfo(ApplicationAuthenticationInfo authInfo) { Stored = authInfo; return Task.CompletedTask; }
        }

        public ApplicationAuthenticatorTests()
        {
            // Stored is static and shared by both tests, so it is reset here to start each test
            // with no record.
            ConsentScreen.Stored = null;
            RDI.RegisterType<IApplicationAuthenticationService, ConsentScreen>();
        }

        [Fact]
        public void DecliningRecordsNothingAndAgreeingRecordsTheVersions()
        {
            // With no stored record, no version pair counts as authenticated.
            Assert.False(ApplicationAuthenticator.IsAuthenticated(1, 1));

            ConsentScreen.Agree = false;
            Assert.False(ApplicationAuthenticator.Authenticate(1, 1).Result);
            // Declining leaves the record null, so nothing is written on refusal.
            Assert.Null(ConsentScreen.Stored);
            Assert.True(ConsentScreen.SawProcessing);
            Assert.False(ApplicationAuthenticator.IsAuthenticationProcessing);

            ConsentScreen.Agree = true;
            Assert.True(ApplicationAuthenticator.Authenticate(1, 1).Result);
            // Agreeing stores versions 1 and 1, so the same pair now counts as authenticated.
            Assert.True(ApplicationAuthenticator.IsAuthenticated(1, 1));
            Assert.True(ApplicationAuthenticator.IsImprovementProgramAgreed());
        }

        [Fact]
        public void NewerLicenceOrPolicyNeedsConsentAgain()
        {
            // The record has versions 1 and 1 and does not set the improvement-program agreement.
            ConsentScreen.Stored = ApplicationAuthenticationInfo.CreateBuilder().SetEulaVersion(1).SetPrivacyPolicyVersion(1).Build();

            Assert.True(ApplicationAuthenticator.IsAuthenticated(1, 1));
            // A licence version above the stored 1 needs consent again, and so does a higher
            // policy version on the next line.
            Assert.False(ApplicationAuthenticator.IsAuthenticated(2, 1));
            Assert.False(ApplicationAuthenticator.IsAuthenticated(1, 2));
            // The stored record never set the agreement, so it reads as not agreed.
            Assert.False(ApplicationAuthenticator.IsImprovementProgramAgreed());
        }
    }
}
