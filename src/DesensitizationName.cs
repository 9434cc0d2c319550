/*
 * Masks a name when passed as a format provider to string.Format: GetFormat hands back this object
 * as the ICustomFormatter, and Format routes each non-blank argument's text to HideName.
 */
using System;

namespace Torvoza.Kingshop.JDSafe
{
    public class DesensitizationName : IFormatProvider, ICustomFormatter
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

            return HideName(arg.ToString());
        }

        private string HideName(string name)
        {
            name = name.Trim();
            // Trimmed names of one character stay fully visible; longer ones lose only their first
            // character, so "abc" becomes "*bc".
            if (string.IsNullOrWhiteSpace(name) || name.Length < 2)
            {
                return name;
            }

            char[] valueChar = name.ToCharArray();
            valueChar[0] = '*';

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
