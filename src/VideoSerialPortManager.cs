/*
 * Main-thread side of the video serial port. OpenPort and ClosePort post requests to
 * ThreadPool.VideoPortLoop, and a Notifier on the main loop delivers received protocol events and
 * port-status text back here. Status text sets IsConnected and CurPortName. Country-code and
 * heartbeat replies are copied into ClientDataManager fields, and heartbeat channel values are
 * kept in channel_info between messages.
 */
using UnityEngine;
using System.IO.Ports;
using System;
using System.Collections.Generic;

public class VideoSerialPortManager
{
    private bool m_isConnected;
    private string m_curPortName;
    private INotifier notifier;
    private ClientDataManager m_data;
    public bool IsConnected
    {
        get { return m_isConnected; }
    }
    public string CurPortName
    {
        get { return m_curPortName; }
    }

    static VideoSerialPortManager m_Ins;

    /// <summary>
    /// Latest 16-bit value for each heartbeat channel from 1 to 18. Entries persist, so a channel
    /// missing from one heartbeat keeps its previous value.
    /// </summary>
    private Dictionary<int, ushort> channel_info = new Dictionary<int, ushort>();

    public static VideoSerialPortManager Instance
    {
        get
        {
            if (m_Ins == null)
            {
                m_Ins = new VideoSerialPortManager();
            }
            return m_Ins;
        }
    }

    /// <summary>
    /// Runs once, on the first read of Instance, and that is when all handlers are registered.
    /// </summary>
    private VideoSerialPortManager()
    {
        Debuger.Log(DebugLogEnum.GAMESERVICE, "VideoSerialPortManager");
        m_isConnected = false;
        m_data = ClientDataManager.Instance;
        notifier = new Notifier(ThreadPool.MainLoop);
        notifier.AddEvent(ProtoDef.CMD_ID_QUERY_COUNTRY_CODE, new Action<RecvProtoEvent>(OnRecvCountryCode));
        notifier.AddEvent(ProtoDef.CMD_ID_SET_COUNTRY_CODE, new Action<RecvProtoEvent>(OnSetCountryCodeAck));
        notifier.AddEvent(ProtoDef.CMD_ID_SET_FREQ_ID, new Action<RecvProtoEvent>(OnSetFreqAck));
        notifier.AddEvent(ProtoDef.CMD_ID_RESTART, new Action<RecvProtoEvent>(OnRestart));
        notifier.AddEvent(ProtoDef.CMD_ID_HEART_BEAT, new Action<RecvProtoEvent>(OnHeatBeat));
        notifier.AddEvent(ProtoDef.CMD_ID_RECV_CUSTOM_DATA, new Action<RecvProtoEvent>(OnRecvCustomData));
        notifier.AddEvent(1564, new Action<VideoUpdateSerialPortStatusEvent>(OnUpdatePortStatus));
    }

    public void OpenPort(string portname)
    {
        VideoOpenSerialPortEvent ev = new VideoOpenSerialPortEvent();
        ev.portname = portname;
        ThreadPool.VideoPortLoop.PostEvent(ev);
        
    }

    public void ClosePort()
    {
        VideoCloseSerialPortEvent ev = new VideoCloseSerialPortEvent();
        ThreadPool.VideoPortLoop.PostEvent(ev);
    }
    private void OnUpdatePortStatus(VideoUpdateSerialPortStatusEvent ev)
    {
        string msg = ev.msg;
        if (msg.StartsWith("Connected"))
        {
            m_isConnected = true;
            // Takes everything after the 12-character "Connected : " prefix, so "Connected : COM3"
            // gives COM3.
            int temp_spacing_len = "Connected : ".Length;
            m_curPortName = msg.Substring(temp_spacing_len);
        }
        else
        {
            m_isConnected = false;
            m_curPortName = "";
        }
    }
    #region 自定义协议
    private void OnRecvCountryCode(RecvProtoEvent ev)
    {
        COUNTRY_CODE_ACK ack_data;
        // If the cast throws because proto has another type, the reply is ignored.
        try
        {
            ack_data = (COUNTRY_CODE_ACK)ev.proto;
        }
        catch (Exception)
        {
            return;
        }

        m_data.current_country_code = ack_data.country_code;
    }

    private void OnSetCountryCodeAck(RecvProtoEvent ev)
    {

    }

    private void OnSetFreqAck(RecvProtoEvent ev)
    {

    }

    private void OnRestart(RecvProtoEvent ev)
    {

    }

    private void OnHeatBeat(RecvProtoEvent ev)
    {
        //心跳数据每三个字节一组：通道号 + 通道数据
        //12：温度
        //15：工作频段
        int freq = 0;
        VideoHeartBeat hearbeat = (VideoHeartBeat)ev.proto;
        // The 54 bytes form 18 groups of three. A group whose channel byte is 255 or outside 1 to
        // 18 is skipped.
        for (int k = 0; k < 54; k += 3)
        {
            if (hearbeat.heart_beat_data[k] != 255)
            {
                if (hearbeat.heart_beat_data[k] >= 1 && hearbeat.heart_beat_data[k] <= 18)
                {
                    // The two data bytes are joined in machine byte order. On little-endian
                    // hardware, bytes 0x10 and 0x27 give 0x2710, which is 10000.
                    ushort result = BitConverter.ToUInt16(new byte[] { hearbeat.heart_beat_data[k + 1], hearbeat.heart_beat_data[k + 2] }, 0);
                    channel_info[hearbeat.heart_beat_data[k]] = result;
                }
            }
        }

        // A value of 0 on channel 15, or no report of it yet, gives freq 0. Any other value is
        // mapped back to a key of videoFreq, and freq stays 0 when no entry matches.
        if (!channel_info.ContainsKey(15) || channel_info[15] == 0)
        {
            freq = 0;
        }
        else
        {
            // If several keys map to the reported value, the last one enumerated wins.
            foreach (int fq in VideoRobotIDChannel.videoFreq.Keys)
            {
                if (VideoRobotIDChannel.videoFreq[fq] == channel_info[15])
                {
                    freq = fq;
                }
            }
        }

        if (channel_info.ContainsKey(12))
        {
            // Once channel 12 has been reported, it is copied on every heartbeat, even when the
            // current message lacked it.
            m_data.current_tx_temperature = channel_info[12];
        }

        if (freq != m_data.current_freq)
        {
            m_data.current_freq = freq;
        } 

        // Once reported, the value of channel 6 is copied into tx_connect and the value of
        // channel 7 into current_speed_rate.
        if (channel_info.ContainsKey(6) && channel_info[6] != m_data.tx_connect)
        {
            m_data.tx_connect = channel_info[6];
        }

        if (channel_info.ContainsKey(7) && channel_info[7] != m_data.current_speed_rate)
        {
            m_data.current_speed_rate = channel_info[7];
        }
    }

    private void OnRecvCustomData(RecvProtoEvent ev)
    {

    }
    #endregion
}
