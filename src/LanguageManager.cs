/*
 * Loads a per-language string table and answers lookups by key. Init reads a column index from an
 * XML file, then fills one static dictionary from a GB2312-encoded JSON pack, keeping only that
 * column for each key. GetString runs Init on first use if nothing has loaded yet. All state is
 * static, so the Instance singleton adds only CurFont and the constructor's one-time load.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

public class LanguageManager
{
    private static LanguageManager m_instance;
    //language choice index
    public static int LangChoiceIndex = 1;

    private static bool bLoaded = false;

    //language dictionary
    private static Dictionary<string, string> m_lanDic = new Dictionary<string, string>();

    //language xml filepath
    public static string LanguageXml = "Config/Language/language.xml";

    //LanguagePack
    public static string LanguagePackPath = "Config/Language/RMLanguagePack2020.json";

    public List<Font> FontList;

    public static LanguageManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new LanguageManager();
            }
            return m_instance;
        }
    }

    public static Encoding gb2312 = null;

    public Font CurFont
    {
        get { return FontList[LangChoiceIndex]; }
    }

    private LanguageManager()
    {
        m_instance = this;

        if (bLoaded == false)
        {
            // Set before Init, so a failing Init is never retried here or in GetString, and
            // lookups then fall back to returning the key.
            bLoaded = true;
            Init();

            Debuger.Log(DebugLogEnum.GAMESERVICE,
                StackTraceUtility.ExtractStackTrace());
        }
    }

    public static void Init()
    {
        gb2312 = Encoding.GetEncoding("GB2312");
        string choice = Path.Combine(Application.streamingAssetsPath,
            LanguageXml);
        string lanFile = Path.Combine(Application.streamingAssetsPath,
            LanguagePackPath);
        // Clearing first lets Init act as a full reload. The choice loads before the pack because
        // ParseLanguage reads LangChoiceIndex for each entry.
        m_lanDic.Clear();
        LoadLanguageChoice(choice);
        LoadLanguage(lanFile);
    }

    private static void LoadLanguageChoice(string path)
    {
        if (!File.Exists(path))
        {
            throw new FileNotFoundException("file not found : " + path);
        }

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.Load(path);

        //choice
        var node = xmlDoc.DocumentElement.GetElementsByTagName("language_choose")[0] as XmlElement;
        try
        {
            // Only the first language_choose element counts. A missing node or a bad number lands
            // in the catch, which resets the index to 1 and rethrows.
            LangChoiceIndex = int.Parse(node.GetAttribute("choose"));
        }
        catch (Exception e)
        {
            LangChoiceIndex = 1;
            throw e;
        }
    }

    public static void LoadLanguage(string path)
    {
        if (!File.Exists(path))
        {
            throw new FileNotFoundException("file not found : " + path);
        }

        var datas = File.ReadAllText(path, gb2312);
        var json=JsonConvert.DeserializeObject<Dictionary<string, LanguageList>>(datas);
        // Adds without clearing, so entries already present keep their old text.
        foreach (var item in json)
        {
            ParseLanguage(new string[] {
                    item.Key,
                    item.Value.chinese,
                    item.Value.english,
                    item.Value.japanese
                });
        }
    }

    public static void ReloadLanguage(string path)
    {
        if (!File.Exists(path))
        {
            throw new FileNotFoundException("file not found : " + path);
        }

        // Unlike LoadLanguage, this drops every entry first, so the new file's texts replace the
        // old ones.
        m_lanDic.Clear();
        var datas = File.ReadAllText(path, gb2312);
        var json = JsonConvert.DeserializeObject<Dictionary<string, LanguageList>>(datas);
        foreach (var item in json)
        {
            ParseLanguage(new string[] {
                    item.Key,
                    item.Value.chinese,
                    item.Value.english,
                    item.Value.japanese
                });
        }
    }

    private static void ParseLanguage(string[] strPropertys)
    {
        if (m_lanDic.ContainsKey(strPropertys[0]))
        {
            Debuger.LogWarning(DebugLogEnum.GAMESERVICE,
                "语言包字典关键字出现重复, 重复Key：{0}", new object[] { strPropertys[0] });
            return;
        }
        // An index above 3 throws here, because the array has four slots.
        m_lanDic.Add(strPropertys[0], strPropertys[LangChoiceIndex]);
    }

    public static string GetString(string key)
    {
        if (bLoaded == false)
        {
            bLoaded = true;
            Init();
        }
        // The placeholder is overwritten on both branches. A missing key returns the key itself,
        // so Message_Win shows as Message_Win.
        string str = "***";
        if (m_lanDic.ContainsKey(key))
        {
            str = m_lanDic[key];
        }
        else
        {
            Debuger.LogWarning(DebugLogEnum.GAMESERVICE, String.Format("Dictionary does not contain key: {0}", key));
            str = key;
        }
        return str;
    }

    public static void SetLanguageChoice(string path, int choice)
    {
        if (!File.Exists(path))
        {
            throw new FileNotFoundException("file not found : " + path);
        }

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.Load(path);

        //choice
        var node = xmlDoc.DocumentElement.GetElementsByTagName("language_choose")[0] as XmlElement;
        // Only rewrites the file. LangChoiceIndex and the loaded texts change on the next Init.
        node.Attributes["choose"].Value = string.Format("{0}", choice);
        xmlDoc.Save(path);
    }
}
