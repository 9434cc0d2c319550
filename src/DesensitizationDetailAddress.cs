/*
 * Masks an address when used as a format provider: string.Format asks GetFormat for an
 * ICustomFormatter, receives this object, and each argument then goes through Format and
 * HideAddress.
 */
using System;

namespace Torvoza.Kingshop.JDSafe
{
    public class DesensitizationDetailAddress : IFormatProvider, ICustomFormatter
    {
        /// <summary>
        /// Ignores the format string; null returns null, blank text is returned untouched, anything
        /// else is trimmed and masked.
        /// </summary>
        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            if (arg == null)
            {
                return null;
            }
            else if (string.IsNullOrWhiteSpace(arg.ToString()))
            {
                return arg.ToString();
            }

            return HideAddress(arg.ToString());
        }

        private string HideAddress(string address)
        {
            address = address.Trim();
            int len = address.Length;
            if (address.Length < 4)
            {
                return address;
            }

            // Keeps the first third, at most 8 characters: a 12-character address shows 4, a
            // 30-character one shows 8.
            int visibleLength = len / 3;
            if (visibleLength > 8)
            {
                visibleLength = 8;
            }

            char[] valueChar = address.ToCharArray();

            for (int i = visibleLength; i < len; i++)
            {
                valueChar[i] = '*';
            }

            return new string(valueChar);
        }

        public object GetFormat(Type formatType)
        {
            if (formatType == typeof(ICustomFormatter))
            {
                return this;
            }

            return null;
        }
    }
}
