/*
 * Maps a device's one-byte product code, as reported in DeviceRevision, to a display name, and
 * tests whether a code is one particular product. Both the names and the tests rely on the enum
 * values 8 through 12.
 */
namespace Dalvanix.WASUP
{
    public static class DeviceProductCode
    {
        /// <summary>
        /// Only DataBoss is numbered explicitly and the rest follow in order, so DataHead is 9 and
        /// DataPocket is 12, matching the switch below.
        /// </summary>
        public enum ProductCode { DataBoss = 8, DataHead, DataLink, DataHop, DataPocket };
        public static string ToString(byte ProdCode)
        {
            string prodCodeStr = "Unknown Product Code " + ProdCode.ToString();
            switch (ProdCode)
            {
                case 8:
                    prodCodeStr = "DATA Boss";
                    break;
                case 9:
                    prodCodeStr = "DATA Head";
                    break;
                case 10:
                    prodCodeStr = "DATA Link";
                    break;
                case 11:
                    prodCodeStr = "DATA Hop";
                    break;
                case 12:
                    prodCodeStr = "DATA Pocket";
                    break;
                // Any code outside 8 to 12 produces this text with its decimal value; for example,
                // 20 gives "Unknown Product Code: 20".
                default:
                    prodCodeStr = "Unknown Product Code: " + ProdCode.ToString();
                    break;
            }
            return prodCodeStr;
        }
        /// <summary>
        /// Each test casts the enum member to byte and compares exactly; for example, 10 is a
        /// DataLink.
        /// </summary>
        public static bool IsDataLink(byte ProdCode)
        {
            if (ProdCode == (byte)ProductCode.DataLink)
                return true;
            return false;
        }
        public static bool IsDataBoss(byte ProdCode)
        {
            if (ProdCode == (byte)ProductCode.DataBoss)
                return true;
            return false;
        }
        public static bool IsDataHead(byte ProdCode)
        {
            if (ProdCode == (byte)ProductCode.DataHead)
                return true;
            return false;
        }
        public static bool IsDataHop(byte ProdCode)
        {
            if (ProdCode == (byte)ProductCode.DataHop)
                return true;
            return false;
        }
        public static bool IsDataPocket(byte ProdCode)
        {
            if (ProdCode == (byte)ProductCode.DataPocket)
                return true;
            return false;
        }
    }
}
