/*
 * Declares a callback type that takes no arguments and returns nothing.
 */
namespace Dalvanix.WASUP
{
    public delegate void EmptyParamDelegate();
}
