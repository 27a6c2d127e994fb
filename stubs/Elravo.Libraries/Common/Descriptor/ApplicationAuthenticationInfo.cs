// Stand-in for the maker's consent record message (Elravo.Common.Descriptor.Application), in the
// old protobuf port's message + Builder form; the wire format is written and read by Google.Protobuf.
using System.IO;
using Google.Protobuf;

namespace Elravo.Common.Descriptor.Application
{
    /// <summary>What the user agreed to: the licence and privacy policy versions and the improvement program.</summary>
    public sealed class ApplicationAuthenticationInfo
    {
        public int EulaVersion { get; private set; }
        public int PrivacyPolicyVersion { get; private set; }
        public bool ImprovementProgramAgreed { get; private set; }

        public static Builder CreateBuilder() => new Builder();

        public void WriteTo(Stream output)
        {
            var coded = new CodedOutputStream(output, true);
            if (EulaVersion != 0)
            {
                coded.WriteTag(1, WireFormat.WireType.Varint);
                coded.WriteInt32(EulaVersion);
            }
            if (PrivacyPolicyVersion != 0)
            {
                coded.WriteTag(2, WireFormat.WireType.Varint);
                coded.WriteInt32(PrivacyPolicyVersion);
            }
            if (ImprovementProgramAgreed)
            {
                coded.WriteTag(3, WireFormat.WireType.Varint);
                coded.WriteBool(ImprovementProgramAgreed);
            }
            coded.Flush();
        }

        public sealed class Builder
        {
            private ApplicationAuthenticationInfo result = new ApplicationAuthenticationInfo();

            public Builder SetEulaVersion(int value) { result.EulaVersion = value; return this; }
            public Builder SetPrivacyPolicyVersion(int value) { result.PrivacyPolicyVersion = value; return this; }
            public Builder SetImprovementProgramAgreed(bool value) { result.ImprovementProgramAgreed = value; return this; }

            /// <summary>Reads the fields of a serialized message; unknown fields are skipped.</summary>
            public Builder MergeFrom(Stream input)
            {
                var coded = new CodedInputStream(input, true);
                uint tag;
                while ((tag = coded.ReadTag()) != 0)
                {
                    switch (WireFormat.GetTagFieldNumber(tag))
                    {
                        case 1: result.EulaVersion = coded.ReadInt32(); break;
                        case 2: result.PrivacyPolicyVersion = coded.ReadInt32(); break;
                        case 3: result.ImprovementProgramAgreed = coded.ReadBool(); break;
                        default: coded.SkipLastField(); break;
                    }
                }
                return this;
            }

            public ApplicationAuthenticationInfo Build()
            {
                var built = result;
                // After Build this builder starts over from an empty message, so later Set calls
                // build on defaults, not on the values just built; a builder of the old protobuf
                // port does not go back to empty after Build.
                result = new ApplicationAuthenticationInfo();
                return built;
            }
        }
    }
}
