/*
 * Declares a callback type that takes no arguments and returns a bool.
 */
namespace Dalvanix.WASUP
{
    public delegate bool SDI12_CancelWaitDelegate();
}
