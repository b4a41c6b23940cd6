// Stand-in of Unity's Unity.Collections namespace, for running this project without Unity.
using System;

namespace Unity.Collections
{
    /// <summary>Marks a field as read-only data; has no effect here.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter)]
    public sealed class ReadOnlyAttribute : Attribute { }
}
