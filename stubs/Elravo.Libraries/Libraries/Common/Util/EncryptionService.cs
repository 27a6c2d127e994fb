// Stand-in for the maker's encryption helper (Elravo.Libraries.Common.Util): text encrypted for the
// current Windows user with the data protection API, so only that user on this machine reads it back.
using System.Security.Cryptography;
using System.Text;

namespace Elravo.Libraries.Common.Util
{
    public interface IEncryptionService
    {
        byte[] Encrypt(string text);

        /// <summary>The text of encrypted data; null for no data.</summary>
        string Decrypt(byte[] data);
    }

    public class EncryptionService : IEncryptionService
    {
        private static readonly byte[] Entropy = Encoding.UTF8.GetBytes("Elravo.Libraries.Common.Util.EncryptionService");

        public byte[] Encrypt(string text)
        {
            return ProtectedData.Protect(Encoding.UTF8.GetBytes(text ?? string.Empty), Entropy, DataProtectionScope.CurrentUser);
        }

        public string Decrypt(byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                return null;
            }
            return Encoding.UTF8.GetString(ProtectedData.Unprotect(data, Entropy, DataProtectionScope.CurrentUser));
        }
    }
}
