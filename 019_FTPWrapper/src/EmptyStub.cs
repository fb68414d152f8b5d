/*
 * Declares an empty public class with no members, fields or behavior.
 */
namespace FTPWrapper
{
    public class EmptyStub
    {
    }
}
