// Stand-in for the maker's device descriptor messages (Elravo.Common.Descriptor.*), in the
// immutable message + Builder form of the old protobuf port that the program uses; the wire
// format is written and read by Google.Protobuf.
using System.Collections.Generic;
using System.IO;
using Elravo.Common.Descriptor.Element;
using Google.Protobuf;

namespace Elravo.Common.Descriptor.Device
{
    /// <summary>What a device is and how it is reached.</summary>
    public sealed class DeviceInfoCapability
    {
        public static class Types
        {
            public enum PanelType
            {
                Undetermined,
                Color,
                Mono,
                Adf,
                Line,
                ELL,
            }

            /// <summary>The kind of device; spellings that name the same kind share one value.</summary>
            public enum DeviceCategory
            {
                Undetermined,
                MFP,
                Printer,
                Inkjet, InkJet = Inkjet,
                Laser,
                PagePrinter,
                PagePrinterColor,
                PagePrinterCopyColor,
                PagePrinterCopyColorScanner,
                SingleMainUnit,
                MultipleLumpController,
                MultipleCashCounter,
                MultipleCashRegister,
                MultipleCheckout,
                MultiplePosClerk,
            }

            /// <summary>The kind of panel the device shows sign-in guidance on.</summary>
            public enum BolAuthPanelType
            {
                DefaultPannel,
                Undetermined = DefaultPannel,
                Lcd,
                Lcd2,
                Line,
                Led,
                Led2,
                Led3,
            }

            /// <summary>A function the device offers.</summary>
            public enum SupportFunction
            {
                DeviceScan,
                DevicePrint,
                Scan,
                Print,
                Copy,
                Fax,
                ColorMatch,
                BasketLink,
                BocService,
                ButtonRegistration,
                GetDeviceStatus3,
                Iprint,
                PrintDriverTypeIppDevice,
                PushWorkFlow,
                TcpIp,
            }
        }

        private List<Types.SupportFunction> supportedFunctions = new List<Types.SupportFunction>();

        public string ModelName { get; private set; } = "";
        public string SerialNumber { get; private set; } = "";
        public string UniqueId { get; private set; } = "";

        /// <summary>The same identifier as UniqueId, under the name some callers use.</summary>
        public string DeviceId => UniqueId;

        /// <summary>Whether a model name was set.</summary>
        public bool HasModelName => ModelName.Length > 0;
        public Types.PanelType PanelType { get; private set; }
        public Types.DeviceCategory Category { get; private set; }
        public bool IsHighEndModel { get; private set; }
        public DeviceConnectionInfo ConnectionInfo { get; private set; } = new DeviceConnectionInfo();
        public IList<Types.SupportFunction> SupportedFunctionsList => supportedFunctions.AsReadOnly();
        public string VendorName { get; private set; } = "";

        /// <summary>The country the device is made for; empty when it did not say.</summary>
        public string LocalizationCountry { get; private set; } = "";

        /// <summary>The device has newer firmware to load.</summary>
        public bool IsNewFirmware { get; private set; }

        /// <summary>The device prints through the IPP class driver.</summary>
        public bool IsIPPDriverIsUsed { get; private set; }

        public static Builder CreateBuilder() => new Builder();

        public static Builder CreateBuilder(DeviceInfoCapability prototype) => prototype.ToBuilder();

        public Builder ToBuilder() => new Builder(Copy());

        public static DeviceInfoCapability ParseFrom(byte[] data) => new Builder().MergeFrom(new MemoryStream(data)).Build();

        public byte[] ToByteArray()
        {
            var stream = new MemoryStream();
            var coded = new CodedOutputStream(stream, true);
            WriteString(coded, 1, ModelName);
            WriteString(coded, 2, SerialNumber);
            WriteString(coded, 3, UniqueId);
            WriteEnum(coded, 4, (int)PanelType);
            WriteEnum(coded, 5, (int)Category);
            if (IsHighEndModel)
            {
                coded.WriteTag(6, WireFormat.WireType.Varint);
                coded.WriteBool(true);
            }
            coded.WriteTag(7, WireFormat.WireType.LengthDelimited);
            coded.WriteBytes(ByteString.CopyFrom(ConnectionInfo.ToByteArray()));
            foreach (var function in supportedFunctions)
            {
                coded.WriteTag(8, WireFormat.WireType.Varint);
                coded.WriteEnum((int)function);
            }
            WriteString(coded, 9, VendorName);
            WriteString(coded, 11, LocalizationCountry);
            if (IsNewFirmware)
            {
                coded.WriteTag(12, WireFormat.WireType.Varint);
                coded.WriteBool(true);
            }
            if (IsIPPDriverIsUsed)
            {
                coded.WriteTag(10, WireFormat.WireType.Varint);
                coded.WriteBool(true);
            }
            coded.Flush();
            return stream.ToArray();
        }

