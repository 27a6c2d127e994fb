// Stand-in for the old protobuf port's ByteString (Google.ProtocolBuffers), handing on to
// Google.Protobuf's immutable byte string.
namespace Google.ProtocolBuffers
{
    public sealed class ByteString
    {
        private readonly Google.Protobuf.ByteString bytes;

        private ByteString(Google.Protobuf.ByteString bytes)
        {
            this.bytes = bytes;
        }

        public static ByteString Empty { get; } = new ByteString(Google.Protobuf.ByteString.Empty);

        public int Length => bytes.Length;

        public static ByteString CopyFrom(byte[] data) => new ByteString(Google.Protobuf.ByteString.CopyFrom(data));

        public byte[] ToByteArray() => bytes.ToByteArray();

        public override bool Equals(object obj) => obj is ByteString other && bytes.Equals(other.bytes);

        public override int GetHashCode() => bytes.GetHashCode();
    }
}
