/*
 * Represents either the auto-detect option or one fixed document size; instances are built only by
 * the two factories.
 */
using Elravo.Common.Descriptor.Element;

namespace Elravo.UI.Core.ValueObjects
{
    /// <summary>
    /// 画面に出す原稿サイズ(自動検知か、決まったサイズ)
    /// </summary>
    public class UIDocumentSize
    {
        private UIDocumentSize(bool isAutoDetection, DocumentSize documentSize)
        {
            IsAutoDetection = isAutoDetection;
            DocumentSize = documentSize;
        }

        public bool IsAutoDetection { get; }

        public DocumentSize DocumentSize { get; }

        public static UIDocumentSize CreateAutoDetectionSize() => new UIDocumentSize(true, default(DocumentSize));

        public static UIDocumentSize CreateStandardSize(DocumentSize documentSize) => new UIDocumentSize(false, documentSize);

        /// <summary>
        /// All auto-detect instances are equal whatever DocumentSize holds; fixed sizes are equal
        /// when their DocumentSize values match, and never equal auto-detect.
        /// </summary>
        public override bool Equals(object obj) => obj is UIDocumentSize other && other.IsAutoDetection == IsAutoDetection && (IsAutoDetection || other.DocumentSize == DocumentSize);

        /// <summary>
        /// Auto-detect hashes to -1 and a fixed size to its enum value, so equal objects share a
        /// hash.
        /// </summary>
        public override int GetHashCode() => IsAutoDetection ? -1 : (int)DocumentSize;
    }
}
