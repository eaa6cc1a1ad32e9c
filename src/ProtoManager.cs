using System;
using System.Reflection;
using System.Runtime.InteropServices;

/// <summary>
/// Converts protocol messages ([StructLayout(Sequential, Pack = 1)] structs and classes) to and
/// from their wire bytes.
/// </summary>
public class ProtoManager
{
    /// <summary>
    /// An array field shorter than its ByValArray size (or null) is sent padded with zeros to that
    /// size, in nested structs too.
    /// </summary>
    public static byte[] StructToBytes(object obj)
    {
        obj = PadArrays(obj);
        int size = Marshal.SizeOf(obj);
        byte[] bytes = new byte[size];
        IntPtr ptr = Marshal.AllocHGlobal(size);
        try
        {
            Marshal.StructureToPtr(obj, ptr, false);
            Marshal.Copy(ptr, bytes, 0, size);
        }
        finally
        {
            Marshal.FreeHGlobal(ptr);
        }
        return bytes;
    }

    /// <summary>
    /// 从 offset 处读出 type 类型的消息；数据不足时缺少的字节按 0 处理
    /// </summary>
    public static object BytesToStruct(byte[] bytes, int offset, Type type)
    {
        int size = Marshal.SizeOf(type);
        IntPtr ptr = Marshal.AllocHGlobal(size);
        try
        {
            byte[] buffer = new byte[size];
            Array.Copy(bytes, offset, buffer, 0, Math.Max(0, Math.Min(size, bytes.Length - offset)));
            Marshal.Copy(buffer, 0, ptr, size);
            return Marshal.PtrToStructure(ptr, type);
        }
        finally
        {
            Marshal.FreeHGlobal(ptr);
        }
    }

    /// <summary>
    /// Returns obj (a boxed struct is padded in its box) with every ByValArray field at its full
    /// size, and the structs inside padded the same way.
    /// </summary>
    private static object PadArrays(object obj)
    {
        foreach (FieldInfo f in obj.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            MarshalAsAttribute attr = f.GetCustomAttribute<MarshalAsAttribute>();
            if (attr != null && attr.Value == UnmanagedType.ByValArray && f.FieldType.IsArray)
            {
                Array value = (Array)f.GetValue(obj);
                Type element = f.FieldType.GetElementType();
                if (value == null || value.Length < attr.SizeConst)
                {
                    Array padded = Array.CreateInstance(element, attr.SizeConst);
                    if (value != null)
                    {
                        Array.Copy(value, padded, value.Length);
                    }
                    f.SetValue(obj, value = padded);
                }
                if (IsStruct(element))
                {
                    for (int i = 0; i < value.Length; i++)
                    {
                        value.SetValue(PadArrays(value.GetValue(i)), i);
                    }
                }
            }
            else if (IsStruct(f.FieldType))
            {
                f.SetValue(obj, PadArrays(f.GetValue(obj)));
            }
        }
        return obj;
    }

    private static bool IsStruct(Type type)
    {
        return type.IsValueType && !type.IsPrimitive && !type.IsEnum;
    }
}
