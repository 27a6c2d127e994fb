/*
 * Checks file-name validation and the error messages for its results and for scan error codes,
 * using string, validation and error message services from a fresh Mvx container. Messages are
 * compared with the display strings for their keys, so the tests do not depend on the resource
 * texts themselves.
 */
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Error;
using Elravo.UI.Core.Services;
using Elravo.UI.Wpf.Services;
using MvvmCross.Platform;
using Xunit;

namespace Elravo.UI.Tests
{
    public class NameAndErrorMessageTests
    {
        private readonly IDisplayStringService strings;
        private readonly IErrorMessageService errors;

        public NameAndErrorMessageTests()
        {
            Mvx.Initialize();
            Mvx.RegisterType<IDisplayStringService, DisplayStringService>();
            Mvx.RegisterType<INameValidationService, NameValidationService>();
            Mvx.RegisterType<IErrorMessageService, ErrorMessageService>();
            strings = Mvx.Resolve<IDisplayStringService>();
            errors = Mvx.Resolve<IErrorMessageService>();
        }

        [Fact]
        public void FileNamesAreCheckedAndEachFaultHasItsMessage()
        {
            var names = Mvx.Resolve<INameValidationService>();

            Assert.Equal(FileNameError.None, names.ValidateFileName("Scan 2026"));
            // A valid name maps to an empty message, not null.
            Assert.Equal(string.Empty, errors.GetErrorInfo(FileNameError.None, null).Message);

            var empty = names.ValidateFileName("");
            Assert.Equal(FileNameError.EmptyFileName, empty);
            Assert.Equal(strings.GetString("SCN_GUIDE_INPUT_FILE_MESSAGE"), errors.GetErrorInfo(empty, null).Message);

            // A name of 101 characters is rejected as FileNameTooLong.
            var tooLong = names.ValidateFileName(new string('a', 101));
            Assert.Equal(FileNameError.FileNameTooLong, tooLong);
            Assert.Equal(strings.GetString("SCN_FILE_NAME_LENGTH_LIMIT_MESSAGE"), errors.GetErrorInfo(tooLong, null).Message);

            // The extra argument supplies the characters to forbid, so the # in the name gives
            // UnusableCharacter.
            var forbidden = names.ValidateFileName("scan#1", () => new[] { '#' });
            Assert.Equal(FileNameError.UnusableCharacter, forbidden);
            var message = errors.GetErrorInfo(forbidden, () => new[] { '#' }).Message;
            // The message is the guide text, a newline, then the forbidden characters, e.g. ending
            // in "\n#" for the single #.
            Assert.StartsWith(strings.GetString("SCN_GUIDE_UNUSABLE_CHARACTER_MESSAGE") + "\n", message);
            Assert.EndsWith("#", message);
        }

        [Fact]
        public void ScanErrorsOfTheDeviceGetTheirMessageAndUnknownCodesTheGenericOne()
        {
            var device = DeviceInfoCapability.CreateBuilder().SetModelName("Stand-in Scanner").Build();

            var coverOpen = errors.GetScanErrorInfo(ElravoCoreErrorCode.DeviceCoverOpen, device);
            Assert.Equal(strings.GetString("SCN_COVER_OPEN_ERROR_TITLE"), coverOpen.Title);
            Assert.Equal(strings.GetString("SCN_COVER_OPEN_ERROR_MESSAGE"), coverOpen.Message);

            // A code with no scan-specific entry falls back to the GenericScanError message.
            var unknown = errors.GetScanErrorInfo(ElravoCoreErrorCode.AbandonChangesII, device);
            Assert.Equal(errors.GetErrorInfo(ScanError.GenericScanError).Message, unknown.Message);
            Assert.NotEqual(coverOpen.Message, unknown.Message);
        }
    }
}
