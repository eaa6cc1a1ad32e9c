// Stand-in for a screen recorder (not the recorder, nothing is recorded): RecordScreenManager keeps
// whether it is recording, calls the start and stop callbacks it was given, and prints what it
// does with UnityEngine.Debug.Log. Starting and stopping take effect at once.
using System;
using UnityEngine;

namespace RecordScreen
{
    public class RecordScreenManager
    {
        private static readonly RecordScreenManager s_instance = new RecordScreenManager();
        private readonly object m_lock = new object();
        private Action m_onStart;
        private Action m_onStop;
        private bool m_recording;

        private RecordScreenManager()
        {
        }

        public static RecordScreenManager Instance
        {
            get { return s_instance; }
        }

        /// <summary>The callback run each time a recording starts (null for none).</summary>
        public void SetStartRecoredEvent(Action callback)
        {
            lock (m_lock)
            {
                m_onStart = callback;
            }
        }

        /// <summary>The callback run each time a recording stops (null for none).</summary>
        public void SetStopRecoredEvent(Action callback)
        {
            lock (m_lock)
            {
                m_onStop = callback;
            }
        }

        /// <summary>1 while recording, 0 otherwise.</summary>
        public int IsRecording()
        {
            lock (m_lock)
            {
                return m_recording ? 1 : 0;
            }
        }

        /// <summary>Starts a recording; the argument is only printed. Does nothing while recording.</summary>
        public void StartRecording(int mode)
        {
            Action callback;
            lock (m_lock)
            {
                if (m_recording)
                {
                    Debug.Log("RecordScreen: already recording, start ignored");
                    return;
                }
                m_recording = true;
                callback = m_onStart;
            }
            Debug.Log("RecordScreen: start recording (mode " + mode + ")");
            if (callback != null)
            {
                callback();
            }
        }

        /// <summary>Stops the recording. Does nothing when not recording.</summary>
        public void StopRecording()
        {
            Action callback;
            lock (m_lock)
            {
                if (!m_recording)
                {
                    Debug.Log("RecordScreen: not recording, stop ignored");
                    return;
                }
                m_recording = false;
                callback = m_onStop;
            }
            Debug.Log("RecordScreen: stop recording");
            if (callback != null)
            {
                callback();
            }
        }
    }
}
