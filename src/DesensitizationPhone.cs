/*
 * Masks phone numbers when given as a format provider: GetFormat returns this object as the
 * ICustomFormatter, and Format sends non-blank arguments to HideMobile after ToString.
 */
using System;

namespace Torvoza.Kingshop.JDSafe
{
    public class DesensitizationPhone : IFormatProvider, ICustomFormatter
    {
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

            return HideMobile(arg.ToString());
        }

        private string HideMobile(string mobile)
        {
            mobile = mobile.Trim();
            // Below 8 characters after trimming, the number is returned as is, which also keeps
            // the indexes below from going negative.
            if (string.IsNullOrWhiteSpace(mobile) || mobile.Length < 8)
            {
                return mobile;
            }

            char[] valueChar = mobile.ToCharArray();

            // Stars the four characters just before the last four: "13812345678" becomes
            // "138****5678", and an 8-character value loses its first four.
            for (int i = 0; i < 4; i++)
            {
                valueChar[mobile.Length - 5 - i] = '*';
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
