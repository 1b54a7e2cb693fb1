/*
 * Declares a callback type that receives a byte array and returns nothing.
 */
namespace Dalvanix.WASUP
{
    public delegate void SDI12BufferDelegate(byte[] buffer);
}
