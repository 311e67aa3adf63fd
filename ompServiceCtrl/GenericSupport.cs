/*
 * Holds one compile-time boolean constant, IsOwn, fixed at true.
 */
namespace ompServiceCtrl
{
    public class GenericSupport
    {
        public const bool IsOwn = true;
    }
}
