/*
 * Limits deserialization to Template: BindToType compares only the full type name, ignores the
 * assembly name, and throws a SerializationException naming any other type.
 */
using System;
using System.Runtime.Serialization;

namespace MinoTia.aFine.Templates
{
    /// <summary>
    /// 从管道读回时只认模板类型,别的类型一律拒绝
    /// </summary>
    public class TemplateBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(Template).FullName)
            {
                return typeof(Template);
            }
            throw new SerializationException(typeName);
        }
    }
}
