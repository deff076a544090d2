using UnityEngine;

/// <summary>
/// A colour given to one of an object's renderer materials (m_MaterialIndex) while a variant is active. The colour the
/// material had when the swap was first initialised is the one restored.
/// </summary>
[System.Serializable]
public class ColorSwap
{
	public Color m_Color;
	public int m_MaterialIndex;

	private Renderer m_Renderer;
	private Color m_RestoreColor;

	public void vInit(GameObject poGameObject)
	{
		// Without an object or a renderer, the swap does nothing.
		m_Renderer = poGameObject ? poGameObject.renderer : null;
		if (m_Renderer)
		{
			m_RestoreColor = m_Renderer.materials[m_MaterialIndex].color;
		}
	}

	public void vActivate()
	{
		if (m_Renderer)
		{
			m_Renderer.materials[m_MaterialIndex].color = m_Color;
		}
	}

	public void vRestore()
	{
		if (m_Renderer)
		{
			m_Renderer.materials[m_MaterialIndex].color = m_RestoreColor;
		}
	}
}
