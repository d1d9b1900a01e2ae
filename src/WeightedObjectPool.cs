/*
 * Picks one item at random with probability proportional to its Chance, scaled by the
 * RewardManager DropModifiers entry for its Identifier when one exists. _chances holds the weights
 * of the current draw and is resized whenever items are loaded or passed in.
 */
using UnityEngine;
using System.Collections.Generic;
using Beebyte.Obfuscator;

[Skip]
public class WeightedObjectPool<T> : Repository<T> where T : IWeightedRepositoryItem {

    private float[] _chances;

    public WeightedObjectPool() {}
    public WeightedObjectPool(T[] items) : base(items) {_chances = new float[items.Length];}

    public T ExtractRandomObject(){
        Dictionary<string, float> modifiers = RewardManager.Instance.DropModifiers;
        float sum = 0;
        for (int i = 0; i < _items.Length; i++) {
            float currentChance = _items[i].Chance;
            if (modifiers.ContainsKey(_items[i].Identifier)) {
                currentChance *= modifiers[_items[i].Identifier];

            }
            _chances[i] = currentChance;
            sum += currentChance;
        }
        
        // Walks the cumulative weights: chances 2 and 3 (sum 5) with rand 2.5 leave 0.5 after the
        // first and go negative on the second, so index 1 is chosen. If every weight is zero, rand
        // is 0, never goes negative, and the first item is returned.
        float rand = UnityEngine.Random.Range(0f, sum);
        
        int index = 0;
        for (int i = 0; i < _items.Length; i++) {
            rand = rand - _chances[i];
            if (rand < 0) {
                index = i;
                break;
            }
        }
        
        return _items[index];
    }
    
    public override void LoadItemsFromFile(string filename, RepositoryTypes.FileType fileType, RepositoryTypes.SerializationType serializationType) {
        base.LoadItemsFromFile(filename, fileType, serializationType);
        _chances = new float[_items.Length];
    }

    public override void LoadItemsFromFile(string filename, RepositoryTypes.FileType fileType, RepositoryTypes.SerializationType serializationType, string assetBundleName) {
        base.LoadItemsFromFile(filename, fileType, serializationType, assetBundleName);
        _chances = new float[_items.Length];

    }
}
