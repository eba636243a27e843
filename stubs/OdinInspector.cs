// Stand-in for Sirenix.OdinInspector, an editor add-on that no package serves, not the add-on itself:
// its two attributes, which only mark inspector buttons and enum fields here.
using System;

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ButtonAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class EnumToggleButtonsAttribute : Attribute
    {
    }
}
