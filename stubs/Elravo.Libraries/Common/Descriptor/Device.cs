// Stand-in for the maker's device service messages (Elravo.Common.Descriptor.Device): the cloud services a device offers.
using System.Collections.Generic;

namespace Elravo.Common.Descriptor.Device
{
    public sealed class BolServiceCapability : DescriptorMessage<BolServiceCapability, BolServiceCapability.Builder>
    {
        public string BaseUrl => Get<string>();
        public string LoginUrl => Get<string>();
        public string LogoutUrl => Get<string>();
        public string ApiVersion => Get<string>();

        public sealed class Builder : BuilderBase
        {
            public string BaseUrl => Get<string>();
            public Builder SetBaseUrl(string value) => Set(value);
            public string LoginUrl => Get<string>();
            public Builder SetLoginUrl(string value) => Set(value);
            public string LogoutUrl => Get<string>();
            public Builder SetLogoutUrl(string value) => Set(value);
            public string ApiVersion => Get<string>();
            public Builder SetApiVersion(string value) => Set(value);
        }
    }

    public sealed class SubscriptionServiceCapability : DescriptorMessage<SubscriptionServiceCapability, SubscriptionServiceCapability.Builder>
    {

        public sealed class Builder : BuilderBase
        {
        }
    }

    public sealed class BplusServiceCapability : DescriptorMessage<BplusServiceCapability, BplusServiceCapability.Builder>
    {

        public sealed class Builder : BuilderBase
        {
        }
    }

    public sealed class ServiceInformation : DescriptorMessage<ServiceInformation, ServiceInformation.Builder>
    {
        public BolServiceCapability BolServiceCapability => Get<BolServiceCapability>();
        public SubscriptionServiceCapability SubscriptionServiceCapability => Get<SubscriptionServiceCapability>();
        public BplusServiceCapability BplusServiceCapability => Get<BplusServiceCapability>();
        public bool HasBolServiceCapability => Has("BolServiceCapability");
        public bool HasSubscriptionServiceCapability => Has("SubscriptionServiceCapability");
        public bool HasBplusServiceCapability => Has("BplusServiceCapability");

        public sealed class Builder : BuilderBase
        {
            public BolServiceCapability BolServiceCapability => Get<BolServiceCapability>();
            public Builder SetBolServiceCapability(BolServiceCapability value) => Set(value);
            public SubscriptionServiceCapability SubscriptionServiceCapability => Get<SubscriptionServiceCapability>();
            public Builder SetSubscriptionServiceCapability(SubscriptionServiceCapability value) => Set(value);
            public BplusServiceCapability BplusServiceCapability => Get<BplusServiceCapability>();
            public Builder SetBplusServiceCapability(BplusServiceCapability value) => Set(value);
        }
    }
}
