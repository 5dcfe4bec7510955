/*
 * Small string and enum extensions: an emptiness check usable on null, indentation by prepended
 * spaces, and lookup of an enum member's Description attribute.
 */
using System;
using System.ComponentModel;

namespace Web.Framework.Common.Infrastructure.Extension
{
    public static class StringHelper
    {
        public static bool IsNullOrEmpty(this string str)
        {
            return string.IsNullOrEmpty(str);
        }
        public static string AddSpace(this string str, int space = 0)
        {
            // The loop includes both ends, so it adds space times five plus one spaces: 0 adds
            // one, 2 adds eleven, and a negative value adds none.
            space = space * 5;
            for (int i = 0; i <= space; i++)
            {
                str = " " + str;
            }
            return str;
        }

        public static string GetDescription(this Enum value)
        {
            var type = value.GetType();
            var name = Enum.GetName(type, value);
            if (name != null)
            {
                var field = type.GetField(name);
                if (field != null)
                {
                    var attr = Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) as DescriptionAttribute;
                    if (attr != null)
                    {
                        return attr.Description;
                    }
                }
            }
            // Null comes back when the value is not a single named member or when that member has
            // no Description attribute.
            return null;
        }
    }
}
