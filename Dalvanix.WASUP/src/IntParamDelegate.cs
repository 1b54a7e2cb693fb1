/*
 * Declares a callback type that takes one int and returns nothing.
 */
namespace Dalvanix.WASUP
{
    public delegate void IntParamDelegate(int i);
}
