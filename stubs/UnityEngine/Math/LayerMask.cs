// Stand-in for Unity's LayerMask.
namespace UnityEngine
{
    /// <summary>
    /// There is no value property or NameToLayer here.
    /// </summary>
    public struct LayerMask
    {
        int mask;
        public static implicit operator int(LayerMask m) { return m.mask; }
        public static implicit operator LayerMask(int i) { var m = new LayerMask(); m.mask = i; return m; }
    }
}
