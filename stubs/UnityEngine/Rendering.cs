// Stand-in for Unity 4's rendering types: Renderer, MeshRenderer, SkinnedMeshRenderer, TrailRenderer, Material, Shader,
// Texture, Texture2D, ParticleSystem and GUILayout. They keep their state; nothing is drawn or emitted.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
	}

	public class Texture : Object
	{
		[SerializeField] private int m_nWidth;
		[SerializeField] private int m_nHeight;

		public virtual int width { get { return m_nWidth; } set { m_nWidth = value; } }
		public virtual int height { get { return m_nHeight; } set { m_nHeight = value; } }
	}

	public class Texture2D : Texture
	{
		/// <summary>
		/// Only the size is stored here, unlike Unity, where the constructor also allocates the
		/// texture's pixel data.
		/// </summary>
		public Texture2D(int nWidth, int nHeight)
		{
			width = nWidth;
			height = nHeight;
		}
	}

	// Named properties kept in dictionaries; a property exists once set.
	public class Material : Object
	{
		private Dictionary<string, Color> m_dictColors = new Dictionary<string, Color>();
		private Dictionary<string, Texture> m_dictTextures = new Dictionary<string, Texture>();

		/// <summary>
		/// The shader argument is ignored and the name is left empty, unlike Unity, where the new
		/// material takes the given shader.
		/// </summary>
		public Material(Shader poShader)
		{
			name = "";
		}

		public Material(Material poSource)
		{
			name = poSource.name;
			m_dictColors = new Dictionary<string, Color>(poSource.m_dictColors);
			m_dictTextures = new Dictionary<string, Texture>(poSource.m_dictTextures);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public bool HasProperty(string szName)
		{
			return m_dictColors.ContainsKey(szName) || m_dictTextures.ContainsKey(szName);
		}

		public Color GetColor(string szName)
		{
			Color clrValue;
			return m_dictColors.TryGetValue(szName, out clrValue) ? clrValue : new Color(0f, 0f, 0f, 0f);
		}

		public void SetColor(string szName, Color clrValue)
		{
			m_dictColors[szName] = clrValue;
		}

		public Texture GetTexture(string szName)
		{
			Texture poTexture;
			return m_dictTextures.TryGetValue(szName, out poTexture) ? poTexture : null;
		}

		public void SetTexture(string szName, Texture poTexture)
		{
			m_dictTextures[szName] = poTexture;
		}
	}

	public class Renderer : Component
	{
		[SerializeField] private bool m_bEnabled = true;
		[SerializeField] private Material[] m_aoSharedMaterials = new Material[0];

		// Whether material/materials already handed this renderer its own copies (not carried by Instantiate, as in
		// Unity where the copy makes its own instances again).
		private bool m_bInstanced;

		public bool enabled { get { return m_bEnabled; } set { m_bEnabled = value; } }

		public Material sharedMaterial
		{
			get { return m_aoSharedMaterials.Length > 0 ? m_aoSharedMaterials[0] : null; }
			set
			{
				if (m_aoSharedMaterials.Length == 0)
				{
					m_aoSharedMaterials = new Material[1];
				}
				m_aoSharedMaterials[0] = value;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_aoSharedMaterials.Clone(); }
			set { m_aoSharedMaterials = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		// This renderer's own copy of the first material (made on first use, as in Unity).
		public Material material
		{
			get
			{
				vInstanceMaterials();
				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
			}
		}

		public Material[] materials
		{
			get
			{
				vInstanceMaterials();
				return sharedMaterials;
			}
			set
			{
				sharedMaterials = value;
			}
		}

		private void vInstanceMaterials()
		{
			if (m_bInstanced)
			{
				return;
			}
			m_bInstanced = true;
			for (int nIndex = 0; nIndex < m_aoSharedMaterials.Length; nIndex++)
			{
				if (m_aoSharedMaterials[nIndex] != null)
				{
					Material oCopy = new Material(m_aoSharedMaterials[nIndex]);
					oCopy.name = m_aoSharedMaterials[nIndex].name + " (Instance)";
					m_aoSharedMaterials[nIndex] = oCopy;
				}
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class TrailRenderer : Renderer
	{
		[SerializeField] private float m_fStartWidth = 1f;
		[SerializeField] private float m_fEndWidth = 1f;
		[SerializeField] private float m_fTime = 5f;
		[SerializeField] private bool m_bAutodestruct;

		public float startWidth { get { return m_fStartWidth; } set { m_fStartWidth = value; } }
		public float endWidth { get { return m_fEndWidth; } set { m_fEndWidth = value; } }
		// Seconds a trail point lives.
		public float time { get { return m_fTime; } set { m_fTime = value; } }
		public bool autodestruct { get { return m_bAutodestruct; } set { m_bAutodestruct = value; } }
	}

	public class ParticleSystem : Component
	{
		[SerializeField] private bool m_bLoop = true;
		[SerializeField] private float m_fStartDelay;
		[SerializeField] private float m_fDuration = 5f;
		[SerializeField] private float m_fStartLifetime = 5f;

		public bool loop { get { return m_bLoop; } set { m_bLoop = value; } }
		public float startDelay { get { return m_fStartDelay; } set { m_fStartDelay = value; } }
		// Length of one emission cycle, in seconds (set in the editor in Unity).
		public float duration { get { return m_fDuration; } set { m_fDuration = value; } }
		public float startLifetime { get { return m_fStartLifetime; } set { m_fStartLifetime = value; } }
	}

	// Immediate-mode GUI: nothing is drawn.
	public static class GUILayout
	{
		public static void Label(string szText)
		{
		}
	}
}
