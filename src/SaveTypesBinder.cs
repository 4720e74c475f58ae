using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;

/// <summary>
/// Lets the binary formatter read only the types that saves and scenario save strings hold: the game's own types,
/// the engine's vectors kept in them, primitives, strings, objects, and arrays and lists of these.
/// Any other type is refused with a SerializationException.
/// </summary>
public class SaveTypesBinder : SerializationBinder
{
    public override Type BindToType(string assemblyName, string typeName)
    {
        Type type = Type.GetType(typeName + ", " + assemblyName);
        if (type == null || !isAllowed(type))
            throw new SerializationException("A save may not hold the type " + typeName);
        return type;
    }

    static bool isAllowed(Type type)
    {
        if (type.IsArray)
            return isAllowed(type.GetElementType());
        if (type.IsGenericType)
            return type.GetGenericTypeDefinition() == typeof(List<>) && isAllowed(type.GetGenericArguments()[0]);

        return type.Assembly == typeof(SaveTypesBinder).Assembly || type == typeof(Vector2) || type == typeof(Vector3)
            || type.IsPrimitive || type == typeof(string) || type == typeof(object);
    }
}
