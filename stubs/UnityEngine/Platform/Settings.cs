// Stand-in for Unity's QualitySettings and AudioListener (static members only).
namespace UnityEngine
{
    public static class QualitySettings
    {
        public static readonly string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
        static int level = 3;

        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
        {
            level = Mathf.Clamp(index, 0, names.Length - 1);
        }
    }

    public static class AudioListener
    {
        /// <summary>
        /// Only stored; Unity also pauses audio playback.
        /// </summary>
        public static bool pause { get; set; }
    }
}
