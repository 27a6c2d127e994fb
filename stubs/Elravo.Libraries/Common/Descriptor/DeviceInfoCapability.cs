// Stand-in for the maker's device descriptor messages (Elravo.Common.Descriptor.*), in the
// immutable message + Builder form of the old protobuf port that the program uses.
using Elravo.Common.Descriptor.Element;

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
        }

        public string ModelName { get; private set; } = "";
        public string SerialNumber { get; private set; } = "";
        public Types.PanelType PanelType { get; private set; }
        public DeviceConnectionInfo ConnectionInfo { get; private set; } = new DeviceConnectionInfo();

        public static Builder CreateBuilder() => new Builder();

        public Builder ToBuilder() => new Builder((DeviceInfoCapability)MemberwiseClone());

        public sealed class Builder
        {
            private readonly DeviceInfoCapability result;

            public Builder() : this(new DeviceInfoCapability()) { }

            internal Builder(DeviceInfoCapability result) { this.result = result; }

            public string ModelName { get => result.ModelName; set => result.ModelName = value ?? ""; }
            public string SerialNumber { get => result.SerialNumber; set => result.SerialNumber = value ?? ""; }
            public Types.PanelType PanelType { get => result.PanelType; set => result.PanelType = value; }
            public DeviceConnectionInfo ConnectionInfo { get => result.ConnectionInfo; set => result.ConnectionInfo = value ?? new DeviceConnectionInfo(); }

            public DeviceInfoCapability Build() => (DeviceInfoCapability)result.MemberwiseClone();
        }
    }
}

namespace Elravo.Common.Descriptor.Element
{
    /// <summary>How a device is connected. Spellings that name the same connection share one value.</summary>
    public enum ConnectionType
    {
        Usb, USB = Usb, CtUsb = Usb,
        Lan, LAN = Lan, Network = Lan, Net = Lan, CtNetwork = Lan, Tcpip = Lan, Ip = Lan,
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

        public static Builder CreateBuilder() => new Builder();

        public sealed class Builder
        {
            private readonly DeviceConnectionInfo result = new DeviceConnectionInfo();

            public ConnectionType Interface { get => result.Interface; set => result.Interface = value; }
            public string IpAddress { get => result.IpAddress; set => result.IpAddress = value ?? ""; }
            public string NodeName { get => result.NodeName; set => result.NodeName = value ?? ""; }
            public string MacAddress { get => result.MacAddress; set => result.MacAddress = value ?? ""; }

            public DeviceConnectionInfo Build() => (DeviceConnectionInfo)result.MemberwiseClone();
        }
    }
}
