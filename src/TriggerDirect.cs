/*
 * Relays Unity physics trigger enter, stay and exit events from this GameObject to one
 * ITriggerListener, passing itself and the other collider's transform. Static helpers find the
 * component on a named direct child, or on every descendant including inactive ones, and attach
 * the listener. Each event is dropped when the collider is missing, when SessionData.bGameReady()
 * is false, or when no listener is set, the last case logging a warning. Collider transforms are
 * cached in a dictionary shared by all instances.
 */
using UnityEngine;
using System.Collections.Generic;

// A Listening implementation that can inspect trigger enter event with custom listener
//
public class TriggerDirect : MonoBehaviour 
{
    /// <summary>
    /// Shared by every instance and keyed by collider, so repeated events from the same collider
    /// reuse the first transform lookup; entries are added here but never removed.
    /// </summary>
    static Dictionary<Collider, Transform> m_ColliderDictionary = new Dictionary<Collider, Transform>();

    Transform m_Transform;
    ITriggerListener m_Listener;

    private void Awake()
    {
        // Awake and poGetTransform both fill the cache lazily, so a caller reaching poGetTransform
        // before Awake still gets a valid transform.
        if (!m_Transform)
        {
            m_Transform = transform;
        }
    }

    public Transform poGetTransform()
    {
        if (!m_Transform)
        {
            m_Transform = transform;
        }
        return m_Transform;
    }

    public void vSetListener(ITriggerListener poListener)
    {
        m_Listener = poListener;
    }

    // get trigger listener from script: szTriggerGameObject is the name of the GameObject that holds the script
    //
    public static TriggerDirect poGetTrigger(string szTriggerGameObject, Transform poTransform)
    {
        if (!poTransform)
        {
            return null;
        }
        // Looks only at direct children by name; null comes back when the parent is null, the
        // child is absent, or the child has no TriggerDirect.
        Transform poChildTransform = poTransform.FindChild(szTriggerGameObject);
        if (!poChildTransform)
        {
            return null;
        }
        GameObject poChildGameObject = poChildTransform.gameObject;
        TriggerDirect poTrigger = poChildGameObject.GetComponent<TriggerDirect>();
        return poTrigger;
    }

    // can call TriggerDirect::vSetListener(poTransform.gameObject, ITriggerListener) 
    // to set the listener for all triggers under a game object, should only call once, 
    // especially called during Start()
    //
    public static void vSetListener(GameObject poListenerObject, ITriggerListener poListener)
    {
        if (!poListenerObject || poListener==null) return;
        // Passing true includes inactive descendants, so disabled triggers also receive the
        // listener; a TriggerDirect on poListenerObject itself is included too.
        TriggerDirect[] triggers = poListenerObject.GetComponentsInChildren<TriggerDirect>(true);
        if (triggers == null) return;
        for (int i = 0; i < triggers.Length; i++) triggers[i].vSetListener(poListener);
    }

    // get/set a trigger by its name and set its listener
    //
    public static TriggerDirect poSetListener(string szTriggerGameObject, Transform poListenerTransform, ITriggerListener poListener, bool bEnabled)
    {
        TriggerDirect poTrigger = poGetTrigger(szTriggerGameObject, poListenerTransform);
        if (!poTrigger) return null;
        poTrigger.vSetListener(poListener);
        // Only reached after a successful lookup, so a failed lookup changes neither the listener
        // nor the enabled state.
        poTrigger.enabled = bEnabled;
        return poTrigger;
    }

    // callback from unity
    //
    private void OnTriggerEnter(Collider other)
    {
        if (!other)
        {
            return;
        }
        // The lookup runs before the readiness check, so the shared cache fills even while the
        // game is not ready.
        Transform poTransform = poGetTransform(other);
        if (!SessionData.bGameReady())
        {
            return;
        }
        if (m_Listener == null)
        {
            Debug.LogWarning("TriggerDirect::OnTriggerEnter(): no listener");
            return;
        }

        m_Listener.vOnTriggerEnter(this, poTransform);
    }

    private void OnTriggerStay(Collider other)
    {
        if (!other)
        {
            return;
        }
        Transform poTransform = poGetTransform(other);
        if (!SessionData.bGameReady())
        {
            return;
        }
        if (m_Listener == null)
        {
            Debug.LogWarning("TriggerDirect::vOnTriggerStay(): no listener");
            return;
        }

        m_Listener.vOnTriggerStay(this, poTransform);
    }


    private void OnTriggerExit(Collider other)
    {
        if (!other)
        {
            return;
        }
        Transform poTransform = poGetTransform(other);
        if (!SessionData.bGameReady())
        {
            return;
        }
        if (m_Listener == null)
        {
            Debug.LogWarning("TriggerDirect::OnTriggerExit(): no listener");
            return;
        }

        m_Listener.vOnTriggerExit(this, poTransform);
    }

    /// <summary>
    /// Example: the first event from collider A stores A's transform; later events for A from any
    /// TriggerDirect return that stored value.
    /// </summary>
    private Transform poGetTransform(Collider poCollider)
    {
        // get transform
        Transform poTransform = null;
        if (!m_ColliderDictionary.TryGetValue(poCollider, out poTransform))
        {
            poTransform = poCollider.transform;
            m_ColliderDictionary.Add(poCollider, poTransform);
        }
        return poTransform;
    }
}
