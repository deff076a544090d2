/*
 * Swaps one texture for another on the materials of all skinned mesh renderers under a parent, and
 * swaps back on restore; vInit must run first to collect the renderers.
 */
using UnityEngine;

[System.Serializable]
public class MaterialSwap
{
  public string m_Property;
  public Texture m_FromTexture;
  public Texture m_ToTexture;

  private SkinnedMeshRenderer[] m_SkinnedMeshRenderers;

  public void vInit(GameObject poParentObject)
  {
    if(!poParentObject || !m_FromTexture || !m_ToTexture)
      return;

    // The true argument includes inactive children; an early return above leaves the array null,
    // which makes both swaps do nothing.
    m_SkinnedMeshRenderers = poParentObject.GetComponentsInChildren<SkinnedMeshRenderer>(true);
  }
  public void vActivate()
  {
    vSwap(m_FromTexture, m_ToTexture);
  }
  public void vRestore()
  {
    vSwap(m_ToTexture, m_FromTexture);
  }

  private void vSwap(Texture poFromTexture, Texture poToTexture)
  {
    if(m_SkinnedMeshRenderers == null || !poFromTexture || !poToTexture)
      return;

    foreach(SkinnedMeshRenderer oSkinnedMeshRenderer in m_SkinnedMeshRenderers)
    {
      // Reading materials gives this renderer's own material instances, so the swap does not
      // change shared material assets.
      Material[] aoMaterials = oSkinnedMeshRenderer.materials;
      if(aoMaterials == null)
        return;

      foreach(Material oMaterial in aoMaterials)
      {
        if(oMaterial.HasProperty(m_Property) && oMaterial.GetTexture(m_Property) == poFromTexture)
        {
          oMaterial.SetTexture(m_Property, poToTexture);
        }
        else if(oMaterial.mainTexture == poFromTexture)
        {
          oMaterial.mainTexture = poToTexture;
        }
      }
    }
  }
}