        internal static void WriteString(CodedOutputStream coded, int field, string value)
        {
            // Empty strings are never written in this stub, even when set on purpose. In the
            // protobuf port, a field that was set is written even when empty, and its Has property
            // reports that it was set. HasModelName here only checks the length.
            if (value.Length > 0)
            {
                coded.WriteTag(field, WireFormat.WireType.LengthDelimited);
                coded.WriteString(value);
            }
        }

        internal static void WriteEnum(CodedOutputStream coded, int field, int value)
        {
            // A value of 0 is never written either, even when set on purpose. The protobuf port
            // writes any enum field that was set.
            if (value != 0)
            {
                coded.WriteTag(field, WireFormat.WireType.Varint);
                coded.WriteEnum(value);
            }
        }

        private DeviceInfoCapability Copy()
        {
            var copy = (DeviceInfoCapability)MemberwiseClone();
            copy.supportedFunctions = new List<Types.SupportFunction>(supportedFunctions);
            return copy;
        }

        public sealed class Builder
        {
            private readonly DeviceInfoCapability result;

            public Builder() : this(new DeviceInfoCapability()) { }

            internal Builder(DeviceInfoCapability result) { this.result = result; }

            /// <summary>
            /// A null string becomes empty here and in the Set methods below. The protobuf port's
            /// generated builders throw ArgumentNullException on null instead.
            /// </summary>
            public string ModelName { get => result.ModelName; set => result.ModelName = value ?? ""; }
            public string SerialNumber { get => result.SerialNumber; set => result.SerialNumber = value ?? ""; }
            public string UniqueId { get => result.UniqueId; set => result.UniqueId = value ?? ""; }
            public Types.PanelType PanelType { get => result.PanelType; set => result.PanelType = value; }
            public DeviceConnectionInfo ConnectionInfo { get => result.ConnectionInfo; set => result.ConnectionInfo = value ?? new DeviceConnectionInfo(); }

            public Builder SetModelName(string value) { ModelName = value; return this; }
            public Builder SetSerialNumber(string value) { SerialNumber = value; return this; }
            public Builder SetUniqueId(string value) { UniqueId = value; return this; }
            public Builder SetVendorName(string value) { result.VendorName = value ?? ""; return this; }
            public Builder SetLocalizationCountry(string value) { result.LocalizationCountry = value ?? ""; return this; }
            public Builder SetIsNewFirmware(bool value) { result.IsNewFirmware = value; return this; }
            public Builder SetIsIPPDriverIsUsed(bool value) { result.IsIPPDriverIsUsed = value; return this; }
            public Builder SetCategory(Types.DeviceCategory value) { result.Category = value; return this; }
            public Builder SetIsHighEndModel(bool value) { result.IsHighEndModel = value; return this; }
            public Builder SetConnectionInfo(DeviceConnectionInfo value) { ConnectionInfo = value; return this; }
            public Builder AddSupportedFunctions(Types.SupportFunction value) { result.supportedFunctions.Add(value); return this; }

            /// <summary>Reads the fields of a serialized message; unknown fields are skipped.</summary>
            public Builder MergeFrom(Stream input)
            {
                var coded = new CodedInputStream(input, true);
                uint tag;
                while ((tag = coded.ReadTag()) != 0)
                {
                    switch (WireFormat.GetTagFieldNumber(tag))
                    {
                        case 1: result.ModelName = coded.ReadString(); break;
                        case 2: result.SerialNumber = coded.ReadString(); break;
                        case 3: result.UniqueId = coded.ReadString(); break;
                        case 4: result.PanelType = (Types.PanelType)coded.ReadEnum(); break;
                        case 5: result.Category = (Types.DeviceCategory)coded.ReadEnum(); break;
                        case 6: result.IsHighEndModel = coded.ReadBool(); break;
                        case 7: result.ConnectionInfo = DeviceConnectionInfo.ParseFrom(coded.ReadBytes().ToByteArray()); break;
                        case 8: result.supportedFunctions.Add((Types.SupportFunction)coded.ReadEnum()); break;
                        case 9: result.VendorName = coded.ReadString(); break;
                        case 10: result.IsIPPDriverIsUsed = coded.ReadBool(); break;
                        case 11: result.LocalizationCountry = coded.ReadString(); break;
                        case 12: result.IsNewFirmware = coded.ReadBool(); break;
                        default: coded.SkipLastField(); break;
                    }
                }
                return this;
            }

