using System.Buffers.Binary;

/// <summary>
/// A frame received from the judge server; its id is the frame's cmd id.
/// </summary>
public class RecvProtoEvent : AppEvent
{
    public byte[] header;
    public byte[] body;

    public RecvProtoEvent(byte[] header, byte[] body)
    {
        id = BinaryPrimitives.ReadInt32LittleEndian(header);
        this.header = header;
        this.body = body;
    }
}
