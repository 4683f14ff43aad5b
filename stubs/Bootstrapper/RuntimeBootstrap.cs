// Stand-in for the protected build's start-up hook: it does nothing.
namespace Bootstrapper
{
    public static class RuntimeBootstrap
    {
        public static void Initialize()
        {
        }
    }
}
