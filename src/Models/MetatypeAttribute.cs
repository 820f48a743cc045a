using System;

namespace WebApi.Models
{
    /// <summary>
    /// Marker attribute with no members.
    /// </summary>
    internal class MetatypeAttribute : Attribute
    {
    }
}
