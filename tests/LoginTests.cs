/*
 * Drives the settings panel through Player commands ("key P", "select", "click") against a Peer
 * that answers as the match server. The tests check the login request, the panel's state, the team
 * and robot data, the Login.bin seat file, logout on a second click and when heartbeats stop, and
 * a HUD message sent over UDP. The constructor shows the panel if it is hidden; Dispose logs out
 * if needed, waits until the logout is finished and presses Escape, so each test starts logged
 * out. Two tests also start the program in a process of its own and feed it commands on standard
 * input.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text;
using Talrazo;
using UnityEngine;
using Xunit;

/// <summary>
/// Login, logout, the heartbeat watchdog and UDP, through the settings panel, UILoginManager and the
/// network thread, against a match server the test plays.
/// </summary>
[Collection("Client")]
public class LoginTests : IDisposable
{
    private const string Panel = "MainCanvas/BattlePanel/panel_1/SettingPanel(Clone)";
    private readonly ClientDataManager m_data = ClientDataManager.Instance;

    public LoginTests()
    {
        // transform.Find also finds inactive children, so the hidden panel can be found and its
        // activeSelf read.
        if (!GameObject.Find("MainCanvas/BattlePanel/panel_1").transform.Find("SettingPanel(Clone)").gameObject.activeSelf)
        {
            Player.Execute("key P");
        }
    }

    public void Dispose()
    {
        if (m_data.LoginStatus == 1)
        {
            UILoginManager.Instance.Logout();
            // Waiting for isLogouting to clear as well keeps a half-finished logout from reaching
            // the next test.
            ClientFixture.RunUntil(() => m_data.LoginStatus == 0 && !m_data.isLogouting);
        }
        Player.Execute("key Escape");
    }

    private static bool Shown(string name)
    {
        // A child counts as shown when GameObject.Find finds it by its full path under the panel.
        return GameObject.Find(Panel + "/" + name) != null;
    }

    /// <summary>Chooses the seat option and clicks login; the peer reads the request.</summary>
    private static ClientLoginReq LogIn(Peer peer, int option)
    {
        Player.Execute("select " + Panel + "/combobox " + option);
        Player.Execute("click " + Panel + "/login");
        // The request bytes the peer reads are turned back into a ClientLoginReq, starting at
        // offset 0.
        return (ClientLoginReq)ProtoManager.BytesToStruct(peer.Read(ProtoDef.LoginClientReq), 0, typeof(ClientLoginReq));
    }

    [Fact]
    public void ASeatLogsInAndTheNextStartPreselectsIt()
    {
        using (Peer peer = new Peer())
        {
            ClientLoginReq req = LogIn(peer, 2);
            // Option 2 is the third red seat: seat 3 and name RED3.
            Assert.Equal(3, req.seat);
            Assert.Equal("RED3", req.name);
            peer.Send(ProtoDef.LoginClientAck, new ClientLoginAck { result = 0 });
            ClientFixture.RunUntil(() => Shown("loginSuc"));
            Assert.Equal(1, m_data.LoginStatus);
            Assert.Equal(1, m_data.ClientTeamID);
            Assert.Same(m_data.robotsData[3], m_data.rdata);
            // The client user id the login set maps back to robot 3.
            Assert.Equal(3, UserIDConvertor.GetRobotIDbyClientID(m_data.ClientUserID));
            // Login.bin in the working directory holds the single seat byte 3, which the next
            // start reads to choose the seat.
            Assert.Equal(new byte[] { 3 }, File.ReadAllBytes("./Login.bin"));
            Assert.Contains("LoginLabel  text=\"" + LanguageManager.GetString("Button_Logout") + "\"", Player.Dump(Panel));
            // While logged in, the seat box keeps its value but is disabled.
            Assert.Contains("combobox  value=2 caption=\"RED3\" interactable=true enabled=false", Player.Dump(Panel));
        }
        // the next start: RED3 chosen, no login result yet
        StringBuilder output = new StringBuilder();
        // The new process inherits the test's working directory and so reads the same ./Login.bin.
        using (Process client = ClientFixture.StartProgram(output))
        {
            client.StandardInput.WriteLine("key P");
            client.StandardInput.WriteLine("dump " + Panel);
            client.StandardInput.WriteLine("quit");
            client.WaitForExit();
        }
        Assert.Contains(Panel + "/combobox  value=2 caption=\"RED3\"", output.ToString());
        // With no server answering, the fresh client shows none of the login result panels.
        Assert.DoesNotMatch("loginSuc|loginFailed|loginExist", output.ToString());
    }

    [Fact]
    public void ABlueSeatIsOnTeamTwo()
    {
        using (Peer peer = new Peer())
        {
            // Option 6 is BLUE1, sent as seat 101, so the client joins team 2 with robotsData[101]
            // as its robot.
            Assert.Equal(101, LogIn(peer, 6).seat);
            peer.Send(ProtoDef.LoginClientAck, new ClientLoginAck { result = 0 });
            ClientFixture.RunUntil(() => m_data.LoginStatus == 1);
            Assert.Equal(2, m_data.ClientTeamID);
            Assert.Same(m_data.robotsData[101], m_data.rdata);
        }
    }

    [Theory]
    [InlineData(1, "loginExist")]
    [InlineData(2, "loginFailed")]
    public void ATakenOrRefusedSeatShowsWhyAndCloses(int result, string shown)
    {
        using (Peer peer = new Peer())
        {
            LogIn(peer, 0);
            // Result 1 shows loginExist and result 2 shows loginFailed; neither one logs the
            // client in.
            peer.Send(ProtoDef.LoginClientAck, new ClientLoginAck { result = result });
            ClientFixture.RunUntil(() => Shown(shown));
            Assert.Equal(0, m_data.LoginStatus);
            // After a refused login the peer gets no heartbeat.
            Assert.Null(peer.Read(ProtoDef.ClientHeartBeat));
        }
    }

    [Fact]
    public void NoServerShowsTheLoginFailed()
    {
        // No Peer is listening here, so the login click fails to connect.
        Player.Execute("click " + Panel + "/login");
        ClientFixture.RunUntil(() => Shown("loginFailed"));
        Assert.Equal(0, m_data.LoginStatus);
        // a client whose login failed still quits cleanly
        using (Process client = ClientFixture.StartProgram(new StringBuilder()))
        {
            client.StandardInput.WriteLine("key P");
            client.StandardInput.WriteLine("click " + Panel + "/login");
            client.StandardInput.WriteLine("wait 1");
            client.StandardInput.WriteLine("quit");
            client.WaitForExit();
            // Exit code 0 shows that the client quit cleanly even after its login failed.
            Assert.Equal(0, client.ExitCode);
        }
    }

    [Fact]
    public void ClickingAgainLogsOut()
    {
        using (Peer peer = new Peer())
        {
            LogIn(peer, 0);
            peer.Send(ProtoDef.LoginClientAck, new ClientLoginAck { result = 0 });
            ClientFixture.RunUntil(() => m_data.LoginStatus == 1);
            // Clicking login again while logged in logs out.
            Player.Execute("click " + Panel + "/login");
            ClientFixture.RunUntil(() => m_data.LoginStatus == 0);
            Assert.Null(peer.Read(-1));
            ClientFixture.RunUntil(() => Player.Dump(Panel).Contains("LoginLabel  text=\"" + LanguageManager.GetString("Message_Login") + "\""));
            // The dump line ends right after interactable=true, so the enabled=false shown while
            // logged in is gone and the box is back at RED1.
            Assert.Contains("combobox  value=0 caption=\"RED1\" interactable=true\n", Player.Dump(Panel));
        }
    }

    [Fact]
    public void TheClientLogsOutWhenTheServerStopsAnswering()
    {
        using (Peer peer = new Peer())
        {
            LogIn(peer, 0);
            peer.Send(ProtoDef.LoginClientAck, new ClientLoginAck { result = 0 });
            ClientFixture.RunUntil(() => m_data.LoginStatus == 1);
            // answered heartbeats keep the login
            for (int i = 0; i < 3; i++)
            {
                // Each heartbeat the client sends gets an ack, which keeps the login alive.
                Assert.NotNull(peer.Read(ProtoDef.ClientHeartBeat));
                peer.Send(ProtoDef.ClientHeartBeatAck, null);
            }
            Assert.Equal(1, m_data.LoginStatus);
            // then silence: logged out after about 3 s
            float start = Time.time;
            // The 5 s limit leaves room around the expected 3 s timeout; InRange then bounds the
            // time actually taken to between 2.5 and 4 s.
            ClientFixture.RunUntil(() => m_data.LoginStatus == 0, 5f);
            Assert.InRange(Time.time - start, 2.5f, 4f);
            Assert.Null(peer.Read(-1));
        }
    }

    [Fact]
    public void AUdpDatagramReachesTheHudLikeTcp()
    {
        using (Peer peer = new Peer())
        {
            LogIn(peer, 0);
            peer.Send(ProtoDef.LoginClientAck, new ClientLoginAck { result = 0 });
            ClientFixture.RunUntil(() => m_data.LoginStatus == 1);
            // The UDP datagram carries a frame built exactly like a TCP one.
            byte[] frame = Peer.Frame(ProtoDef.ShowMessage, new ShowMessage { type = 1, color = 3, msg = System.Text.Encoding.UTF8.GetBytes("over udp") });
            // The datagram is sent again on every check, so one lost datagram, or one sent before
            // the client listens, does not fail the test.
            ClientFixture.RunUntil(() =>
            {
                using (UdpClient udp = new UdpClient())
                {
                    udp.Send(frame, frame.Length, "127.0.0.1", 53628);
                }
                // The message must show up as the text of the BattleMessage panel.
                return Player.Dump("MainCanvas/BattlePanel/panel_0/BattleMessage(Clone)").Contains("text=\"over udp\"");
            });
        }
    }
}
