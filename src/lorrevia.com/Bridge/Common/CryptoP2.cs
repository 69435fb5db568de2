/*
 * Encrypts and decrypts byte arrays with AES. Key and IV both come from PBKDF2 over the given
 * string and a fixed salt. The same string therefore always gives the same key and IV, so bytes
 * from Encode of one instance can be read by Decode of another instance built from that string.
 * Each call makes a new transform and disposes it after one TransformFinalBlock.
 */
namespace lorrevia.com.Bridge.Common {
  using System.Security.Cryptography;
  using System.Text;

  /// <summary>
  /// AES-256-CBC with key and IV derived from one string (PBKDF2, 1000 rounds).
  /// </summary>
  public class CryptoP2 {
    private static readonly byte[] s_Salt = Encoding.ASCII.GetBytes("lorrevia.com.Bridge.CryptoP2");

    public CryptoP2(string inKey) {
      m_Aes = Aes.Create();
      using (Rfc2898DeriveBytes derive = new Rfc2898DeriveBytes(inKey, s_Salt, 1000)) {
        // The key takes the first 32 derived bytes and the IV the next 16, so changing this order
        // changes both.
        m_Aes.Key = derive.GetBytes(32);
        m_Aes.IV = derive.GetBytes(16);
      }
    }

    public byte[] Encode(byte[] inBytes) {
      return Transform(m_Aes.CreateEncryptor(), inBytes);
    }

    public byte[] Decode(byte[] inBytes) {
      return Transform(m_Aes.CreateDecryptor(), inBytes);
    }

    internal static byte[] Transform(ICryptoTransform inTransform, byte[] inBytes) {
      using (inTransform) {
        return inTransform.TransformFinalBlock(inBytes, 0, inBytes.Length);
      }
    }

    private Aes m_Aes;
  }
}
