// Stand-in for the maker's workflow job executors (Elravo.Functions.WF.Job...): the scan from the
// stand-in device (its pages are drawn as images in the colour type asked for; where the job asks
// for it, the program's prompt is asked for a next page and shown a device error), saving the pages
// as files (and opening their folder when asked), opening them with an application, handing them to
// the mail program, uploading them to an FTP server, and sending them by mail or to a cloud or
// SharePoint site (there is no mail server, cloud account or SharePoint site here, so those jobs fail).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Elravo.Common.Descriptor.Application;
using Elravo.Common.Descriptor.Element;
using Elravo.Common.Descriptor.Workflow;
using Elravo.Common.DI;
using Elravo.Common.Error;
using Elravo.Functions.Device;
using Elravo.Libraries.Common.Email;
using Elravo.Libraries.Common.Util;
using Google.ProtocolBuffers;

namespace Elravo.Functions.WF.Job
{
    /// <summary>The kind of job a progress comes from; the spellings of the input job share one value.</summary>
    public enum JobKind
    {
        Input,
        ScanJob = Input,
        Capture = Input,
        Filter,
        Output,
    }

    public enum JobEventType
    {
        None,
        FileNameUpdated,
    }

    /// <summary>Something a job tells while it runs, with its details.</summary>
    public class JobEvent
    {
        public JobEventType Event { get; set; }

        public Metadata.JobMetadata Metadata { get; set; }
    }

    /// <summary>What an executor may ask of the workflow it runs in.</summary>
    public interface IJobContext
    {
        /// <summary>Where the job may put the files it makes for the next job.</summary>
        string WorkDirectory { get; }

        /// <summary>Reports the pages done so far (their files); throws when the workflow was cancelled.</summary>
        void PageDone(IList<string> pages);
    }

    /// <summary>Runs one kind of job: takes the pages of the job before and gives the pages for the next.</summary>
    public abstract class JobExecutor
    {
        public abstract IEnumerable<string> Execute(ByteString jobData, IList<string> pages, IJobContext context);

        /// <summary>The setting's entry for its current file type (else its first).</summary>
        protected static FileActionParam CurrentParam(FileActionSetting setting)
        {
            return setting.ParamsByFileTypeList.FirstOrDefault(p => p.FileSaveSetting.FileTypeOption == setting.CurrentFileType)
                ?? setting.ParamsByFileTypeList.FirstOrDefault()
                ?? FileActionParam.DefaultInstance;
        }

        /// <summary>The executor a job ID names (its type name); a job nobody runs fails.</summary>
        public static JobExecutor Create(string jobId)
        {
            var type = typeof(JobExecutor).Assembly.GetType(jobId ?? string.Empty);
            if (type == null || !typeof(JobExecutor).IsAssignableFrom(type) || type.IsAbstract)
            {
                throw new JobFailedException(ElravoCoreErrorCode.ElravoCoreErrorGeneric);
            }
            return (JobExecutor)Activator.CreateInstance(type);
        }
    }
}

namespace Elravo.Functions.WF.Metadata
{
    public enum MetadataKey
    {
        FileActionScanFileInfo,
    }

    public class JobMetadata
    {
        private readonly Dictionary<MetadataKey, object> values = new Dictionary<MetadataKey, object>();

        public bool ContainsKey(MetadataKey key) => values.ContainsKey(key);

        public object GetValue(MetadataKey key) => values[key];
    }
}

namespace Elravo.Functions.WF.Job.Input
{
    using Elravo.Common.Descriptor.Device;

    /// <summary>
    /// Scans on the stand-in device: one page a side (two with duplex), each drawn as an image at
    /// the job's resolution (100 dpi when none is set) and document size (A4 when none is set).
    /// </summary>
    public class ScanJobExecutor : JobExecutor
    {
        /// <summary>Blank pages the last scan left out; the stand-in's pages are never blank.</summary>
        public static int BlankPageCount { get; private set; }