            public DeviceInfoCapability Build() => result.Copy();
        }
    }
}

namespace Elravo.Common.Descriptor.Element
{
    /// <summary>How a device is connected. Spellings that name the same connection share one value.</summary>
    public enum ConnectionType
    {
        Usb, USB = Usb, CtUsb = Usb, Connection_OVER_USB = Usb,
        Lan, LAN = Lan, Network = Lan, Connection_OVER_NETWORK = Lan, Net = Lan, CtNetwork = Lan, Tcpip = Lan, Ip = Lan,
        WirelessLan, Wifi = WirelessLan,
        Cloud,
    }

    /// <summary>The address of a device.</summary>
    public sealed class DeviceConnectionInfo
    {
        public ConnectionType Interface { get; private set; }
        public string IpAddress { get; private set; } = "";
        public string NodeName { get; private set; } = "";
        public string MacAddress { get; private set; } = "";
        public int VendorId { get; private set; }
        public int ProductId { get; private set; }

        /// <summary>Connected through a wired network.</summary>
        public bool IsWiredLanConnection => Interface == ConnectionType.Lan;

        /// <summary>The MAC addresses of all the device's network interfaces.</summary>
        public IList<string> AllNicMacAddressesList => allNicMacAddresses.AsReadOnly();

        private List<string> allNicMacAddresses = new List<string>();

        public static Builder CreateBuilder() => new Builder();

        public static DeviceConnectionInfo ParseFrom(byte[] data)
        {
            var builder = new Builder();
            var coded = new CodedInputStream(data);
            uint tag;
            while ((tag = coded.ReadTag()) != 0)
            {
                switch (WireFormat.GetTagFieldNumber(tag))
                {
                    case 1: builder.Interface = (ConnectionType)coded.ReadEnum(); break;
                    case 2: builder.IpAddress = coded.ReadString(); break;
                    case 3: builder.NodeName = coded.ReadString(); break;
                    case 4: builder.MacAddress = coded.ReadString(); break;
                    case 5: builder.VendorId = coded.ReadInt32(); break;
                    case 6: builder.ProductId = coded.ReadInt32(); break;
                    case 7: builder.AddAllNicMacAddresses(coded.ReadString()); break;
                    default: coded.SkipLastField(); break;
                }
            }
            return builder.Build();
        }

        public byte[] ToByteArray()
        {
            var stream = new MemoryStream();
            var coded = new CodedOutputStream(stream, true);
            Device.DeviceInfoCapability.WriteEnum(coded, 1, (int)Interface);
            Device.DeviceInfoCapability.WriteString(coded, 2, IpAddress);
            Device.DeviceInfoCapability.WriteString(coded, 3, NodeName);
            Device.DeviceInfoCapability.WriteString(coded, 4, MacAddress);
            Device.DeviceInfoCapability.WriteEnum(coded, 5, VendorId);
            Device.DeviceInfoCapability.WriteEnum(coded, 6, ProductId);
            foreach (var address in allNicMacAddresses)
            {
                Device.DeviceInfoCapability.WriteString(coded, 7, address);
            }
            coded.Flush();
            return stream.ToArray();
        }

        public sealed class Builder
        {
            private readonly DeviceConnectionInfo result = new DeviceConnectionInfo();

            public ConnectionType Interface { get => result.Interface; set => result.Interface = value; }
            public string IpAddress { get => result.IpAddress; set => result.IpAddress = value ?? ""; }
            public string NodeName { get => result.NodeName; set => result.NodeName = value ?? ""; }
            public string MacAddress { get => result.MacAddress; set => result.MacAddress = value ?? ""; }
            public int VendorId { get => result.VendorId; set => result.VendorId = value; }
            public int ProductId { get => result.ProductId; set => result.ProductId = value; }

            public Builder SetInterface(ConnectionType value) { Interface = value; return this; }
            public Builder SetIpAddress(string value) { IpAddress = value; return this; }
            public Builder SetNodeName(string value) { NodeName = value; return this; }
            /// <summary>
            /// A null address is added as it is in this stub. The protobuf port's builders throw on
            /// null.
            /// </summary>
            public Builder AddAllNicMacAddresses(string value) { result.allNicMacAddresses.Add(value); return this; }

            public DeviceConnectionInfo Build()
            {
                var copy = (DeviceConnectionInfo)result.MemberwiseClone();
                copy.allNicMacAddresses = new List<string>(result.allNicMacAddresses);
                return copy;
            }
        }
    }
}
