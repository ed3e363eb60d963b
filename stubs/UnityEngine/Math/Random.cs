// Stand-in for Unity's Random.
namespace UnityEngine
{
    /// <summary>
    /// Draws integers from one shared System.Random created without a seed.
    /// </summary>
    public static class Random
    {
        static System.Random rng = new System.Random();

        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
    }
}
