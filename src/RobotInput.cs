/*
 * Samples the mouse and keyboard in Update and hands one Input_Device_Status_TC per frame to the
 * video-port loop as a SendTCInputStatusEvent; nothing is read back. Awake must run before the
 * first Update so that the first delta starts from the real pointer position.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads the keyboard and mouse every frame while GameManager.bReadUserInput is set, and sends the
/// state to the video transmitter as Input_Device_Status_TC. Mouse movement is the pointer's move
/// since the last frame, scaled by the sensitivity setting (50 is 1:1).
/// </summary>
public class RobotInput : MonoBehaviour
{
    public static RobotInput Instance;
    private Vector3 m_lastMousePosition;

    /// <summary>
    /// Only the left Shift and left Control keys map to flags.
    /// </summary>
    private static readonly KeyValuePair<KeyCode, KeyBoard>[] m_keys = new KeyValuePair<KeyCode, KeyBoard>[]
    {
        new KeyValuePair<KeyCode, KeyBoard>(KeyCode.W, KeyBoard.KEY_PRESSED_OFFSET_W),
        new KeyValuePair<KeyCode, KeyBoard>(KeyCode.S, KeyBoard.KEY_PRESSED_OFFSET_S),
        new KeyValuePair<KeyCode, KeyBoard>(KeyCode.A, KeyBoard.KEY_PRESSED_OFFSET_A),
        new KeyValuePair<KeyCode, KeyBoard>(KeyCode.D, KeyBoard.KEY_PRESSED_OFFSET_D),
        new KeyValuePair<KeyCode, KeyBoard>(KeyCode.LeftShift, KeyBoard.KEY_PRESSED_OFFSET_SHIFT),
        new KeyValuePair<KeyCode, KeyBoard>(KeyCode.LeftControl, KeyBoard.KEY_PRESSED_OFFSET_CTRL),
        new KeyValuePair<KeyCode, KeyBoard>(KeyCode.Q, KeyBoard.KEY_PRESSED_OFFSET_Q),
        new KeyValuePair<KeyCode, KeyBoard>(KeyCode.E, KeyBoard.KEY_PRESSED_OFFSET_E),
        new KeyValuePair<KeyCode, KeyBoard>(KeyCode.R, KeyBoard.KEY_PRESSED_OFFSET_R),
        new KeyValuePair<KeyCode, KeyBoard>(KeyCode.F, KeyBoard.KEY_PRESSED_OFFSET_F),
        new KeyValuePair<KeyCode, KeyBoard>(KeyCode.G, KeyBoard.KEY_PRESSED_OFFSET_G),
        new KeyValuePair<KeyCode, KeyBoard>(KeyCode.Z, KeyBoard.KEY_PRESSED_OFFSET_Z),
        new KeyValuePair<KeyCode, KeyBoard>(KeyCode.X, KeyBoard.KEY_PRESSED_OFFSET_X),
        new KeyValuePair<KeyCode, KeyBoard>(KeyCode.C, KeyBoard.KEY_PRESSED_OFFSET_C),
        new KeyValuePair<KeyCode, KeyBoard>(KeyCode.V, KeyBoard.KEY_PRESSED_OFFSET_V),
        new KeyValuePair<KeyCode, KeyBoard>(KeyCode.B, KeyBoard.KEY_PRESSED_OFFSET_B),
    };

    void Awake()
    {
        Instance = this;
        m_lastMousePosition = Input.mousePosition;
    }

    void Update()
    {
        Vector3 move = Input.mousePosition - m_lastMousePosition;
        // Stored before the bReadUserInput check, so when reading resumes the first delta covers
        // one frame, not the whole time input was off.
        m_lastMousePosition = Input.mousePosition;
        if (!GameManager.Instance.bReadUserInput)
        {
            return;
        }
        // E.g. MouseSensitive 100 gives scale 2, so a 10-pixel move sends 20; at 25 a 3-pixel move
        // is 1.5, and the short cast truncates it to 1.
        float scale = DataManager.Instance.MouseSensitive / 50.0f;
        Input_Device_Status_TC status = new Input_Device_Status_TC();
        status.mouse_x = (short)(move.x * scale);
        status.mouse_y = (short)(move.y * scale);
        status.left_button_down = (byte)(Input.GetKey(KeyCode.Mouse0) ? 1 : 0);
        status.right_button_down = (byte)(Input.GetKey(KeyCode.Mouse1) ? 1 : 0);
        // Each held key ORs in its flag, so W and LeftShift together send both bits; keys not in
        // m_keys are never reported.
        KeyBoard keys = 0;
        foreach (KeyValuePair<KeyCode, KeyBoard> key in m_keys)
        {
            if (Input.GetKey(key.Key))
            {
                keys |= key.Value;
            }
        }
        status.keyboard_value = (ushort)keys;
        ThreadPool.VideoPortLoop.PostEvent(new SendTCInputStatusEvent(status));
    }
}
