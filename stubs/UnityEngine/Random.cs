// Stand-in for the Unity engine (UnityEngine.Random): one seeded generator with Unity's range rules.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();
        static int s;
        public static int seed { get => s; set { s = value; rng = new System.Random(value); } }
        /// int: max exclusive; float: max inclusive.
        public static int Range(int min, int max) => max == min ? min : max > min ? rng.Next(min, max) : rng.Next(max + 1, min + 1);
        public static float Range(float min, float max) => min + (max - min) * value;
        public static float value => (float)(rng.Next(0, 16777217) / 16777216.0);
        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1f);
                return v;
            }
        }
    }
}
