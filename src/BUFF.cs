namespace Proto
{
    /// <summary>
    /// 发射机构断电 buff，不显示图标
    /// </summary>
    public enum BUFF
    {
        BuffPowerOff = 31,
    }
}
