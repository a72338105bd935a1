using System;

namespace Galrono.Annotations
{
    /// <summary>
    /// Marks a parameter that must not be null (code-analysis annotation only).
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Method | AttributeTargets.ReturnValue)]
    public sealed class NotNullAttribute : Attribute
    {
    }
}
