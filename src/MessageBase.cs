using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

/// <summary>
/// Base of the protobuf-style message and record classes. Each subclass declares its own reader
/// taking (BinaryReader, int remaining) under its own name (Deserialize, MergeFrom, ReadFields,
/// ReadFrom, Decode); the base finds that reader once per type and hands it the stream, so a
/// table or a packet can be read without knowing the concrete class.
/// </summary>
public abstract class MessageBase
{
    private static readonly Dictionary<Type, MethodInfo> readers = new Dictionary<Type, MethodInfo>();

    /// <summary>
    /// Reads size bytes of fields from reader into this message through the subclass's reader.
    /// </summary>
    public void __na389bba635cf807a0275be8a(BinaryReader reader, int size)
    {
        MethodInfo method = FindReader(GetType());
        if (method == null)
        {
            throw new InvalidOperationException(GetType().FullName + " has no (BinaryReader, int) reader");
        }
        try
        {
            method.Invoke(this, new object[] { reader, size });
        }
        catch (TargetInvocationException e)
        {
            throw e.InnerException ?? e;
        }
    }

    private static MethodInfo FindReader(Type type)
    {
        MethodInfo found;
        lock (readers)
        {
            if (readers.TryGetValue(type, out found))
            {
                return found;
            }
        }
        // The most derived declaration wins, so a subclass of a message reads its own fields.
        for (Type t = type; t != null && t != typeof(MessageBase) && found == null; t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 2 && ps[0].ParameterType == typeof(BinaryReader) && ps[1].ParameterType == typeof(int)
                    && m.ReturnType == typeof(void))
                {
                    found = m;
                    break;
                }
            }
        }
        lock (readers)
        {
            readers[type] = found;
        }
        return found;
    }
}
