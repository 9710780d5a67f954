// Stand-in for Odin Inspector (Sirenix.OdinInspector): editor-only attributes with no behaviour.
using System;

namespace Sirenix.OdinInspector
{
    /// <summary>
    /// Attribute constructors here discard arguments that Odin's attributes keep as public members.
    /// </summary>
    public enum InfoMessageType { None, Info, Warning, Error }

    [AttributeUsage(AttributeTargets.All)]
    public class ReadOnlyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All)]
    public class ShowIfAttribute : Attribute { public ShowIfAttribute(string condition, object optionalValue = null) { } }

    [AttributeUsage(AttributeTargets.All)]
    public class HideIfAttribute : Attribute { public HideIfAttribute(string condition, object optionalValue = null) { } }

    [AttributeUsage(AttributeTargets.All)]
    public class EnableIfAttribute : Attribute { public EnableIfAttribute(string condition) { } }

    [AttributeUsage(AttributeTargets.All)]
    public class InfoBoxAttribute : Attribute { public InfoBoxAttribute(string message, InfoMessageType type = InfoMessageType.Info) { } }
}
