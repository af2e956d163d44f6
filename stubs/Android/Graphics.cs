// Stands in for Android's Android.Graphics: the named colours that the app uses.
namespace Android.Graphics
{
    public readonly record struct Color(string Name)
    {
        public static Color DeepSkyBlue => new(nameof(DeepSkyBlue));
        public static Color MediumSeaGreen => new(nameof(MediumSeaGreen));
        public static Color Magenta => new(nameof(Magenta));
        public static Color Orange => new(nameof(Orange));
    }
}
