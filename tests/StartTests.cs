/*
 * Checks the client right after start, using the client fixture shared by the "Client" collection.
 * The test expects no startup exceptions, then matches the HUD clones under panel_0 and their
 * texts against Player.Dump output. It also expects each panel under panel_1 to exist but be
 * inactive.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The client as it starts: the scene GameManager builds and the HUD BattlePanel.CreateUI builds.
/// </summary>
[Collection("Client")]
public class StartTests
{
    private readonly ClientFixture m_client;

    public StartTests(ClientFixture client)
    {
        m_client = client;
    }

    [Fact]
    public void TheHudIsBuiltAndThePanelsWaitHidden()
    {
        Assert.Equal(0, m_client.StartExceptions);
        string hud = Player.Dump("MainCanvas/BattlePanel/panel_0");
        foreach (string widget in new[] { "BaseItem", "TopWidget", "GuardItem", "GainPointItem", "TeammateItem", "CrosshairItem",
            "SignallampItem", "BattleMessage", "Statusbar", "MessageCenter", "MaskManager", "CoinItem", "HPPackage" })
        {
            // The trailing newline makes the clone's own line match, not just a longer path that
            // begins with it.
            Assert.Contains("panel_0/" + widget + "(Clone)\n", hud);
        }
        // texts come from the language pack (chosen column: Chinese)
        Assert.Contains("HPPackage(Clone)/tip  text=\"" + LanguageManager.GetString("Message_hpbag_1") + "\"", hud);
        Assert.Contains("SignallampItem(Clone)/panLabel  text=\"云台\"", hud);

        Transform panel1 = GameObject.Find("MainCanvas/BattlePanel/panel_1").transform;
        foreach (string panel in new[] { "HelpItem", "SettingPanel", "MapPanel", "TabItem", "StandSupplyItem2022RMUL", "HeroSupplyItem2021", "SundryItem" })
        {
            GameObject go = panel1.Find(panel + "(Clone)").gameObject;
            // Passing the name as the message shows which panel failed.
            Assert.False(go.activeSelf, panel);
        }
        // Even though its children exist, the dump of panel_1 is expected to hold only its own
        // path.
        Assert.Equal("MainCanvas/BattlePanel/panel_1\n", Player.Dump("MainCanvas/BattlePanel/panel_1"));
    }
}
