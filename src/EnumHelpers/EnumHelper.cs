/*
 * Converts enum values to and from display text taken from their DescriptionAttribute, using the
 * member name when none is present. Parsing compares the text with each value's description from
 * GetDescription, and falls back to Enum.Parse only when none match.
 */
namespace EnumHelpers
{
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    
    internal sealed class EnumHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private EnumHelper()
        {
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.String GetDescription(System.Enum value)
        {
            // Reads the attribute from the field named by the value, ignoring inherited
            // attributes.
            DescriptionAttribute[] attributes = (DescriptionAttribute[])value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (attributes.Length == 0)
            {
                return value.ToString();
            }
            return attributes[0].Description;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Object ParseEnum(System.Type type, System.Object text)
        {
            // Matching here is case-sensitive.
            return
                EnumHelper.ParseEnumByDescription(type, text, false);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Object ParseEnumByDescription(System.Type type, System.Object text, System.Boolean ignoreCase)
        {
            if (ignoreCase)
            {
                // Lowercasing both sides here and below makes the comparison case-insensitive.
                text = ((System.String)text).ToLower();
            }
            // The first value in GetValues order whose description matches is returned.
            foreach (System.Enum item in System.Enum.GetValues(type))
            {
                System.String description = GetDescription(item);
                if (ignoreCase)
                {
                    description = description.ToLower();
                }
                if (description == (System.String)text)
                {
                    return item;
                }
            }
            // Enum.Parse throws if the text is neither a member name nor a number.
            return
                System.Enum.Parse(type, (System.String)text, ignoreCase);
        }
    }
}
