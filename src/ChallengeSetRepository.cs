using UnityEngine;
using Beebyte.Obfuscator;

[Skip]
public class ChallengeSetRepository : Repository<OldMission> {

    /// <summary>
    /// Gets the random challenge.
    /// </summary>
    public OldMission GetRandomItem() {
        // Range with int bounds excludes the upper bound, so any index is valid; an empty
        // repository throws.
        return _items[UnityEngine.Random.Range(0, _items.Length)];
    }
}
