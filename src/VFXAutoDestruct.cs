/*
 * Recycles a pooled effect once its trails and particle systems have finished. Awake records each
 * trail's original width, time and tint and registers the instance by game object. Each enable
 * starts a coroutine that restores the trails, counts them down and optionally fades them, and
 * compares elapsed time with the longest particle lifetime, recycling the transform when nothing
 * is alive. OnDisable zeroes the trails and resets timers for reuse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VFXAutoDestruct : MonoBehaviour
{
  const string c_szFadeColor = "_TintColor";

  /// <summary>
  /// Seconds of fading added after a trail's own time runs out; with zero, the trail's widths drop
  /// to zero on the frame its time ends.
  /// </summary>
  public float m_TrailRendererFadeTime;
  public bool m_TrailRendererFadeAlpha;
  public bool m_TrailRendererFadeWidth;

  private Transform m_Transform;
  private ParticleSystem[] m_apoParticleSystem;
  private int m_nParticleSystems;
  private float m_ParticleSystemMaxTime;
  /// <summary>
  /// Set true again on every enable, so vSetAutoDestruct(false) holds only until the next enable;
  /// false ends the coroutine loop without recycling.
  /// </summary>
  private bool m_AutoDestruct = true;
  private float m_LifeTime;

  private TrailRendererData[] m_apoTrailRendererData;
  private int m_nTrailRenderers;

  public class TrailRendererData
  {
    public TrailRenderer m_TrailRenderer;
    public Material m_Material;
    public Color m_OriginalMaterialColor;
    public float m_OriginalStartWidth;
    public float m_OriginalEndWidth;
    public float m_OriginalTime;
    public float m_TimeRemaining;
    public bool m_Fading;
  };

  void Awake()
  {
    m_Transform = transform;

    TrailRenderer[] aoTrailRenderers = m_Transform.GetComponentsInChildren<TrailRenderer>(true);
    if(aoTrailRenderers != null)
    {
      m_nTrailRenderers = aoTrailRenderers.Length;
      m_apoTrailRendererData = new TrailRendererData[m_nTrailRenderers];

      for(int nTrailRenderer = 0; nTrailRenderer < m_nTrailRenderers; ++nTrailRenderer)
      {
        TrailRenderer oTrailRenderer = aoTrailRenderers[nTrailRenderer];
        TrailRendererData oTrailRendererData = new TrailRendererData();
        m_apoTrailRendererData[nTrailRenderer] = oTrailRendererData;

        oTrailRendererData.m_TrailRenderer = oTrailRenderer;
        // The material property returns an instance owned by this renderer, so fading its alpha
        // leaves other trails alone.
        oTrailRendererData.m_Material = oTrailRenderer.material;
        oTrailRendererData.m_OriginalMaterialColor = oTrailRendererData.m_Material.GetColor(c_szFadeColor);
        oTrailRendererData.m_OriginalStartWidth = oTrailRenderer.startWidth;
        oTrailRendererData.m_OriginalEndWidth = oTrailRenderer.endWidth;
        oTrailRendererData.m_OriginalTime = oTrailRenderer.time;
        oTrailRendererData.m_TimeRemaining = oTrailRendererData.m_OriginalTime;

        // Turned off so Unity does not destroy the object when the trail goes idle; this script
        // decides when to recycle.
        oTrailRenderer.autodestruct = false;
      }
    }

    // Grab all particle systems
    m_apoParticleSystem = m_Transform.GetComponentsInChildren<ParticleSystem>();
    if(m_apoParticleSystem != null)
    {      
      m_nParticleSystems = m_apoParticleSystem.Length;
      foreach(ParticleSystem oParticleSystem in m_apoParticleSystem)
      {
        // A looping system never finishes, so the component removes itself and no recycling is
        // scheduled.
        if(oParticleSystem.loop)
        {
          Destroy(this);
          return;
        }
        // Example: delay 0.5, duration 2 and start lifetime 1 give 3.5 seconds; the largest such
        // value over all systems becomes the particle deadline.
        m_ParticleSystemMaxTime = Mathf.Max(m_ParticleSystemMaxTime, oParticleSystem.startDelay + oParticleSystem.duration + oParticleSystem.startLifetime);
      }
    }

    if(m_nTrailRenderers <= 0 && m_nParticleSystems <= 0)
    {
      Destroy(this);
      return;
    }

    // Dictionary.Add throws if this game object already has a registered instance;
    // VFXSpawnAndRecycle looks it up first.
    m_Dictionary.Add(gameObject, this);
  }

  /// <summary>
  /// Static registry from game object to its instance, read by poGetVFXAutoDestruct; entries are
  /// removed in OnDestroy.
  /// </summary>
  private static Dictionary<GameObject, VFXAutoDestruct> m_Dictionary = new Dictionary<GameObject, VFXAutoDestruct>();

  void OnDestroy()
  {
    m_Dictionary.Remove(gameObject);
  }

  public static VFXAutoDestruct poGetVFXAutoDestruct(GameObject poGameObject)
  {
    if(poGameObject == null)
      return null;

    VFXAutoDestruct pVFXAutoDestruct = null;
    if(m_Dictionary.TryGetValue(poGameObject, out pVFXAutoDestruct))
    {
      return pVFXAutoDestruct;
    }
    return null;
  }

  public void vSetAutoDestruct(bool bAutoDestruct)
  {
    m_AutoDestruct = bAutoDestruct;
  }

  void OnEnable()
  {
    m_AutoDestruct = true;

    StartCoroutine("vCheckParticleSystems");
  }

  void OnDisable()
  {
    if(m_apoTrailRendererData != null)
    {
      foreach(TrailRendererData oTrailRendererData in m_apoTrailRendererData)
      {
        TrailRenderer oTrailRenderer = oTrailRendererData.m_TrailRenderer;
        oTrailRendererData.m_Material.SetColor(c_szFadeColor, oTrailRendererData.m_OriginalMaterialColor);
        oTrailRendererData.m_TimeRemaining = oTrailRendererData.m_OriginalTime;
        oTrailRendererData.m_Fading = false;
        // Zero widths and time make a pooled trail draw nothing and keep no old points until the
        // coroutine restores the originals.
        oTrailRenderer.startWidth = 0;
        oTrailRenderer.endWidth = 0;
        oTrailRenderer.time = 0;
      }
    }

    m_LifeTime = 0;
  }

  IEnumerator vCheckParticleSystems()
  {
    // For two frames after enabling, trails keep their zeroed values from a previous disable, so
    // an effect moved right after enabling draws no streak from its old spot.
    yield return true;

    yield return true;

    foreach(TrailRendererData oTrailRendererData in m_apoTrailRendererData)
    {
      oTrailRendererData.m_TrailRenderer.startWidth = oTrailRendererData.m_OriginalStartWidth;
      oTrailRendererData.m_TrailRenderer.endWidth = oTrailRendererData.m_OriginalEndWidth;
      oTrailRendererData.m_TrailRenderer.time = oTrailRendererData.m_OriginalTime;
    }

    while(m_AutoDestruct)
    {
      bool bTrailAlive = false;
      foreach(TrailRendererData oTrailRendererData in m_apoTrailRendererData)
      {
        // Don't fade if infinite time
        if(oTrailRendererData.m_OriginalTime == Mathf.Infinity)
        {
          bTrailAlive = true;
          continue;
        }

        // Update current fade duration
        oTrailRendererData.m_TimeRemaining -= Time.deltaTime;

        if(!oTrailRendererData.m_Fading)
        {
          if(oTrailRendererData.m_TimeRemaining <= 0)
          {
            if(m_TrailRendererFadeAlpha || m_TrailRendererFadeWidth)
            {
              oTrailRendererData.m_Fading = true;
              // Example: trail time 1 and fade time 0.5; after 1 second fading starts with about
              // 0.5 seconds left, and at 0.25 left the fade percent is 0.5.
              oTrailRendererData.m_TimeRemaining += m_TrailRendererFadeTime;
            }
          }
        }

        if(oTrailRendererData.m_TimeRemaining > 0)
        {
          bTrailAlive = true;

          // Update fading
          if(oTrailRendererData.m_Fading)
          {
            float fFadePercent = (m_TrailRendererFadeTime > 0) ? (oTrailRendererData.m_TimeRemaining / m_TrailRendererFadeTime) : 0;

            if(m_TrailRendererFadeAlpha)
            {
              Color oColor = oTrailRendererData.m_Material.GetColor(c_szFadeColor);
              // Alpha scales from the original value, not the current one, so successive frames do
              // not compound the fade.
              oColor.a = oTrailRendererData.m_OriginalMaterialColor.a * fFadePercent;
              oTrailRendererData.m_Material.SetColor(c_szFadeColor, oColor);
            }

            if(m_TrailRendererFadeWidth)
            {
              oTrailRendererData.m_TrailRenderer.startWidth = oTrailRendererData.m_OriginalStartWidth * fFadePercent;
              oTrailRendererData.m_TrailRenderer.endWidth = oTrailRendererData.m_OriginalEndWidth * fFadePercent;
            }
          }
        }
        else
        {
          // Time is up, just disable the trail renderer
          oTrailRendererData.m_TrailRenderer.startWidth = 0;
          oTrailRendererData.m_TrailRenderer.endWidth = 0;
        }
      }

      // Check life time
      bool bParticleSystemAlive = false;
      if(m_nParticleSystems > 0)
      {
        // The comparison uses elapsed time before this frame's increment, so systems count as
        // alive through the frame that reaches the deadline.
        if(m_LifeTime <= m_ParticleSystemMaxTime)
        {
          bParticleSystemAlive = true;
        }
      }
      m_LifeTime += Time.deltaTime;

      if(!bTrailAlive && !bParticleSystemAlive)
      {
        // The loop stops right after recycling so the same transform is not handed over twice.
        Recycler.vRecycle(m_Transform);
        break;
      }

      yield return true;
    }

    yield return true;
  }
}
