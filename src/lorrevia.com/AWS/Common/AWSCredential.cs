/*
 * Packs an access key and a secret access key into one Base64 credential string and unpacks them
 * again. Encoding joins the two keys with BSTRX and encodes them with CryptoP2 under a GUID
 * string. It then prefixes 32 bytes of that GUID text and a 4-byte big-endian length, and encodes
 * the whole buffer with CryptoP1 under the class key before converting it to Base64.
 * SetCredentialString reverses those steps, so the string carries its own inner key.
 */
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.AWS.Common
{
    /// <summary>
    /// AWS用クレデンシャル情報クラス 
    /// </summary>
    public class AWSCredential
    {
        /// <summary>
        /// 暗号化キー
        /// </summary>
        private const string c_EncodeKey = "<ENCODE_KEY_PLACEHOLDER>";

        /// <summary>
		/// AccessKey  
		/// </summary>
        public string AccessKey { get;set; }

        /// <summary>
        /// SecretAccessKey   
        /// </summary>
        public string SecretAccessKey { get; set; }

        /// <summary>
        /// 直接指定用コンストラクター 
        /// </summary>
        /// <param name="inAccessKey">AWSのアクセスキー</param>
        /// <param name="inSecretAccessKey">シークレットアクセスキー</param>
        public AWSCredential(string inAccessKey, string inSecretAccessKey)
        {
            AccessKey = inAccessKey;
            SecretAccessKey = inSecretAccessKey;
        }

        /// <summary>
        /// GetCredentialString()によるクレデンシャル文字列による初期化用コンストラクター  
        /// </summary>
        /// <param name="inCredentialString">クレデンシャル文字列</param>
        public AWSCredential(string inCredentialString)
        {
            // Decodes at once, so a malformed string throws from the constructor rather than on
            // later use.
            CredentialString = inCredentialString;
        }

        /// <summary>
        /// クレデンシャル情報の読み書き
        /// </summary>
        public string CredentialString
        {
            get { 
                // Encodes afresh on every read with a new GUID.GetGUID value, so two reads of the
                // same keys can give different strings that decode to the same pair.
                return GetCredentialString(AccessKey, SecretAccessKey);
            }
            private set { 
                SetCredentialString(value, out string outAccessKey, out string outSecretAccessKey);
                AccessKey = outAccessKey;
                SecretAccessKey = outSecretAccessKey;
            }
        }

        /// <summary>
        /// クレデンシャル情報の取得 
        /// </summary>
        /// <param name="inAccessKey">AWSのアクセスキー</param>
        /// <param name="inSecretAccessKey">シークレットアクセスキー</param>
        /// <returns>クレデンシャル情報</returns>
        public static string GetCredentialString(string inAccessKey, string inSecretAccessKey)
        {
            //ランダムキー(32byte)＋長さ（4byte）＋ランダムキーで暗号化({アクセスキー＋シークレットアクセスキー}（nbyte）)

            string guidString = GUID.GetGUID();
            // Only the first 32 bytes of this UTF-8 text are stored, yet the full guidString keys
            // CryptoP2, and decoding uses those 32 bytes as the key. A round trip therefore needs
            // the GUID text to be exactly 32 UTF-8 bytes; fewer makes the copy below throw.
            byte[] guidBytesLen32 = ConvertMethod.String2UTF8Byte(guidString);

            byte[] credentialBytes = doGetCredential(guidString, inAccessKey, inSecretAccessKey);
            // Example: a 48-byte payload gives the length bytes 00 00 00 30 and a buffer of 32 + 4
            // + 48 = 84 bytes before the outer encoding.
            byte[] lengthBytesLen4 = ConvertMethod.Int2BigEndianBytes(credentialBytes.Length);

            byte[] convertBytes = new byte[32 + 4 + credentialBytes.Length];
            System.Array.Copy(guidBytesLen32, 0, convertBytes, 0, 32);
            System.Array.Copy(lengthBytesLen4, 0, convertBytes, 32, 4);
            System.Array.Copy(credentialBytes, 0, convertBytes, 36, credentialBytes.Length);

            CryptoP1 crypto = new CryptoP1(c_EncodeKey, c_EncodeKey, true);
            return ConvertMethod.Byte2Base64(crypto.Encode(convertBytes));
        }

        /// <summary>
        /// クレデンシャル情報取得 
        /// </summary>
        /// <param name="inKey">ランダムキー</param>
        /// <param name="inAccessKey">AWSのアクセスキー</param>
        /// <param name="inSecretAccessKey">シークレットアクセスキー</param>
        /// <returns>クレデンシャル情報</returns>
        private static byte[] doGetCredential(string inKey, string inAccessKey, string inSecretAccessKey)
        {
            // BSTRX（accesskey＋SEP＋SecretAccessKey）
            BSTRX bstr = new BSTRX(2);
            // Index 0 holds the access key and index 1 the secret. doSetCredential reads the same
            // positions back, so both sides must change together.
            bstr[0] = inAccessKey;
            bstr[1] = inSecretAccessKey;
            byte[] dValue = ConvertMethod.String2UTF8Byte(bstr.Plain);

            CryptoP2 crypto = new CryptoP2(inKey);
            return crypto.Encode(dValue);
        }

        /// <summary>
        /// 文字列からアクセスキー他の取得 
        /// </summary>
        /// <param name="inCredentialString">暗号化クレデンシャル文字列</param>
        /// <param name="outAccessKey">AWSのアクセスキー</param>
        /// <param name="outSecretAccessKey">シークレットアクセスキー</param>
        public static void SetCredentialString(string inCredentialString, out string outAccessKey, out string outSecretAccessKey)
        {
            //ランダムキー(32byte)＋長さ（4byte）＋ランダムキーで暗号化({アクセスキー＋シークレットアクセスキー}（nbyte）)

            byte[] credentialBytes = ConvertMethod.Base642Byte(inCredentialString);

            CryptoP1 crypt1 = new CryptoP1(c_EncodeKey, c_EncodeKey, true);
            byte[] convertBytes = crypt1.Decode(credentialBytes);

            // The buffer must hold the 32-byte key, the 4-byte length and at least one payload
            // byte. Anything of 36 bytes or fewer is rejected with a UserException.
            if (convertBytes.Length <= 36) { throw new UserException("CredentialString Decode Error(Too Short)"); }
            
            byte[] key = new byte[32];
            byte[] lengthBytesLen4 = new byte[4];

            System.Array.Copy(convertBytes, 0, key, 0, 32);
            System.Array.Copy(convertBytes, 32, lengthBytesLen4, 0, 4);

            string keyString = ConvertMethod.UTF8Byte2String(key);
            int len = ConvertMethod.BigEndianBytes2Int(lengthBytesLen4);

            byte[] credentialValueBytes = new byte[len];
            // The payload is taken from offset 36 for the stored length; any bytes after 36 + len
            // are ignored.
            System.Array.Copy(convertBytes, 36, credentialValueBytes, 0, len);
            doSetCredential(keyString, credentialValueBytes, out outAccessKey, out outSecretAccessKey);
        }

        /// <summary>
        /// 文字列からアクセスキー他の取得 
        /// </summary>
        /// <param name="inKey">ランダムキー</param>
        /// <param name="inCredentialBytes">暗号化クレデンシャル情報</param>
        /// <param name="outAccessKey">AWSのアクセスキー</param>
        /// <param name="outSecretAccessKey">シークレットアクセスキー</param>
        private static void doSetCredential(string inKey, byte[] inCredentialBytes, out string outAccessKey, out string outSecretAccessKey)
        {
            // BSTRX（accesskey＋SEP＋SecretAccessKey）

            //復号する
            CryptoP2 crypto = new CryptoP2(inKey);
            string credentialString = ConvertMethod.UTF8Byte2String(crypto.Decode(inCredentialBytes));

            //復号結果をデコード
            BSTRX bstr = new BSTRX(credentialString, BSTRX.StringStyle.Plain);

            outAccessKey = bstr[0];
            outSecretAccessKey = bstr[1];
        }
    }
}
