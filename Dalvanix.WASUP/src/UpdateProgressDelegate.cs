/*
 * Declares a callback type that receives one UpdateProgress value and returns nothing.
 */
namespace Dalvanix.WASUP
{
    public delegate void UpdateProgressDelegate(UpdateProgress progress);
}
