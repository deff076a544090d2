/*
 * When a pooled object is set up, gives it a VFXAutoDestruct component unless the registry already
 * holds one for it.
 */
using UnityEngine;

public class VFXSpawnAndRecycle : SpawnAndRecycle
{
  protected override void vSetUpObject(GameObject poObject)
  {
    if(poObject == null)
      return;

    // Add the VFX script
    VFXAutoDestruct pAutoDestruct = VFXAutoDestruct.poGetVFXAutoDestruct(poObject);
    if(!pAutoDestruct)
    {
      poObject.AddComponent<VFXAutoDestruct>();
    }
  }
}
