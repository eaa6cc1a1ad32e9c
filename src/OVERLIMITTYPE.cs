namespace Proto
{
    /// <summary>
    /// 超限类型，取值同 BattleTypeID
    /// </summary>
    public enum OVERLIMITTYPE
    {
        OverSpeed = BattleTypeID.OVER_SPEED,
    }
}
