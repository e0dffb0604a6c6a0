// Stand-in for Unity's script attributes (SerializeField, Header, HideInInspector, RequireComponent, CreateAssetMenu, Range...).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Marker attributes with Unity's names and targets that carry only their constructor values.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string a_header) { header = a_header; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min, max;
        public RangeAttribute(float a_min, float a_max) { min = a_min; max = a_max; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type a_type) { m_Type0 = a_type; }
        public RequireComponent(Type a_type, Type a_type2) { m_Type0 = a_type; m_Type1 = a_type2; }
        public RequireComponent(Type a_type, Type a_type2, Type a_type3) { m_Type0 = a_type; m_Type1 = a_type2; m_Type2 = a_type3; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
        public string fileName { get; set; }
        public int order { get; set; }
    }
}
