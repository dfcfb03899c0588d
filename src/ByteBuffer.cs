/// <summary>
/// Reads a received frame's body from the front.
/// </summary>
public class ByteBuffer
{
    private byte[] data;
    private int position;

    public ByteBuffer(byte[] data)
    {
        this.data = data;
    }

    public byte ReadByte()
    {
        return data[position++];
    }
}
