using System;
using System.Collections.Generic;

/// <summary>
/// 协议号定义，以及收到的协议号对应的消息类型
/// </summary>
public class ProtoDef
{
    private static readonly Dictionary<int, Type> m_types = new Dictionary<int, Type>
    {
    };

    /// <summary>
    /// The message type of an incoming id, or null for an id the client does not read.
    /// </summary>
    public static Type GetType(int protoid)
    {
        Type type;
        return m_types.TryGetValue(protoid, out type) ? type : null;
    }
}
