/*
 * Checks which scan actions and file types the services offer. The standard list starts with PC,
 * OCR and Folder, ends with None, and leaves out Media and FTP, while the list from
 * GetWFLScanActions(true) includes both. PowerPoint appears only when the capability carries the
 * Ppt advanced function. The PDF scan key maps to exactly Pdf, SecurePdf and Xps.
 */
using System.Linq;
using Elravo.Common.Descriptor.BaseFunc;
using Elravo.Common.DI;
using Elravo.Libraries.Common.Email;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Wpf.Services;
using Xunit;

namespace Elravo.UI.Tests
{
    public class ScanActionAndFileTypeTests
    {
        [Fact]
        public void HighEndModelsAlsoSaveToMediaAndFtp()
        {
            RDI.RegisterType<IMailerManager, MailerManager>();
            var actions = new ScanActionService();

            // Take(3) and Last pin both ends of the list, so new actions may be added only in
            // between.
            var standard = actions.GetScanActions(false).ToList();
            Assert.Equal(new[] { ScanAction.PC, ScanAction.OCR, ScanAction.Folder }, standard.Take(3).ToArray());
            Assert.DoesNotContain(ScanAction.Media, standard);
            Assert.DoesNotContain(ScanAction.FTP, standard);
            Assert.Equal(ScanAction.None, standard.Last());

            var highEnd = actions.GetWFLScanActions(true).ToList();
            Assert.Contains(ScanAction.Media, highEnd);
            Assert.Contains(ScanAction.FTP, highEnd);
        }

        [Fact]
        public void PowerPointIsOfferedOnlyWhenTheDeviceCanMakeIt()
        {
            var fileTypes = new ScanFileTypeService();
            // A capability with no advanced functions, used as the baseline without PowerPoint.
            var plain = ScanCapability.CreateBuilder().Build();
            var withPpt = ScanCapability.CreateBuilder().AddAdvancedFunctions(ScanAdvancedFunction.Ppt).Build();

            Assert.DoesNotContain(FileType.Pptx, fileTypes.GetScanFileTypeList(plain));
            Assert.Contains(FileType.Pptx, fileTypes.GetScanFileTypeList(withPpt));
            // This overload takes a scan key type instead of a capability, and the comparison
            // checks both the members and their order.
            Assert.Equal(new[] { FileType.Pdf, FileType.SecurePdf, FileType.Xps },
                fileTypes.GetScanFileTypeList(Elravo.Common.Descriptor.Application.PushScanSettingInfo.Types.ScanKeyType.Pdf).ToArray());
        }
    }
}
