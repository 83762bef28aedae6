namespace QBXLAdinManaged
{
    internal static partial class RegAccess
    {
        /// <summary>
        /// Reads value szValueName of the open key lhKey into vValue (a string for REG_SZ, an int for REG_DWORD);
        /// returns the status, -1 for another value type. vValue is left as it is when the value can't be read.
        /// </summary>
        public static int QueryValueEx(int lhKey, string szValueName, ref object vValue)
        {
            int cch = 0;
            int lType = 0;
            // The first call gives the value's type and size only.
            int lrc = RegQueryValueExNULL(lhKey, ref szValueName, 0, ref lType, 0, ref cch);
            if (lrc != ERROR_NONE)
            {
                return lrc;
            }

            switch (lType)
            {
                case REG_SZ:
                    string sValue = new string('\0', cch);
                    lrc = RegQueryValueExString(lhKey, ref szValueName, 0, ref lType, ref sValue, ref cch);
                    if (lrc == ERROR_NONE)
                    {
                        // cch counts the terminating NUL.
                        vValue = cch > 0 ? sValue.Substring(0, cch - 1) : "";
                    }
                    break;
                case REG_DWORD:
                    int lValue = 0;
                    lrc = RegQueryValueExLong(lhKey, ref szValueName, 0, ref lType, ref lValue, ref cch);
                    if (lrc == ERROR_NONE)
                    {
                        vValue = lValue;
                    }
                    break;
                default:
                    lrc = -1;
                    break;
            }
            return lrc;
        }
    }
}
