/*
 * Feeds the config and language loaders small files written to a temporary folder and checks the
 * parsed values, the fallbacks on bad rows and the exceptions on missing files. xUnit builds a new
 * LoaderTests for each test, so each test gets its own folder, which Dispose deletes. The loaders
 * are singletons or statics that the running client shares, so a test that changes them restores
 * them in finally from the shipped StreamingAssets files. NasConfig is only read back as loaded,
 * and its file is removed and rewritten around the failing load.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The settings and data loaders, called as their public methods are.
/// </summary>
[Collection("Client")]
public class LoaderTests : IDisposable
{
    /// <summary>
    /// The Guid makes the folder unique, so two test instances never share files.
    /// </summary>
    private readonly string m_dir = Path.Combine(Path.GetTempPath(), "hud-loader-" + Guid.NewGuid());
    private static readonly string Pack = Path.Combine(Application.streamingAssetsPath, LanguageManager.LanguagePackPath);

    public LoaderTests()
    {
        Directory.CreateDirectory(m_dir);
    }

    public void Dispose()
    {
        Directory.Delete(m_dir, true);
    }

    private string Write(string name, string text)
    {
        string path = Path.Combine(m_dir, name);
        // Every test file is written in the gb2312 code page.
        File.WriteAllText(path, text, Encoding.GetEncoding("gb2312"));
        return path;
    }

    [Fact]
    public void VideoConfigPicksTheChannelTableAndFallsBackOnABadField()
    {
        VideoConfig config = VideoConfig.Instance;
        try
        {
            // Version, country and model all set to 1 make SetCurrentChannel choose the
            // JapanInoffical table.
            config.LoadConfig(Write("v.csv", "video_version,video_country,video_game_model\n1,1,1\n"));
            config.SetCurrentChannel();
            Assert.Same(VideoRobotIDChannel.JapanInoffical, config.current_channel);

            // The country field "x" is not a number, so the loader falls back and
            // SetCurrentChannel then chooses ChinaOffical.
            config.LoadConfig(Write("bad.csv", "header\n1,x,0\n"));
            config.SetCurrentChannel();
            Assert.Same(VideoRobotIDChannel.ChinaOffical, config.current_channel);
            // Assert.Throws here needs exactly System.Exception when the file is missing.
            Assert.Throws<Exception>(() => config.LoadConfig(Path.Combine(m_dir, "missing.csv")));
        }
        finally
        {
            // Reloading the shipped VideoConfig.csv puts the running client back on its normal
            // channel table.
            config.LoadConfig(Path.Combine(Application.streamingAssetsPath, "Config/VideoConfig.csv"));
            config.SetCurrentChannel();
        }
    }

    [Fact]
    public void VideoConfigDataReadsHexChannelsAndThrowsOnABadRow()
    {
        // videoFreq is a static table, so entry 3 is saved and put back in finally.
        int before = VideoRobotIDChannel.videoFreq[3];
        try
        {
            VideoConfig.Instance.LoadConfigData(Write("d.csv", "id,freq_hex\n3,1A\n"));
            // The freq column is read as hex: "1A" is 1×16 + 10 = 26.
            Assert.Equal(26, VideoRobotIDChannel.videoFreq[3]);
            // ThrowsAny also accepts subclasses of FormatException; the id "three" is not an
            // integer.
            Assert.ThrowsAny<FormatException>(() => VideoConfig.Instance.LoadConfigData(Write("bad.csv", "id,freq_hex\nthree,1A\n")));
            Assert.Throws<Exception>(() => VideoConfig.Instance.LoadConfigData(Path.Combine(m_dir, "missing.csv")));
        }
        finally
        {
            VideoRobotIDChannel.videoFreq[3] = before;
        }
    }

    [Fact]
    public void NdiConfigResetsBothSwitchesOnABadRow()
    {
        NDIConfig.Instance.LoadConfig(Write("n.csv", "enableNDI,enableSaver\n1,1\n"));
        Assert.Equal(1, NDIConfig.Instance.enableNDI);
        Assert.Equal(1, NDIConfig.Instance.enableSaver);
        // The row holds only one field, and the loader then sets both switches to 0, the first one
        // as well even though it was given.
        NDIConfig.Instance.LoadConfig(Write("bad.csv", "enableNDI,enableSaver\n1\n"));
        Assert.Equal(0, NDIConfig.Instance.enableNDI);
        Assert.Equal(0, NDIConfig.Instance.enableSaver);
        Assert.Throws<Exception>(() => NDIConfig.Instance.LoadConfig(Path.Combine(m_dir, "missing.csv")));
    }

    [Fact]
    public void NasConfigReadsTheWholeFileAndThrowsWhenItIsMissing()
    {
        string path = Path.Combine(Application.streamingAssetsPath, "Config/RecordToNas.txt");
        string shipped = File.ReadAllText(path);
        // NasPath holds the file's whole text exactly as loaded when the client started.
        Assert.Equal(shipped, NasConfig.Instance.NasPath);
        File.Delete(path);
        try
        {
            Assert.Throws<Exception>(() => NasConfig.Instance.LoadConfig());
        }
        finally
        {
            // The file is written back, but LoadConfig is not called again after the failed load.
            File.WriteAllText(path, shipped);
        }
    }

    [Fact]
    public void LanguagePackGivesTheChosenColumnAndTheKeyWhenUnknown()
    {
        string pack = Write("pack.json", "{\"Hello\":{\"chinese\":\"你好\",\"english\":\"Hello!\",\"japanese\":\"Konnichiwa\"}}");
        int choice = LanguageManager.LangChoiceIndex;
        try
        {
            // With the choice the client started with, the pack gives its chinese column.
            LanguageManager.ReloadLanguage(pack);
            Assert.Equal("你好", LanguageManager.GetString("Hello"));
            // A key that is not in the pack comes back unchanged.
            Assert.Equal("Message_Win", LanguageManager.GetString("Message_Win"));
            // Choice 2 selects the english column, and it takes effect only after the pack is
            // reloaded.
            LanguageManager.LangChoiceIndex = 2;
            LanguageManager.ReloadLanguage(pack);
            Assert.Equal("Hello!", LanguageManager.GetString("Hello"));
            // A missing pack throws FileNotFoundException, not a bare Exception as the config
            // loaders do.
            Assert.Throws<FileNotFoundException>(() => LanguageManager.ReloadLanguage(Path.Combine(m_dir, "missing.json")));
        }
        finally
        {
            LanguageManager.LangChoiceIndex = choice;
            // The choice and the shipped pack are both restored, so later tests see the client's
            // usual strings.
            LanguageManager.ReloadLanguage(Pack);
        }
    }

    [Fact]
    public void SetLanguageChoiceRewritesOnlyTheFile()
    {
        string xml = Write("language.xml", "<language><language_choose choose=\"1\" /></language>");
        // The file's choose attribute becomes 3, while the loaded LangChoiceIndex stays at 1.
        LanguageManager.SetLanguageChoice(xml, 3);
        Assert.Contains("choose=\"3\"", File.ReadAllText(xml));
        Assert.Equal(1, LanguageManager.LangChoiceIndex);
    }

    [Fact]
    public void LanguageItemAndPictureLanguageFillFromThePackAtStart()
    {
        GameObject go = new GameObject("LanguageCheck");
        // Both objects stay inactive until their Key is set, so the components start only with a
        // key in place; activating them and running one frame fills the Text and the sprite.
        go.SetActive(false);
        Text text = go.AddComponent<Text>();
        go.AddComponent<LanguageItem>().Key = "Message_Win";
        GameObject pic = new GameObject("PictureCheck");
        pic.SetActive(false);
        Image image = pic.AddComponent<Image>();
        pic.AddComponent<PictureLanguage>().Key = "Picture_OverHeat";
        go.SetActive(true);
        pic.SetActive(true);
        Player.Step();
        Assert.Equal(LanguageManager.GetString("Message_Win"), text.text);
        Assert.Equal(LanguageManager.GetString("Picture_OverHeat"), image.sprite.name);
        // Destroying both objects and running a frame removes them before later tests walk the
        // scene.
        UnityEngine.Object.Destroy(go);
        UnityEngine.Object.Destroy(pic);
        Player.Step();
    }
}
