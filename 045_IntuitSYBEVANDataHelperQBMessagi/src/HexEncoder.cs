/*
 * Converts hex text into characters or bytes, two digits per unit, and leaves input that is not
 * well-formed hex alone.
 */
namespace Intuit.SYBEVAN.DataHelper.QBMessaging
{
    class HexEncoder
    {
        public static bool IsHexDigit(char c)
        {
            char c1 = char.ToLower(c);
            if ((('0' <= c1) && (c1 <= '9')) || (('a' <= c1) && (c1 <= 'f')))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns 0 to 15 for a hex digit of either case, so 'B' gives 11, and -1 for any other
        /// character.
        /// </summary>
        public static int HexToInt(char c)
        {
            int x = -1;
            if (IsHexDigit(c))
            {
                char c1 = char.ToLower(c);
                if ((c1 >= '0') && (c1 <= '9'))
                {
                    x = c1 - '0';
                }
                else
                {
                    x = c1 - 'a' + 10;
                }
            }

            return x;
        }

        /// <summary>
        /// True only for a non-empty, even-length string made wholly of hex digits; "abc" fails on
        /// its length and "0g" fails on the digit.
        /// </summary>
        public static bool IsHexFormat(string s)
        {
            if (s.Length == 0)
            {
                return false;
            }

            if (0 != (s.Length % 2))
            {
                return false;
            }

            for (int i = 0; i < s.Length; i++)
            {
                if (!IsHexDigit(s[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Text that fails IsHexFormat comes back unchanged; otherwise each pair becomes one
        /// character in the range 0 to 255, so "4142" gives "AB".
        /// </summary>
        public static string DecodeHexString(string s)
        {
            string s2 = "";

            if (!IsHexFormat(s))
            {
                return s;
            }

            for (int i = 0; i < s.Length; i += 2)
            {
                char c = (char)((HexToInt(s[i]) * 16) + HexToInt(s[i + 1]));
                s2 = s2.Insert(s2.Length, c.ToString());
            }

            return s2;
        }

        /// <summary>
        /// Returns an empty array for input that is not in hex format; "0aff" gives the bytes 10
        /// and 255.
        /// </summary>
        public static byte[] DecodeHexToBytes(string s)
        {
            if (!IsHexFormat(s))
            {
                return new byte[0];
            }

            byte[] decodedArr = new byte[s.Length / 2];
            for (int i = 0; i < s.Length; i += 2)
            {
                decodedArr[i / 2] = (byte)((HexToInt(s[i]) * 16) + HexToInt(s[i + 1]));
            }

            return decodedArr;
        }
    }
}
