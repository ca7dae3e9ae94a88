/*
 * Reads typed values by position from a list of response strings. Each reader returns false for an
 * index at or past the end or for text that is not an Int32.
 */
using System;
using System.Collections.Generic;

namespace LanmeRia
{
    class CustomActionHelper
    {
        public CustomActionHelper()
        {
        }

        /// <summary>
        /// "1" and "-2" give true and "0" gives false; "yes" fails and leaves value as it was.
        /// </summary>
        public static bool GetBooleanValue(List<string> responseItems, int index, ref bool value)
        {
            if (responseItems.Count <= index)
                return false;

            int intValue = 0;
            if (!Int32.TryParse(responseItems[index], out intValue))
                return false;

            value = (intValue != 0);
            return true;
        }

        public static bool GetIntegerValue(List<string> responseItems, int index, ref int value)
        {
            if (responseItems.Count <= index)
                return false;

            // On a parse failure TryParse writes 0 into value, so unlike the Boolean reader this
            // one changes the caller's variable.
            if (Int32.TryParse(responseItems[index], out value))
                return true;

            return false;
        }
    }
}
