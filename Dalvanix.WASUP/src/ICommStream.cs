/*
 * Defines a byte-stream contract with writes, byte and string reads, open and CTS state, and a
 * per-byte receive event.
 */
namespace Dalvanix.WASUP
{
    public delegate void RxChar(byte data);

    public interface ICommStream
    {
        void Write(byte[] buffer, int offset, int count);
        byte ReadByte();

        event RxChar OnRxChar;
        bool IsOpen { get; }
        bool CTS { get; set; }

        string ReadString();
    }
}
