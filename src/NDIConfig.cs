/*
 * Reads two integer switches, enableNDI and enableSaver, from a GB2312-encoded CSV file into one
 * lazily created shared instance. LoadConfig skips the header row and blank lines and hands every
 * other row, split on commas, to Parse_Config, so the last data row decides the final values.
 */
using System;
using System.IO;

public class NDIConfig
{
    private static NDIConfig instance;
    public static NDIConfig Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new NDIConfig();
            }
            return instance;
        }
    }
    public int enableNDI;
    public int enableSaver;
    public void LoadConfig(string csvpath)
    {
        if (!File.Exists(csvpath))
        {
            throw new Exception("NDI ConfigPath is Invalid");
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
    private void Parse_Config(string[] strPropertys)
    {
        try
        {
            // A row with fewer than two columns or a non-integer cell lands in the catch and
            // resets both switches to 0, so "1,x" gives 0 and 0 rather than 1 and 0.
            enableNDI = int.Parse(strPropertys[0]);
            enableSaver = int.Parse(strPropertys[1]);
        }
        catch (System.Exception)
        {
            enableNDI = 0;
            enableSaver = 0;
        }
    }
}
