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
    /// A byte[] field shorter than its ByValArray size (or null) is sent padded with zeros to that
    /// size.
    /// </summary>
    public static byte[] StructToBytes(object obj)
    {
        PadArrays(obj);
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

    private static void PadArrays(object obj)
    {
        foreach (FieldInfo f in obj.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            MarshalAsAttribute attr = f.GetCustomAttribute<MarshalAsAttribute>();
            if (attr == null || attr.Value != UnmanagedType.ByValArray || !f.FieldType.IsArray)
            {
                continue;
            }
            Array value = (Array)f.GetValue(obj);
            if (value == null || value.Length < attr.SizeConst)
            {
                Array padded = Array.CreateInstance(f.FieldType.GetElementType(), attr.SizeConst);
                if (value != null)
                {
                    Array.Copy(value, padded, value.Length);
                }
                f.SetValue(obj, padded);
            }
        }
    }
}
