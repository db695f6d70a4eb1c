// Stand-in for the Facebook SDK (Facebook.Unity): Diver.cs imports the namespace and calls nothing.
namespace Facebook.Unity
{
    public static class FB { }
}
