/// <summary>
/// Event types for the video serial-port thread, with ids 1561 to 1567. They cover open and close
/// requests, an outgoing protocol either as an object or as raw bytes, and status text for the main
/// loop. SendOpenAutoIPEvent and SendOpenNDISaverEvent carry a flag and a path, and
/// SendTCInputStatusEvent carries an input status. Each passes its id to BaseEvent.
/// </summary>
public class VideoOpenSerialPortEvent : BaseEvent
{
    public string portname;
    public readonly int protoid = 1561;
    public VideoOpenSerialPortEvent()
        : base(1561)
    {

    }

}

public class VideoCloseSerialPortEvent : BaseEvent
{
    public readonly int protoid = 1562;

    public VideoCloseSerialPortEvent()
        : base(1562)
    {

    }
}

public class VideoSendSerialProtoEvent : BaseEvent
{
    /// <summary>
    /// Protocol id of the payload in proto, separate from the event id 1563 passed to the base.
    /// </summary>
    public int proto_id;
    public object proto;

    public VideoSendSerialProtoEvent(int _protoid)
        : base(1563)
    {
        proto_id = _protoid;
    }
}


public class VideoUpdateSerialPortStatusEvent:BaseEvent
{
    /// <summary>
    /// VideoSerialPortManager treats text starting with "Connected" as connected and takes the port
    /// name from after "Connected : ".
    /// </summary>
    public string msg;
    public readonly int protoid = 1564;
    public VideoUpdateSerialPortStatusEvent()
        :base(1564)
    {

    }

    public VideoUpdateSerialPortStatusEvent(string _msg)
        : base(1564)
    {
        msg = _msg;
    }
}

public class SendVideoSerialProtoEvent : BaseEvent
{
    public byte[] data;
    public readonly int protoid = 1563;
    public SendVideoSerialProtoEvent()
        : base(1563)
    {

    }
}



public class SendOpenAutoIPEvent : BaseEvent
{
    public bool isOpen;
    public string path;
    public readonly int protoid = 1565;
    public SendOpenAutoIPEvent():base(1565)
    {
        
    }
}

public class SendOpenNDISaverEvent : BaseEvent
{
    public bool isOpen;
    public string path;
    public readonly int protoid = 1567;
    public SendOpenNDISaverEvent() : base(1567)
    {

    }
}

public class SendTCInputStatusEvent : BaseEvent
{
    public Input_Device_Status_TC input;
    public readonly int protoid = 1566;
    public SendTCInputStatusEvent() : base(1566)
    {

    }

    public SendTCInputStatusEvent(Input_Device_Status_TC _input) : base(1566)
    {
        input = _input;
    }
}
