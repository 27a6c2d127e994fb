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
        public string CapabilitiesVersion => Get<string>();
        public string SalesCompany => Get<string>();
        public IList<string> ServiceAvailableList => GetList<string>();
        public int ServiceAvailableCount => ServiceAvailableList.Count;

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
            public string CapabilitiesVersion => Get<string>();
            public Builder SetCapabilitiesVersion(string value) => Set(value);
            public string SalesCompany => Get<string>();
            public Builder SetSalesCompany(string value) => Set(value);
            public IList<string> ServiceAvailableList => GetList<string>();
            public int ServiceAvailableCount => ServiceAvailableList.Count;
            public Builder AddServiceAvailable(string value) => Add(value);
            public Builder AddRangeServiceAvailable(IEnumerable<string> values) => AddRange(values);
            public Builder SetServiceAvailable(int index, string value) => SetAt(index, value);
            public Builder ClearServiceAvailable() => Clear();
        }
    }

    public sealed class SubscriptionServiceCapability : DescriptorMessage<SubscriptionServiceCapability, SubscriptionServiceCapability.Builder>
    {
        public static class Types
        {
            public sealed class StringDictionary : DescriptorMessage<StringDictionary, StringDictionary.Builder>
            {
                public string Key => Get<string>();
                public string Value => Get<string>();

                public sealed class Builder : BuilderBase
                {
                    public string Key => Get<string>();
                    public Builder SetKey(string value) => Set(value);
                    public string Value => Get<string>();
                    public Builder SetValue(string value) => Set(value);
                }
            }

            public sealed class BytesDictionary : DescriptorMessage<BytesDictionary, BytesDictionary.Builder>
            {
                public string Key => Get<string>();
                /// <summary>
                /// Null when unset in this stub; the port gives ByteString.Empty.
                /// </summary>
                public Google.ProtocolBuffers.ByteString Value => Get<Google.ProtocolBuffers.ByteString>();

                public sealed class Builder : BuilderBase
                {
                    public string Key => Get<string>();
                    public Builder SetKey(string value) => Set(value);
                    public Google.ProtocolBuffers.ByteString Value => Get<Google.ProtocolBuffers.ByteString>();
                    public Builder SetValue(Google.ProtocolBuffers.ByteString value) => Set(value);
                }
            }
        }

        public IList<Types.StringDictionary> ServiceTitlesList => GetList<Types.StringDictionary>();
        public int ServiceTitlesCount => ServiceTitlesList.Count;
        public IList<Types.StringDictionary> ServiceDescriptionsList => GetList<Types.StringDictionary>();
        public int ServiceDescriptionsCount => ServiceDescriptionsList.Count;
        public IList<Types.StringDictionary> ServiceIntroductionTitlesList => GetList<Types.StringDictionary>();
        public int ServiceIntroductionTitlesCount => ServiceIntroductionTitlesList.Count;
        public IList<Types.StringDictionary> ServiceIntroductionDescriptionsList => GetList<Types.StringDictionary>();
        public int ServiceIntroductionDescriptionsCount => ServiceIntroductionDescriptionsList.Count;
        public IList<Types.BytesDictionary> ServiceIntroductionIllustrationsList => GetList<Types.BytesDictionary>();
        public int ServiceIntroductionIllustrationsCount => ServiceIntroductionIllustrationsList.Count;
        public IList<Types.BytesDictionary> ServiceBannerImagesList => GetList<Types.BytesDictionary>();
        public int ServiceBannerImagesCount => ServiceBannerImagesList.Count;
        public string DefaultLanguage => Get<string>();
        public string ServiceRedirectUrl => Get<string>();
        /// <summary>
        /// This and the other bytes fields read null when unset in this stub, unlike the port,
        /// which gives ByteString.Empty.
        /// </summary>
        public Google.ProtocolBuffers.ByteString ServiceIconData => Get<Google.ProtocolBuffers.ByteString>();
        public Google.ProtocolBuffers.ByteString ServiceIntroductionIllustration => Get<Google.ProtocolBuffers.ByteString>();
        public string BenefitPage => Get<string>();
        public string LearnMorePage => Get<string>();
        public string NewBenefitPage => Get<string>();
        public string SubscriptionBenefitPage => Get<string>();
        public bool HasNewBenefitPage => Has("NewBenefitPage");
        public bool HasSubscriptionBenefitPage => Has("SubscriptionBenefitPage");

        public sealed class Builder : BuilderBase
        {
            public IList<Types.StringDictionary> ServiceTitlesList => GetList<Types.StringDictionary>();
            public int ServiceTitlesCount => ServiceTitlesList.Count;
            public Builder AddServiceTitles(Types.StringDictionary value) => Add(value);
            public Builder AddServiceTitles(Types.StringDictionary.Builder builder) => Add(builder.Build());
            public Builder AddRangeServiceTitles(IEnumerable<Types.StringDictionary> values) => AddRange(values);
            public Builder SetServiceTitles(int index, Types.StringDictionary value) => SetAt(index, value);
            public Builder ClearServiceTitles() => Clear();
            public IList<Types.StringDictionary> ServiceDescriptionsList => GetList<Types.StringDictionary>();
            public int ServiceDescriptionsCount => ServiceDescriptionsList.Count;
            public Builder AddServiceDescriptions(Types.StringDictionary value) => Add(value);
            public Builder AddServiceDescriptions(Types.StringDictionary.Builder builder) => Add(builder.Build());
            public Builder AddRangeServiceDescriptions(IEnumerable<Types.StringDictionary> values) => AddRange(values);
            public Builder SetServiceDescriptions(int index, Types.StringDictionary value) => SetAt(index, value);
            public Builder ClearServiceDescriptions() => Clear();
            public IList<Types.StringDictionary> ServiceIntroductionTitlesList => GetList<Types.StringDictionary>();
            public int ServiceIntroductionTitlesCount => ServiceIntroductionTitlesList.Count;
            public Builder AddServiceIntroductionTitles(Types.StringDictionary value) => Add(value);
            public Builder AddServiceIntroductionTitles(Types.StringDictionary.Builder builder) => Add(builder.Build());
            public Builder AddRangeServiceIntroductionTitles(IEnumerable<Types.StringDictionary> values) => AddRange(values);
            public Builder SetServiceIntroductionTitles(int index, Types.StringDictionary value) => SetAt(index, value);
            public Builder ClearServiceIntroductionTitles() => Clear();
            public IList<Types.StringDictionary> ServiceIntroductionDescriptionsList => GetList<Types.StringDictionary>();
            public int ServiceIntroductionDescriptionsCount => ServiceIntroductionDescriptionsList.Count;
            public Builder AddServiceIntroductionDescriptions(Types.StringDictionary value) => Add(value);
            public Builder AddServiceIntroductionDescriptions(Types.StringDictionary.Builder builder) => Add(builder.Build());
            public Builder AddRangeServiceIntroductionDescriptions(IEnumerable<Types.StringDictionary> values) => AddRange(values);
            public Builder SetServiceIntroductionDescriptions(int index, Types.StringDictionary value) => SetAt(index, value);
            public Builder ClearServiceIntroductionDescriptions() => Clear();
            public IList<Types.BytesDictionary> ServiceIntroductionIllustrationsList => GetList<Types.BytesDictionary>();
            public int ServiceIntroductionIllustrationsCount => ServiceIntroductionIllustrationsList.Count;
            public Builder AddServiceIntroductionIllustrations(Types.BytesDictionary value) => Add(value);
            public Builder AddServiceIntroductionIllustrations(Types.BytesDictionary.Builder builder) => Add(builder.Build());
            public Builder AddRangeServiceIntroductionIllustrations(IEnumerable<Types.BytesDictionary> values) => AddRange(values);
            public Builder SetServiceIntroductionIllustrations(int index, Types.BytesDictionary value) => SetAt(index, value);
            public Builder ClearServiceIntroductionIllustrations() => Clear();
            public IList<Types.BytesDictionary> ServiceBannerImagesList => GetList<Types.BytesDictionary>();
            public int ServiceBannerImagesCount => ServiceBannerImagesList.Count;
            public Builder AddServiceBannerImages(Types.BytesDictionary value) => Add(value);
            public Builder AddServiceBannerImages(Types.BytesDictionary.Builder builder) => Add(builder.Build());
            public Builder AddRangeServiceBannerImages(IEnumerable<Types.BytesDictionary> values) => AddRange(values);
            public Builder SetServiceBannerImages(int index, Types.BytesDictionary value) => SetAt(index, value);
            public Builder ClearServiceBannerImages() => Clear();
            public string DefaultLanguage => Get<string>();
            public Builder SetDefaultLanguage(string value) => Set(value);
            public string ServiceRedirectUrl => Get<string>();
            public Builder SetServiceRedirectUrl(string value) => Set(value);
            public Google.ProtocolBuffers.ByteString ServiceIconData => Get<Google.ProtocolBuffers.ByteString>();
            public Builder SetServiceIconData(Google.ProtocolBuffers.ByteString value) => Set(value);
            public Google.ProtocolBuffers.ByteString ServiceIntroductionIllustration => Get<Google.ProtocolBuffers.ByteString>();
            public Builder SetServiceIntroductionIllustration(Google.ProtocolBuffers.ByteString value) => Set(value);
            public string BenefitPage => Get<string>();
            public Builder SetBenefitPage(string value) => Set(value);
            public string LearnMorePage => Get<string>();
            public Builder SetLearnMorePage(string value) => Set(value);
            public string NewBenefitPage => Get<string>();
            public Builder SetNewBenefitPage(string value) => Set(value);
            public string SubscriptionBenefitPage => Get<string>();
            public Builder SetSubscriptionBenefitPage(string value) => Set(value);
        }
    }

    public sealed class BplusServiceCapability : DescriptorMessage<BplusServiceCapability, BplusServiceCapability.Builder>
    {
        public static class Types
        {
            public sealed class StringDictionary : DescriptorMessage<StringDictionary, StringDictionary.Builder>
            {
                public string Key => Get<string>();
                public string Value => Get<string>();

                public sealed class Builder : BuilderBase
                {
                    public string Key => Get<string>();
                    public Builder SetKey(string value) => Set(value);
                    public string Value => Get<string>();
                    public Builder SetValue(string value) => Set(value);
                }
            }
        }

        public IList<Types.StringDictionary> TitlesList => GetList<Types.StringDictionary>();
        public int TitlesCount => TitlesList.Count;
        public IList<Types.StringDictionary> TitlesEnrollList => GetList<Types.StringDictionary>();
        public int TitlesEnrollCount => TitlesEnrollList.Count;
        public IList<Types.StringDictionary> DescriptionsList => GetList<Types.StringDictionary>();
        public int DescriptionsCount => DescriptionsList.Count;
        public IList<Types.StringDictionary> DescriptionsEnrollList => GetList<Types.StringDictionary>();
        public int DescriptionsEnrollCount => DescriptionsEnrollList.Count;
        public string DefaultLanguage => Get<string>();
        public string BenefitUrl => Get<string>();
        public string RedirectUrl => Get<string>();
        public string EnrollUrl => Get<string>();
        public Google.ProtocolBuffers.ByteString IconData => Get<Google.ProtocolBuffers.ByteString>();
        public Google.ProtocolBuffers.ByteString IconDataEnroll => Get<Google.ProtocolBuffers.ByteString>();
        public string OneBenefitUrl => Get<string>();

        public sealed class Builder : BuilderBase
        {
            public IList<Types.StringDictionary> TitlesList => GetList<Types.StringDictionary>();
            public int TitlesCount => TitlesList.Count;
            public Builder AddTitles(Types.StringDictionary value) => Add(value);
            public Builder AddTitles(Types.StringDictionary.Builder builder) => Add(builder.Build());
            public Builder AddRangeTitles(IEnumerable<Types.StringDictionary> values) => AddRange(values);
            public Builder SetTitles(int index, Types.StringDictionary value) => SetAt(index, value);
            public Builder ClearTitles() => Clear();
            public IList<Types.StringDictionary> TitlesEnrollList => GetList<Types.StringDictionary>();
            public int TitlesEnrollCount => TitlesEnrollList.Count;
            public Builder AddTitlesEnroll(Types.StringDictionary value) => Add(value);
            public Builder AddTitlesEnroll(Types.StringDictionary.Builder builder) => Add(builder.Build());
            public Builder AddRangeTitlesEnroll(IEnumerable<Types.StringDictionary> values) => AddRange(values);
            public Builder SetTitlesEnroll(int index, Types.StringDictionary value) => SetAt(index, value);
            public Builder ClearTitlesEnroll() => Clear();
            public IList<Types.StringDictionary> DescriptionsList => GetList<Types.StringDictionary>();
            public int DescriptionsCount => DescriptionsList.Count;
            public Builder AddDescriptions(Types.StringDictionary value) => Add(value);
            public Builder AddDescriptions(Types.StringDictionary.Builder builder) => Add(builder.Build());
            public Builder AddRangeDescriptions(IEnumerable<Types.StringDictionary> values) => AddRange(values);
            public Builder SetDescriptions(int index, Types.StringDictionary value) => SetAt(index, value);
            public Builder ClearDescriptions() => Clear();
            public IList<Types.StringDictionary> DescriptionsEnrollList => GetList<Types.StringDictionary>();
            public int DescriptionsEnrollCount => DescriptionsEnrollList.Count;
            public Builder AddDescriptionsEnroll(Types.StringDictionary value) => Add(value);
            public Builder AddDescriptionsEnroll(Types.StringDictionary.Builder builder) => Add(builder.Build());
            public Builder AddRangeDescriptionsEnroll(IEnumerable<Types.StringDictionary> values) => AddRange(values);
            public Builder SetDescriptionsEnroll(int index, Types.StringDictionary value) => SetAt(index, value);
            public Builder ClearDescriptionsEnroll() => Clear();
            public string DefaultLanguage => Get<string>();
            public Builder SetDefaultLanguage(string value) => Set(value);
            public string BenefitUrl => Get<string>();
            public Builder SetBenefitUrl(string value) => Set(value);
            public string RedirectUrl => Get<string>();
            public Builder SetRedirectUrl(string value) => Set(value);
            public string EnrollUrl => Get<string>();
            public Builder SetEnrollUrl(string value) => Set(value);
            public Google.ProtocolBuffers.ByteString IconData => Get<Google.ProtocolBuffers.ByteString>();
            public Builder SetIconData(Google.ProtocolBuffers.ByteString value) => Set(value);
            public Google.ProtocolBuffers.ByteString IconDataEnroll => Get<Google.ProtocolBuffers.ByteString>();
            public Builder SetIconDataEnroll(Google.ProtocolBuffers.ByteString value) => Set(value);
            public string OneBenefitUrl => Get<string>();
            public Builder SetOneBenefitUrl(string value) => Set(value);
        }
    }

    public sealed class ServiceInformation : DescriptorMessage<ServiceInformation, ServiceInformation.Builder>
    {
        public BolServiceCapability BolServiceCapability => Get<BolServiceCapability>();
        public SubscriptionServiceCapability SubscriptionServiceCapability => Get<SubscriptionServiceCapability>();
        public BplusServiceCapability BplusServiceCapability => Get<BplusServiceCapability>();
        public string UpdatedDate => Get<string>();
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
            public string UpdatedDate => Get<string>();
            public Builder SetUpdatedDate(string value) => Set(value);
        }
    }
}
