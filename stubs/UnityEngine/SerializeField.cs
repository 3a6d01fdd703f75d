// Stands in for the Unity engine: UnityEngine.SerializeField, which makes Instantiate copy a
// non-public field as it copies public ones.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
