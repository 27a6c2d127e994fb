// Stand-in for the maker's file conversion option messages (Elravo.Common.Descriptor.Converter).
using System.Collections.Generic;

namespace Elravo.Common.Descriptor.Converter
{
    public sealed class CSDKParam : DescriptorMessage<CSDKParam, CSDKParam.Builder>
    {
        public bool IsSearchable => Get<bool>();
        public IList<string> OCRLanguagesList => GetList<string>();
        public int OCRLanguagesCount => OCRLanguagesList.Count;

        public sealed class Builder : BuilderBase
        {
            public bool IsSearchable => Get<bool>();
            public Builder SetIsSearchable(bool value) => Set(value);
            public IList<string> OCRLanguagesList => GetList<string>();
            public int OCRLanguagesCount => OCRLanguagesList.Count;
            public Builder AddOCRLanguages(string value) => Add(value);
            public Builder AddRangeOCRLanguages(IEnumerable<string> values) => AddRange(values);
            public Builder SetOCRLanguages(int index, string value) => SetAt(index, value);
            public Builder ClearOCRLanguages() => Clear();
        }
    }
}