        public override IEnumerable<string> Execute(ByteString jobData, IList<string> pages, IJobContext context)
        {
            var param = ScanJobParam.ParseFrom(jobData);
            // The program's prompt (next page, device error), where the job asks to be notified.
            var waiting = param.JobCommon.ExeValidationMode == JobCommon.Types.Interactivity.AlwaysNotification && RDI.IsRegistered<IScanJobOperationWaiting>()
                ? RDI.Resolve<IScanJobOperationWaiting>() : null;
            if (!DeviceSearcher.IsStandIn(param.DeviceInfo))
            {
                waiting?.ShowError(ElravoCoreErrorCode.ERROR_DEVICE_NOT_FOUND, param.DeviceInfo);
                throw new JobFailedException(ElravoCoreErrorCode.ERROR_DEVICE_NOT_FOUND);
            }
            BlankPageCount = 0;
            Directory.CreateDirectory(context.WorkDirectory);
            var dpi = param.ScanParam.Resolution.Xdpi > 0 ? param.ScanParam.Resolution.Xdpi : 100;
            var (width, height) = param.ScanParam.ScanDocument.DocumentSize == DocumentSize.Letter ? (8.5, 11.0) : (8.27, 11.69);
            var sides = param.ScanParam.Duplex == Duplex.SimplexTypeUnknown ? 1 : 2;
            var scanned = new List<string>();
            do
            {
                for (var side = 1; side <= sides; side++)
                {
                    var path = Path.Combine(context.WorkDirectory, $"scan{scanned.Count + 1}.png");
                    using (var image = new Bitmap((int)(width * dpi), (int)(height * dpi), PixelFormat.Format32bppArgb))
                    {
                        using (var graphics = Graphics.FromImage(image))
                        using (var font = new Font(FontFamily.GenericSansSerif, dpi / 4f))
                        {
                            graphics.Clear(Color.White);
                            graphics.FillRectangle(Brushes.SteelBlue, 0, 0, image.Width, dpi / 4f);
                            graphics.DrawString($"{param.DeviceInfo.ModelName} {scanned.Count + 1}", font, Brushes.DarkRed, dpi / 2f, dpi / 2f);
                        }
                        ToColorType(image, param.ScanParam.ScanColorType);
                        image.SetResolution(dpi, dpi);
                        image.Save(path, ImageFormat.Png);
                    }
                    scanned.Add(path);
                    context.PageDone(scanned);
                }
            }
            while (waiting != null && waiting.Wait(scanned.Count));
            return scanned;
        }

        /// <summary>Turns the drawn colour page into grey shades, or into black and white, as the colour type asks.</summary>
        internal static void ToColorType(Bitmap image, Elravo.Common.Descriptor.Element.ScanColorType colorType)
        {
            var isBlackWhite = colorType == Elravo.Common.Descriptor.Element.ScanColorType.BlackWhiteSettings;
            if (!isBlackWhite && colorType != Elravo.Common.Descriptor.Element.ScanColorType.GrayScaleSettings
                && colorType != Elravo.Common.Descriptor.Element.ScanColorType.TrueGray)
            {
                return;
            }
            var data = image.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
            var pixels = new byte[data.Stride * data.Height];
            System.Runtime.InteropServices.Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
            for (var i = 0; i < pixels.Length; i += 4)
            {
                var gray = (byte)((pixels[i] * 114 + pixels[i + 1] * 587 + pixels[i + 2] * 299) / 1000);
                pixels[i] = pixels[i + 1] = pixels[i + 2] = isBlackWhite ? (gray < 128 ? (byte)0 : (byte)255) : gray;
            }
            System.Runtime.InteropServices.Marshal.Copy(pixels, 0, data.Scan0, pixels.Length);
            image.UnlockBits(data);
        }
    }
}

namespace Elravo.Functions.WF.Job.Output
{
    using Elravo.Common.Descriptor.Element;

