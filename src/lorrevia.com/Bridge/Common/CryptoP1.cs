namespace lorrevia.com.Bridge.Common {
  using System.Security.Cryptography;
  using System.Text;

  /// <summary>
  /// AES-256-CBC with the key hashed from inKey (SHA-256) and the IV from inIV (MD5).
  /// </summary>
  public class CryptoP1 {
    /// <param name="inPKCS7Padding">true: PKCS7 padding; false: zero padding</param>
    public CryptoP1(string inKey, string inIV, bool inPKCS7Padding) {
      m_Aes = Aes.Create();
      using (SHA256 sha = SHA256.Create()) {
        m_Aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(inKey));
      }
      using (MD5 md5 = MD5.Create()) {
        m_Aes.IV = md5.ComputeHash(Encoding.UTF8.GetBytes(inIV));
      }
      m_Aes.Padding = inPKCS7Padding ? PaddingMode.PKCS7 : PaddingMode.Zeros;
    }

    public byte[] Encode(byte[] inBytes) {
      return CryptoP2.Transform(m_Aes.CreateEncryptor(), inBytes);
    }

    public byte[] Decode(byte[] inBytes) {
      return CryptoP2.Transform(m_Aes.CreateDecryptor(), inBytes);
    }

    private Aes m_Aes;
  }
}
