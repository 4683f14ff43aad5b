// Stand-in for the protected build's direction of a TransformStream.
namespace App.Streams
{
    internal enum TransformMode
    {
        Read,
        Write
    }
}
