/*
 * Declares a callback type that receives one IOBuffer and returns nothing.
 */
namespace Dalvanix.WASUP
{
    public delegate void IOBufferDelegate(IOBuffer buffer);
}
