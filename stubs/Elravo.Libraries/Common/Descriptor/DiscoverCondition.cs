// Stand-in for the maker's device search condition message (Elravo.Common.Descriptor.Device), in
// the immutable message + Builder form of the old protobuf port.
using System.Collections.Generic;
using Elravo.Common.Descriptor.Element;

namespace Elravo.Common.Descriptor.Device
{
    /// <summary>Where a device search looks: the connections, and the addresses to ask directly.</summary>
    public sealed class DiscoverCondition
    {
        private readonly List<ConnectionType> interfaces = new List<ConnectionType>();
        private readonly List<string> searchAddresses = new List<string>();

        public bool EnableFetchDeviceIcon { get; private set; }
        public IList<ConnectionType> InterfaceList => interfaces.AsReadOnly();
        public IList<string> SearchAddressesList => searchAddresses.AsReadOnly();

        public static Builder CreateBuilder() => new Builder();

        public sealed class Builder
        {
            private readonly DiscoverCondition result = new DiscoverCondition();

            public Builder SetEnableFetchDeviceIcon(bool value)
            {
                result.EnableFetchDeviceIcon = value;
                return this;
            }

            public Builder AddInterface(ConnectionType value)
            {
                result.interfaces.Add(value);
                return this;
            }

            public Builder AddSearchAddresses(string value)
            {
                // A null address is added as it is in this stub. The protobuf port's builders
                // throw on null.
                result.searchAddresses.Add(value);
                return this;
            }

            public DiscoverCondition Build()
            {
                var built = new DiscoverCondition { EnableFetchDeviceIcon = result.EnableFetchDeviceIcon };
                built.interfaces.AddRange(result.interfaces);
                built.searchAddresses.AddRange(result.searchAddresses);
                return built;
            }
        }
    }
}