    /// <summary>
    /// Saves the pages in the output folder of the setting's current file type, named by its file
    /// name rule ("Scan" when it gives no name): JPEG, PNG and BMP a file a page, TIFF and PDF one file.
    /// </summary>
    public class SaveFileToLocalExecutor : JobExecutor
    {
        public override IEnumerable<string> Execute(ByteString jobData, IList<string> pages, IJobContext context)
        {
            var param = SaveFileToLocalJobParam.ParseFrom(jobData);
            return Save(param.FileActionSetting, param.AutoCreateDirectory, pages, context);
        }

        protected static IEnumerable<string> Save(FileActionSetting setting, bool autoCreateDirectory, IList<string> pages, IJobContext context)
        {
            var fileSaveSetting = CurrentParam(setting).FileSaveSetting;
            var directory = fileSaveSetting.OutputDirectory;
            var (format, extension) = Format(fileSaveSetting.FileTypeOption);
            var saved = new List<string>();
            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory) && !autoCreateDirectory)
            {
                throw new JobFailedException(ElravoCoreErrorCode.ElravoCoreErrorGWAccessCreateDirectoryFailed);
            }
            try
            {
                if (string.IsNullOrEmpty(directory))
                {
                    throw new DirectoryNotFoundException();
                }
                Directory.CreateDirectory(directory);
                var name = FileName(fileSaveSetting.FileNameRule);
                if (format == ImageFormat.Tiff)
                {
                    saved.Add(SaveTiff(pages, UniquePath(directory, name, extension)));
                }
                else if (format == null)
                {
                    saved.Add(SavePdf(pages, UniquePath(directory, name, extension)));
                }
                else
                {
                    for (var i = 0; i < pages.Count; i++)
                    {
                        var path = UniquePath(directory, pages.Count == 1 ? name : $"{name}_{i + 1}", extension);
                        using (var image = Image.FromFile(pages[i]))
                        {
                            image.Save(path, format);
                        }
                        saved.Add(path);
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
                throw new JobFailedException(ElravoCoreErrorCode.AppSaveUnauthorizedAccessError);
            }
            catch (PathTooLongException)
            {
                throw new JobFailedException(ElravoCoreErrorCode.AppSavePathTooLongError);
            }
            catch (Exception e) when (e is IOException || e is NotSupportedException || e is ArgumentException)
            {
                // The folder cannot be made or written (a plain file in its path, a bad name, ...)
                throw new JobFailedException(ElravoCoreErrorCode.AppSaveDirectoryNotFoundError);
            }
            context.PageDone(saved);
            if (setting.ShouldOpenDirectory)
            {
                Process.Start("explorer.exe", "\"" + directory + "\"");
            }
            return saved;
        }

        /// <summary>
        /// The files of the setting's file type in its folder: the pages themselves when a save job before
        /// this one wrote them there, else the pages written as the save job writes them.
        /// </summary>
        protected static IList<string> SavedFiles(FileActionSetting setting, IList<string> pages, IJobContext context)
        {
            var fileSaveSetting = CurrentParam(setting).FileSaveSetting;
            var extension = Format(fileSaveSetting.FileTypeOption).Item2;
            var directory = Path.GetFullPath(string.IsNullOrEmpty(fileSaveSetting.OutputDirectory) ? "." : fileSaveSetting.OutputDirectory);
            if (pages.Count > 0 && pages.All(p => Path.GetDirectoryName(Path.GetFullPath(p)) == directory.TrimEnd(Path.DirectorySeparatorChar) && Path.GetExtension(p) == extension))
            {
                return pages;
            }
            return Save(setting, true, pages, context).ToList();
        }

        /// <summary>The files quoted, one after another, for a command line.</summary>
        protected static string Quoted(IEnumerable<string> files)
        {
            return string.Join(" ", files.Select(f => "\"" + f + "\""));
        }

        private static (ImageFormat, string) Format(FileType fileType)
        {
            switch (fileType)
            {
                case FileType.JPEG: return (ImageFormat.Jpeg, ".jpg");
                case FileType.PNG: return (ImageFormat.Png, ".png");
                case FileType.BMP: return (ImageFormat.Bmp, ".bmp");
                case FileType.TIFF: return (ImageFormat.Tiff, ".tif");
                case FileType.PDF: return (null, ".pdf");
                default: throw new JobFailedException(ElravoCoreErrorCode.SAVE_WARN_INDIVIDUAL);
            }
        }

        /// <summary>The rule's text, macros (with the scan counter) and dates, in order.</summary>
        private static string FileName(FileNameRule rule)
        {
            var counter = RDI.IsRegistered<ICcCounterService>() ? RDI.Resolve<ICcCounterService>().Increment() : 0;
            var macro = new MacroReplaceServiceWrapper();
            macro.CreateService(rule.IncludesInvariantDateTime);
            var now = DateTime.Now;
            var name = string.Concat(rule.NameBlockList.Select(block =>
            {
                switch (block.NamingType)
                {
                    case NameBlock.Types.NamingTypeEnum.Date: return now.ToString(string.IsNullOrEmpty(block.Body) ? "yyyyMMdd" : block.Body);
                    case NameBlock.Types.NamingTypeEnum.JobNumber: return counter.ToString();
                    // Text keeps macros too, and "$$" for a plain "$".
                    default: return macro.GetReplacedString(block.Body, (int)counter, now, null);
                }
            })).Trim();
            return string.IsNullOrEmpty(name) ? "Scan" : string.Concat(name.Split(Path.GetInvalidFileNameChars()));
        }

        private static string UniquePath(string directory, string name, string extension)
        {
            var path = Path.Combine(directory, name + extension);
            for (var n = 1; File.Exists(path); n++)
            {
                path = Path.Combine(directory, $"{name}({n}){extension}");
            }
            return path;
        }

        /// <summary>A PDF with a page a scanned page, each page its image (JPEG) at the image's size.</summary>
        private static string SavePdf(IList<string> pages, string path)
        {
            using (var file = new FileStream(path, FileMode.CreateNew))
            {
                var offsets = new List<long>();
                void Write(string text) { var bytes = System.Text.Encoding.ASCII.GetBytes(text); file.Write(bytes, 0, bytes.Length); }
                void Begin() { offsets.Add(file.Position); Write($"{offsets.Count} 0 obj\n"); }
                Write("%PDF-1.4\n");
                Begin();
                Write("<< /Type /Catalog /Pages 2 0 R >>\nendobj\n");
                Begin();
                Write($"<< /Type /Pages /Kids [{string.Join(" ", pages.Select((p, i) => $"{3 + i * 3} 0 R"))}] /Count {pages.Count} >>\nendobj\n");
                foreach (var page in pages)
                {
                    byte[] jpeg;
                    int width, height, pageWidth, pageHeight;
                    using (var image = Image.FromFile(page))
                    using (var stream = new MemoryStream())
                    {
                        image.Save(stream, ImageFormat.Jpeg);
                        jpeg = stream.ToArray();
                        var points = 72f / (image.HorizontalResolution > 0 ? image.HorizontalResolution : 72f);
                        (width, height, pageWidth, pageHeight) = (image.Width, image.Height, (int)(image.Width * points), (int)(image.Height * points));
                    }
                    var number = offsets.Count + 1;
                    var content = $"q {pageWidth} 0 0 {pageHeight} 0 0 cm /Im0 Do Q";
                    Begin();
                    Write($"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {pageWidth} {pageHeight}] /Resources << /XObject << /Im0 {number + 1} 0 R >> >> /Contents {number + 2} 0 R >>\nendobj\n");
                    Begin();
                    Write($"<< /Type /XObject /Subtype /Image /Width {width} /Height {height} /ColorSpace /DeviceRGB /BitsPerComponent 8 /Filter /DCTDecode /Length {jpeg.Length} >>\nstream\n");
                    file.Write(jpeg, 0, jpeg.Length);
                    Write("\nendstream\nendobj\n");
                    Begin();
                    Write($"<< /Length {content.Length} >>\nstream\n{content}\nendstream\nendobj\n");
                }
                var xref = file.Position;
                Write($"xref\n0 {offsets.Count + 1}\n0000000000 65535 f \n{string.Concat(offsets.Select(o => $"{o:D10} 00000 n \n"))}");
                Write($"trailer\n<< /Size {offsets.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            }
            return path;
        }

        private static string SaveTiff(IList<string> pages, string path)
        {
            var codec = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Tiff.Guid);
            var images = pages.Select(p => Image.FromFile(p)).ToList();
            try
            {
                using (var parameters = new EncoderParameters(1))
                {
                    parameters.Param[0] = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.MultiFrame);
                    images[0].Save(path, codec, parameters);
                    parameters.Param[0] = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.FrameDimensionPage);
                    foreach (var image in images.Skip(1))
                    {
                        images[0].SaveAdd(image, parameters);
                    }
                    parameters.Param[0] = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.Flush);
                    images[0].SaveAdd(parameters);
                }
            }
            finally
            {
                images.ForEach(i => i.Dispose());
            }
            return path;
        }
    }

    /// <summary>Saves a push scan's pages, as SaveFileToLocalExecutor does.</summary>
    public class PushScanSaveFileExecutor : SaveFileToLocalExecutor
    {
        /// <summary>The file name event value when HTML that cannot be converted was passed.</summary>
        public const string JobEventValue_UnsupportedHTMLPassed = "UnsupportedHTMLPassed";
    }

    /// <summary>
    /// Opens the pages, written as files of the setting's current file type, with its application: its
    /// command line with "{0}" replaced by the files (the files alone when it has none).
    /// </summary>
    public class OpenByApplicationExecutor : SaveFileToLocalExecutor
    {
        public override IEnumerable<string> Execute(ByteString jobData, IList<string> pages, IJobContext context)
        {
            var setting = FileActionSetting.ParseFrom(jobData);
            var launch = CurrentParam(setting).LaunchAppOption;
            if (string.IsNullOrEmpty(launch.ApplicationPath) || !File.Exists(launch.ApplicationPath))
            {
                throw new JobFailedException(ElravoCoreErrorCode.UCA_PROFILEANALYZER_ERROR_APP_NOT_FOUND);
            }
            var files = SavedFiles(setting, pages, context);
            Process.Start(launch.ApplicationPath, string.IsNullOrEmpty(launch.CommandLine) ? Quoted(files) : launch.CommandLine.Replace("{0}", Quoted(files)));
            return files;
        }
    }

    /// <summary>A job for a server that is not here: it always fails with the error of its kind.</summary>
    public abstract class NoServerExecutor : JobExecutor
    {
        private readonly ElravoCoreErrorCode errorCode;

        protected NoServerExecutor(ElravoCoreErrorCode errorCode)
        {
            this.errorCode = errorCode;
        }

        public override IEnumerable<string> Execute(ByteString jobData, IList<string> pages, IJobContext context)
        {
            throw new JobFailedException(errorCode);
        }
    }

    /// <summary>Sends the pages by mail: there is no mail server here, so the job fails.</summary>
    public class SendEmailExecutor : NoServerExecutor
    {
        public SendEmailExecutor() : base(ElravoCoreErrorCode.AppEmailInternetError) { }
    }

    /// <summary>Hands the pages, written as files of the setting's current file type, to the mail program (the system's default that the mailer manager lists), started with them.</summary>
    public class AttachToEmailExecutor : SaveFileToLocalExecutor
    {
        public override IEnumerable<string> Execute(ByteString jobData, IList<string> pages, IJobContext context)
        {
            var mailer = new MailerManager().GetSupportedMailers().FirstOrDefault();
            var command = mailer == null ? null : new[] { Microsoft.Win32.Registry.CurrentUser, Microsoft.Win32.Registry.LocalMachine }.Select(root =>
            {
                using (var key = root.OpenSubKey($@"SOFTWARE\Clients\Mail\{mailer}\shell\open\command"))
                {
                    return key?.GetValue(null) as string;
                }
            }).FirstOrDefault(c => c != null);
            // The command line starts with the program: quoted, or up to the first space.
            var program = command == null ? null : command.StartsWith("\"") ? command.Substring(1).Split('"')[0] : command.Split(' ')[0];
            if (string.IsNullOrEmpty(program) || !File.Exists(program))
            {
                throw new JobFailedException(ElravoCoreErrorCode.SEND_WARN_INDIVIDUAL);
            }
            var files = SavedFiles(FileActionSetting.ParseFrom(jobData), pages, context);
            Process.Start(program, Quoted(files));
            return files;
        }
    }

    /// <summary>Uploads the pages, written as files of the setting's current file type, to the FTP server of the setting (the framework's FTP client).</summary>
    public class SaveFileToFTPExecutor : SaveFileToLocalExecutor
    {
        public override IEnumerable<string> Execute(ByteString jobData, IList<string> pages, IJobContext context)
        {
            var setting = FileActionSetting.ParseFrom(jobData);
            if (Uri.CheckHostName(setting.FtpHost) == UriHostNameType.Unknown)
            {
                throw new JobFailedException(ElravoCoreErrorCode.AppSaveInvaildFtpIpAddressError);
            }
            var files = SavedFiles(setting, pages, context);
            var folder = new UriBuilder("ftp", setting.FtpHost, setting.FtpPort == 0 ? 21 : setting.FtpPort, setting.FtpDirectory.Trim('/')).Uri;
            foreach (var file in files)
            {
                var request = (System.Net.FtpWebRequest)System.Net.WebRequest.Create(new Uri(folder.AbsoluteUri.TrimEnd('/') + "/" + Uri.EscapeDataString(Path.GetFileName(file))));
                request.Method = System.Net.WebRequestMethods.Ftp.UploadFile;
                request.Credentials = new System.Net.NetworkCredential(string.IsNullOrEmpty(setting.FtpUserName) ? "anonymous" : setting.FtpUserName, setting.FtpPassword);
                try
                {
                    using (var stream = request.GetRequestStream())
                    using (var input = File.OpenRead(file))
                    {
                        input.CopyTo(stream);
                    }
                    request.GetResponse().Dispose();
                }
                catch (System.Net.WebException e)
                {
                    var status = (e.Response as System.Net.FtpWebResponse)?.StatusCode;
                    throw new JobFailedException(status == System.Net.FtpStatusCode.NotLoggedIn ? ElravoCoreErrorCode.AppSaveInvaildLoginCredentialsError : ElravoCoreErrorCode.AppSaveFtpServerConnectionError);
                }
            }
            return files;
        }
    }

    /// <summary>Saves the pages to a cloud service: there is no cloud account here (none is signed in), so the job fails.</summary>
    public class SaveFileToCloudExecutor : NoServerExecutor
    {
        public SaveFileToCloudExecutor() : base(ElravoCoreErrorCode.AppAuthenticationError) { }
    }

    /// <summary>Saves the pages to a SharePoint site: there is no SharePoint site here, so the job fails (no site can be reached).</summary>
    public class SaveFileToSharePointExecutor : NoServerExecutor
    {
        public SaveFileToSharePointExecutor() : base(ElravoCoreErrorCode.AppCommunicationError) { }
    }

    /// <summary>Saves the pages to SharePoint Online: there is no SharePoint Online server here, so the job fails.</summary>
    public class SaveFileToSharePointOnlineExecutor : NoServerExecutor
    {
        public SaveFileToSharePointOnlineExecutor() : base(ElravoCoreErrorCode.AppSaveSendsharepointonlineInternalServerError) { }
    }
}
