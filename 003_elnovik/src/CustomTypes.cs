/*
 * Converts DateTime and AccountHead values to and from byte arrays. Each Serialize_ method takes a
 * boxed object, and each Deserialize_ method reads back the exact layout its partner writes.
 * Integers go through BitConverter, so byte order follows the machine's endianness and both ends
 * must share it.
 */
namespace elnovik {
    public static class CustomTypes {

        public static byte[] Serialize_DateTime(object customobject) {
            // Only Ticks is written, so the DateTimeKind is lost and Deserialize_DateTime rebuilds
            // an Unspecified value.
            System.DateTime dt = (System.DateTime)customobject;
            System.IO.MemoryStream outputStream = new System.IO.MemoryStream(8);
            outputStream.Write(System.BitConverter.GetBytes(dt.Ticks), 0, 8);
            // Return the byte array
            return outputStream.ToArray();
        }

        /// <summary>
        /// 序列化接口函数
        /// </summary>
        /// <param name="bytes">The bytes as a byte[].</param>
        /// <returns>The deserialized DateTime.</returns>
        public static object Deserialize_DateTime(byte[] bytes) {
            return new System.DateTime(System.BitConverter.ToInt64(bytes, 0));
        }


        public static byte[] Serialize_AccountHead(object customobject) {
            AccountHead ah = (AccountHead)customobject;
            // Layout: bytes 0-3 hold id, 4-11 the logoffTime ticks, 12-15 accountState, and 16
            // onward the nickname with no length prefix, so the nickname must stay last.
            System.IO.MemoryStream output = new System.IO.MemoryStream(100);
            output.Write(System.BitConverter.GetBytes(ah.id), 0, 4);
            output.Write(System.BitConverter.GetBytes(ah.logoffTime.Ticks), 0, 8);
            output.Write(System.BitConverter.GetBytes((int)ah.accountState), 0, 4);
            byte[] _nickname = System.Text.Encoding.Default.GetBytes(ah.nickname);
            output.Write(_nickname, 0, _nickname.Length);
            return output.ToArray();
        }
        public static object Deserialize_AccountHead(byte[] bytes) {
            AccountHead ah = new AccountHead(System.BitConverter.ToUInt32(bytes, 0));
            ah.logoffTime = new System.DateTime(System.BitConverter.ToInt64(bytes, 4));
            ah.accountState = (Account.AccountState)System.BitConverter.ToInt32(bytes, 12);
            // Everything past the 16-byte header is the nickname, so an input of exactly 16 bytes
            // gives an empty name; a shorter input already fails at the BitConverter reads above.
            byte[] _nickname = new byte[bytes.Length - 16];
            System.Array.Copy(bytes, 16, _nickname, 0, bytes.Length - 16);
            ah.nickname = System.Text.Encoding.Default.GetString(_nickname);
            return ah;
        }
    }
}
