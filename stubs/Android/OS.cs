// Stands in for Android's Android.OS: a bundle of int extras.
namespace Android.OS
{
    public class Bundle
    {
        readonly Dictionary<string, int> ints = new();

        public int GetInt(string key) => ints.GetValueOrDefault(key);

        public void PutInt(string key, int value) => ints[key] = value;
    }
}
