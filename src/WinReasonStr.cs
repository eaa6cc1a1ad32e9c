/*
 * Holds the win-reason texts and a list of them indexed by reason number.
 */
using System.Collections.Generic;
using UnityEngine;

public class WinReasonStr
{
    public const string reason1 = "败方基地已被摧毁";
    public const string reason2 = "败方机器人已被全部歼灭";
    public const string reason3 = "时间到、按基地血量（再按总血量，总血量一样则平局）";
    public const string reason4 = "时间到、按总血量（总血量一样则平局）";
    public const string reason5 = "时间到、按基地血量判定";
    public const string reason6 = "主裁判手动判定胜负";
    public const string reason7 = "主裁判手动判定胜负";
    public const string reason8 = "主裁判手动判定胜负";
    public const string reason9 = "时间到、按总伤害血量判定";
    public const string reason10 = "败方基地掉线时间过长";
    public const string reason11 = "时间到、基地血量和总伤害一致，按总血量判定胜负";

    /// <summary>
    /// Index 0 holds an empty string so that reason n sits at index n. Indices 6 to 8 repeat the
    /// same literal text as reason6 to reason8.
    /// </summary>
    public static List<string> winReasonStrList = new List<string>()
    {
        "",reason1,reason2,reason3,reason4,reason5,"主裁判手动判定胜负","主裁判手动判定胜负","主裁判手动判定胜负",reason9,reason10,reason11
    };
}
