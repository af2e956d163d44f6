// Stands in for Android's namespace Android: the framework's own resource ids.
namespace Android
{
    public static class Resource
    {
        public static class Layout
        {
            public const int SimpleListItem1 = 17367043;
        }
    }
}
