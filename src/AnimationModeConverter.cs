/*
 * Turns XAML attribute strings into AnimationMode values for the enum's TypeConverter attribute;
 * CanConvertFrom accepts strings plus whatever the base converter accepts.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace ZalmeLor
{
    internal class AnimationModeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) ||
                   base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context,
                   CultureInfo culture, object value)
        {
            string text = value as string;

            switch (text)
            {
                case "Forward":
                    return AnimationMode.Forward;
                case "Backward":
                    return AnimationMode.Backward;
                // Matching is exact and case-sensitive, so "forward", an empty string or a
                // non-string value all yield None.
                default:
                    return AnimationMode.None;
            }
        }
    }
}
