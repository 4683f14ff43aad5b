// Stand-in for the protected build's direction of a TransformStream.
namespace yMh00TtKnkAXaZ7uPi4
{
    internal enum TransformMode
    {
        Read,
        Write
    }
}
