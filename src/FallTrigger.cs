/*
 * At Start, adds this transform to the fall triggers of the prop generator's chunk, if there is
 * one.
 */
using UnityEngine;

public class FallTrigger : MonoBehaviour
{
  public FallTrigger()
  {
  }

  private void Start()
  {
    ChunkInfo propGeneratorChunkInfo = ChunkManager.Instance.PropGeneratorChunkInfo;
    if (propGeneratorChunkInfo == null)
      return;
    propGeneratorChunkInfo.fallTriggers.Add(this.transform);
  }
}
