// Stand-in for the maker's descriptor element messages (Elravo.Common.Descriptor.Element): the parts that scan, print and save settings are built from.
using System.Collections.Generic;

namespace Elravo.Common.Descriptor.Element
{
    public sealed class DropOutCustomColor : DescriptorMessage<DropOutCustomColor, DropOutCustomColor.Builder>
    {
        public int Red => Get<int>();
        public int Green => Get<int>();
        public int Blue => Get<int>();
        public int Level => Get<int>();
        public bool KeepDarkColor => Get<bool>();

        public sealed class Builder : BuilderBase
        {
            public int Red => Get<int>();
            public Builder SetRed(int value) => Set(value);
            public int Green => Get<int>();
            public Builder SetGreen(int value) => Set(value);
            public int Blue => Get<int>();
            public Builder SetBlue(int value) => Set(value);
            public int Level => Get<int>();
            public Builder SetLevel(int value) => Set(value);
            public bool KeepDarkColor => Get<bool>();
            public Builder SetKeepDarkColor(bool value) => Set(value);
        }
    }
}
