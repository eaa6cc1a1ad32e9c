/*
 * Loads video settings from two GB2312-encoded CSV files and picks a channel table from them.
 * LoadConfig reads the version, country and game-mode columns through Parse_Config. LoadConfigData
 * writes a channel number for each robot row into VideoRobotIDChannel.videoFreq. Both skip the
 * header row and blank lines, and SetCurrentChannel reads video_country and video_game_model, so
 * it belongs after LoadConfig.
 */
using System;
using System.Collections.Generic;
using System.IO;
public class VideoConfig
{
    private static VideoConfig instance;
    public static VideoConfig Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new VideoConfig();
            }
            return instance;
        }
    }
    public int video_version;
    public int video_country;       // 国家（中国/日本）
    public int video_game_model;    // 比赛模式（官方/非官方）
    /// <summary>
    /// Null until SetCurrentChannel assigns one of the VideoRobotIDChannel tables.
    /// </summary>
    public Dictionary<int, int> current_channel;

    public void LoadConfig(string csvpath)
    {
        if (!File.Exists(csvpath))
        {
            throw new Exception("BuffConfigPath is Invalid");
        }

        using (StringReader sr = new StringReader(File.ReadAllText(csvpath, System.Text.Encoding.GetEncoding("gb2312"))))
        {
            sr.ReadLine();                         // 从剔掉标题
            string strline = "";

            while ((strline = sr.ReadLine()) != null)
            {
                if (strline == "") continue;
                string[] strSplit = strline.Split(',');

                Parse_Config(strSplit);
            }
        }
    }

    public void LoadConfigData(string csvpath)
    {
        if (!File.Exists(csvpath))
        {
            throw new Exception("BuffConfigDataPath is Invalid");
        }

        using (StringReader sr = new StringReader(File.ReadAllText(csvpath, System.Text.Encoding.GetEncoding("gb2312"))))
        {
            sr.ReadLine();                         // 从剔掉标题
            string strline = "";

            while ((strline = sr.ReadLine()) != null)
            {
                if (strline == "") continue;
                string[] strSplit = strline.Split(',');

                Parse_ConfigData(strSplit);
            }
        }
    }

    /// <summary>
    /// Each column is parsed in its own try, so one bad cell only resets that field. A row "2,abc"
    /// gives version 2 and country ChinaAndOther, and with the third column missing the game mode
    /// becomes Official. Later rows overwrite earlier ones.
    /// </summary>
    private void Parse_Config(string[] strPropertys)
    {
        try
        {
            video_version = int.Parse(strPropertys[0]);
        }
        catch (System.Exception)
        {
            video_version = VideoConfigVision.NewVideoCpu;
        }
        try
        {
            video_country = int.Parse(strPropertys[1]);
        }
        catch (System.Exception)
        {
            video_country = VideoConfigCountry.ChinaAndOther;
        }
        try
        {
            video_game_model = int.Parse(strPropertys[2]);
        }
        catch (System.Exception)
        {
            video_game_model = VideoConfigGameModel.Official;
        }
    }
    private void Parse_ConfigData(string[] strPropertys)
    {
        // There is no try here, so a non-integer cell or a short row throws out of LoadConfigData
        // and the remaining rows are not read.
        int robotid = int.Parse(strPropertys[0]);                       // 实体机器人ID 1-8
        // The second column is hexadecimal, so "1A" becomes 26.
        int radioID = System.Convert.ToInt32(strPropertys[1], 16);      // 图传频道ID 0-256
        VideoRobotIDChannel.videoFreq[robotid] = radioID;
    }

    /// <summary>
    /// Any country code other than 0 or 1 falls back to ChinaOffical. Before LoadConfig both fields
    /// are 0, which also selects ChinaOffical. Any mode other than Official picks an Inoffical
    /// table, so country 1 with mode 1 gives JapanInoffical.
    /// </summary>
    public void SetCurrentChannel()
    {
        if (video_country == VideoConfigCountry.ChinaAndOther)
        {
            if (video_game_model == VideoConfigGameModel.Official)
            {
                current_channel = VideoRobotIDChannel.ChinaOffical;
            }
            else
            {
                current_channel = VideoRobotIDChannel.ChinaInoffical;
            }
        }
        else if (video_country == VideoConfigCountry.Japan)
        {
            if (video_game_model == VideoConfigGameModel.Official)
            {
                current_channel = VideoRobotIDChannel.JapanOffical;
            }
            else
            {
                current_channel = VideoRobotIDChannel.JapanInoffical;
            }
        }
        else
        {
            current_channel = VideoRobotIDChannel.ChinaOffical;
        }
    }
}
public class VideoConfigVision
{
    public const int OldVideo = 0;
    public const int NewVideoCpu = 1;
    public const int NewVideoGpu = 2;
    public const int OldVideoOptimized = 3;
}
public class VideoConfigCountry
{
    public const int ChinaAndOther = 0;
    public const int Japan = 1;
}
public class VideoConfigGameModel
{
    public const int Official = 0;
    public const int Inofficial = 1;
}
