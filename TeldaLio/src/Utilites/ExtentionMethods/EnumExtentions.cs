/*
 * Reads attribute T from the enum member named by the value's ToString; First throws when no
 * member has that name, such as for an undefined value.
 */
using System;
using System.Linq;
using System.Reflection;

namespace TeldaLio.Utilites.ExtentionMethods
{
    public static class EnumExtentions
    {
        public static T GetAttribute<T>(this Enum enumValue) where T : Attribute
        {
            return enumValue.GetType()
                            .GetMember(enumValue.ToString())
                            .First()
                            .GetCustomAttribute<T>();
        }
    }
}
