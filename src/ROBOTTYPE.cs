namespace Proto
{
    /// <summary>
    /// 机器人类型，取值同 RobotType：步兵 1、英雄 2、哨兵 4、雷达 7
    /// </summary>
    public enum ROBOTTYPE
    {
        INFAN = 1,
        HERO = 2,
        SENTRY = 4,
        POSITION = 7,
    }
}
