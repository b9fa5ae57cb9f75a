using System.Text;

namespace Cyrevio.Utils
{
    /// <summary>
    /// 下載檔案的解密 (WWWExtension.ExGetDecryptedJson / ExGetDecryptedText)
    /// </summary>
    /// <remarks>
    /// 這裡的patch server (stubs/GameServer) 送出的檔案沒有加密, 解密只把位元組還原成UTF-8文字
    /// </remarks>
    public static class EncryptionUtils
    {
        public static string DecryptText(byte[] data)
        {
            return Encoding.UTF8.GetString(data);
        }
    }
}
