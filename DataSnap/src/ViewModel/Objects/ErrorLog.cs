/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
namespace DataSnap.ViewModel.Objects
{
    public class ErrorLog
    {
        public ErrorLog()
        {
        }
    }
}
