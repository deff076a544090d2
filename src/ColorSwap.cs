using UnityEngine;

/// <summary>
/// A colour given to an object's renderer material while a variant is active. The colour the material had when the
/// swap was first initialised is the one restored.
/// </summary>
[System.Serializable]
public class ColorSwap
{
	public Color m_Color;

	private Renderer m_Renderer;
	private Color m_RestoreColor;

	public void vInit(GameObject poGameObject)
	{
		// Without an object or a renderer, the swap does nothing.
		m_Renderer = poGameObject ? poGameObject.renderer : null;
		if (m_Renderer)
		{
			m_RestoreColor = m_Renderer.material.color;
		}
	}

	public void vActivate()
	{
		if (m_Renderer)
		{
			m_Renderer.material.color = m_Color;
		}
	}

	public void vRestore()
	{
		if (m_Renderer)
		{
			m_Renderer.material.color = m_RestoreColor;
		}
	}
}
