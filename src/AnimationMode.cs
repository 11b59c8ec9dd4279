/*
 * Animation choice for view navigation, parseable from XAML strings.
 */
using System.ComponentModel;

namespace ZalmeLor
{
    [TypeConverter(typeof(AnimationModeConverter))]
    public enum AnimationMode
    {
        None,
        Forward,
        Backward
    }
}
