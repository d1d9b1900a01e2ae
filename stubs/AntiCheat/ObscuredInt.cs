// Small working replacement for the anti-cheat plug-in's ObscuredInt, written from its callers: an int kept xor-ed with a random key.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        static readonly System.Random keys = new System.Random();
        readonly int key, hidden;

        ObscuredInt(int value)
        {
            lock (keys) key = keys.Next();
            hidden = value ^ key;
        }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public static implicit operator int(ObscuredInt value) { return value.hidden ^ value.key; }

        public override bool Equals(object obj) { return obj is ObscuredInt o && (int)o == (int)this; }
        public override int GetHashCode() { return ((int)this).GetHashCode(); }
        public override string ToString() { return ((int)this).ToString(); }
    }
}
