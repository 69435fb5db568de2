namespace lorrevia.com.AWS.Common {
    using lorrevia.com.Bridge.Common;
    using System;

    /// <summary>
    /// Packs an access key pair into a single encoded string and unpacks it again.
    /// </summary>
    public class AWSCredential {
        private const string c_EncodeKey = "YOUR_ENCODE_KEY_HERE";

        public string AccessKey { get; set; }

        public string SecretAccessKey { get; set; }

        public AWSCredential(string inAccessKey, string inSecretAccessKey) {
            this.AccessKey = inAccessKey;
            this.SecretAccessKey = inSecretAccessKey;
        }

        public AWSCredential(string inCredentialString) {
            this.CredentialString = inCredentialString;
        }

        public string CredentialString {
            get {
                return GetCredentialString(this.AccessKey, this.SecretAccessKey);
            }
            private set {
                string v_AccessKey;
                string v_SecretAccessKey;
                SetCredentialString(value, out v_AccessKey, out v_SecretAccessKey);
                this.AccessKey = v_AccessKey;
                this.SecretAccessKey = v_SecretAccessKey;
            }
        }

        /// <summary>
        /// Layout before the outer encoding is 32 key bytes, then a 4-byte big-endian length, then
        /// the inner payload. For example, a 50-byte payload gives an 86-byte buffer.
        /// </summary>
        public static string GetCredentialString(string inAccessKey, string inSecretAccessKey) {
            // A fresh key is made on every call, so the same pair encodes to a different string
            // each time.
            string v_Key = GUID.GetGUID();
            byte[] v_KeyBytes = ConvertMethod.String2UTF8Byte(v_Key);

            byte[] v_CredentialBytes = doGetCredential(v_Key, inAccessKey, inSecretAccessKey);
            byte[] v_LengthBytes = ConvertMethod.Int2BigEndianBytes(v_CredentialBytes.Length);

            byte[] v_SecrtetBytes = new byte[32 + 4 + v_CredentialBytes.Length];
            // Exactly 32 bytes of the key are copied, so its UTF-8 form must be at least 32 bytes
            // long.
            Array.Copy(v_KeyBytes, 0, v_SecrtetBytes, 0, 32);
            Array.Copy(v_LengthBytes, 0, v_SecrtetBytes, 32, 4);
            Array.Copy(v_CredentialBytes, 0, v_SecrtetBytes, 36, v_CredentialBytes.Length);

            CryptoP1 v_CryptoP1 = new CryptoP1(c_EncodeKey, c_EncodeKey, true);
            byte[] v_SecrtetBase64Bytes = v_CryptoP1.Encode(v_SecrtetBytes);
            return ConvertMethod.Byte2Base64(v_SecrtetBase64Bytes);
        }

        private static byte[] doGetCredential(string inKey, string inAccessKey, string inSecretAccessKey) {
            BSTRX v_BSTRX = new BSTRX(2);
            v_BSTRX[0] = inAccessKey;
            v_BSTRX[1] = inSecretAccessKey;

            byte[] v_CredentialBytes = ConvertMethod.String2UTF8Byte(v_BSTRX.Plain);

            CryptoP2 v_CryptoP2 = new CryptoP2(inKey);
            byte[] v_Return = v_CryptoP2.Encode(v_CredentialBytes);
            return v_Return;
        }

        /// <summary>
        /// Reverses GetCredentialString by stripping the outer layer, reading the header, then
        /// decoding the inner payload with the embedded key.
        /// </summary>
        public static void SetCredentialString(string inCredentialString, out string outAccessKey, out string outSecretAccessKey) {
            byte[] v_CredentialBytes = ConvertMethod.Base642Byte(inCredentialString);
            CryptoP1 v_CryptoP1 = new CryptoP1(c_EncodeKey, c_EncodeKey, true);
            byte[] v_SecrtetBytes = v_CryptoP1.Decode(v_CredentialBytes);
            // Anything of 36 bytes or fewer holds only the header or less, so there is no payload
            // to decode.
            if (v_SecrtetBytes.Length <= 36) {
                throw new UserException("CredentialString Decode Error(Too Short)");
            }
            byte[] v_KeyBytes = new byte[32];
            byte[] v_LengthBytes = new byte[4];
            Array.Copy(v_SecrtetBytes, 0, v_KeyBytes, 0, 32);
            Array.Copy(v_SecrtetBytes, 32, v_LengthBytes, 0, 4);
            string v_Key = ConvertMethod.UTF8Byte2String(v_KeyBytes);
            // The stored length decides how many bytes are copied from offset 36; a value larger
            // than the remaining buffer makes Array.Copy throw.
            int v_Length = ConvertMethod.BigEndianBytes2Int(v_LengthBytes);
            byte[] v_SecretBytes = new byte[v_Length];
            Array.Copy(v_SecrtetBytes, 36, v_SecretBytes, 0, v_Length);

            doSetCredential(v_Key, v_SecretBytes, out outAccessKey, out outSecretAccessKey);
        }

        private static void doSetCredential(string inKey, byte[] inCredentialBytes, out string outAccessKey, out string outSecretAccessKey) {
            CryptoP2 v_CryptoP2 = new CryptoP2(inKey);
            byte[] v_DecodeBytes = v_CryptoP2.Decode(inCredentialBytes);

            BSTRX v_BSTRX = new BSTRX(ConvertMethod.UTF8Byte2String(v_DecodeBytes), BSTRX.StringStyle.Plain);
            outAccessKey = v_BSTRX[0];
            outSecretAccessKey = v_BSTRX[1];
        }
    }
}
