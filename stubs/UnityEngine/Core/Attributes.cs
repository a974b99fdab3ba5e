// Stand-in for the Unity engine (UnityEngine): the attributes scripts put on their classes and fields (no effect but SerializeField).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
}
