/*
 * Acts as a no-spawn zone. When an object is reported inside the trigger, it decides by the
 * object's name whether the object may be taken back. If so, it asks the matching spawn manager to
 * spawn again soon, restores the bucket entry and recycles the object. The three spawn managers
 * are found by scene path once and shared through static fields by every instance. Objects that
 * have already started acting, such as pigs that have moved, are left in place.
 */
using UnityEngine;

public class BatsRecycleNewObjects : MonoBehaviour, ITriggerListener {
    /// <summary>
    /// Filled only while the background manager is null, so all three lookups run together. A
    /// missing scene object leaves its field null, and objects of that category are then recycled
    /// without a retry.
    /// </summary>
    private static SpawnManager m_SpawnManagerBackground = null;
    private static SpawnManager m_SpawnManagerForeground = null;
    private static SpawnManager m_SpawnManagerPowerUps = null;

    private void Awake() {
        // Registers for trigger callbacks and expects a TriggerDirect on the same object.
        TriggerDirect poTrigger = gameObject.GetComponent<TriggerDirect>();
        poTrigger.vSetListener(this);
    }
    
    private void OnEnable() {
        if(m_SpawnManagerBackground == null) {
            GameObject poManagerObject = GameObject.Find("/Root_Gameplay/GameplayAnchor/SpawnManagerBackground");
            m_SpawnManagerBackground = poManagerObject ? poManagerObject.GetComponent<SpawnManager>() : null;

            poManagerObject = GameObject.Find("/Root_Gameplay/GameplayAnchor/SpawnManagerForeground");
            m_SpawnManagerForeground = poManagerObject ? poManagerObject.GetComponent<SpawnManager>() : null;

            poManagerObject = GameObject.Find("/Root_Gameplay/GameplayAnchor/SpawnManagerPowerUps");
            m_SpawnManagerPowerUps = poManagerObject ? poManagerObject.GetComponent<SpawnManager>() : null;
        }
    }
    
    public void vOnTriggerEnter(TriggerDirect poTrigger, Transform poTransform) {
        if(!poTransform) {
            return;
        }
        
        bool bRetry = false;
        Pig poPig = null; 
        Clovis poClovis = null;
            
        GameObject poObject = poTransform.gameObject;
        
        // The first pass decides eligibility. Pigs and Clovis qualify only while idle or
        // hypnotised and before they have moved, and LeWurstSuper only within its first 3 frames
        // alive. The listed scenery is only logged, and any other name, plain "LeWurst" included,
        // always qualifies.
        switch(poObject.name) {
            
            case ("BloodPig"):
            case ("GarlicPig"):
                poPig = poObject.GetComponent<Pig>();
                bRetry = poPig && (poPig.eGetCurrentState() == EStateMachineState.Idle || poPig.eGetCurrentState() == EStateMachineState.Hypnosis) && !poPig.bHasMoved();
                break;
            case ("Clovis"):
                poClovis = poObject.GetComponent<Clovis>();
                bRetry = poClovis && (poClovis.eGetCurrentState() == EStateMachineState.IdleBelow || poClovis.eGetCurrentState() == EStateMachineState.Hypnosis) && !poClovis.bGetHasRun();
                break;
            case ("LeWurstSuper"):
                LeWurst poWurst = poObject.GetComponent<LeWurst>();
                bRetry = poWurst && (poWurst.nGetFramesAlive() < 3);
                break;
                
            case ("Cottage_A"):
            case ("Cottage_B"):
            case ("Dinolegs"):
            case ("skulltree"):
                Debug.LogWarning("nospawn zone disabled env object " + poObject.name);
                break;
            // Signs handle their own retry and are never recycled here.
            case ("Sign"):
                DistanceSign poSign = poObject.GetComponent<DistanceSign>();
                if(poSign) {
                    poSign.vRetry();    
                }
                return;
            default:
                bRetry = true;
                break;
        }
		
        if(!bRetry) { 
            return; 
        }
        
		SpawnManager poSpawnManager = null;
        Spudzy poSpudzy = null;
        // The second pass picks the manager to retry. Names not listed here, such as an unknown
        // object that qualified by default, are recycled without any retry.
        switch(poObject.name) {
        
            case ("BloodPig"):
            case ("GarlicPig"):
                // Pigs go back to the foreground or background manager depending on which plane
                // they are in.
                poSpawnManager = LeVamp.bInFrontPlane(poTransform) ? m_SpawnManagerForeground : m_SpawnManagerBackground;
                break;
            
            case ("LeWurst"):
            case ("LeWurstSuper"):
            case ("LightShaft"):
            case ("SpudzySuper"):
                poSpawnManager = m_SpawnManagerForeground;
                break;
            
            case ("PowerupBat"):
            case ("PowerUpCoinMultiplier"):
            case ("PowerupHypnosis"):
            case ("PowerupJitterbean"):
            case ("PowerupSunblock"):
                poSpawnManager = m_SpawnManagerPowerUps;
                break;

            case ("Clovis"):
                poSpawnManager = m_SpawnManagerForeground;
                // A super Clovis comes with a Spudzy and a second Clovis, and those are recycled
                // as well so no part of the group is left on screen.
                if(poClovis && poClovis.bIsSuperClovis()) {
                    poSpudzy = poClovis.poGetSpudzy();
                    if(poSpudzy) {
                        Recycler.vRecycle(poSpudzy.poGetTransform());
                    }
                    Clovis poOtherClovis = poClovis.poGetOtherClovis();
                    if(poOtherClovis) {
                        Recycler.vRecycle(poOtherClovis.poGetTransform());
                    }
                }
                break;
            
            case ("Spudzy"):
                poSpawnManager = m_SpawnManagerForeground;
                poSpudzy = poObject.GetComponent<Spudzy>();
                // Mirrors the Clovis case: a super Spudzy takes its Clovis and its partner Spudzy
                // with it.
                if(poSpudzy && poSpudzy.bIsSuperClovisSpudzy()) {
                    poClovis = poSpudzy.poGetClovis();
                    if(poClovis) {
                        Recycler.vRecycle(poClovis.poGetTransform());
                    }
                    Spudzy poOtherSpudzy = poSpudzy.poGetOtherSpudzy();
                    if(poOtherSpudzy) {
                        Recycler.vRecycle(poOtherSpudzy.poGetTransform());
                    }
                }
                break;
                
        }
        
        // vRetry replaces the manager's countdown with its retry delay, and vUnDump is called on
        // the bucket whose type equals the object's name, before the object itself is recycled.
        if(poSpawnManager != null) {
            poSpawnManager.vRetry();
            
			SpawnBucket poBucket = poSpawnManager.poGetBucket(poObject.name);
            if(poBucket != null) {
                poBucket.vUnDump();
            }
        }
        Recycler.vRecycle(poTransform);
    }
    
    /// <summary>
    /// An object that stays inside the zone gets the same handling on every stay callback, so one
    /// that becomes eligible later is processed then.
    /// </summary>
    public void vOnTriggerStay(TriggerDirect poTrigger, Transform poTransform) { vOnTriggerEnter(poTrigger, poTransform); }
    public void vOnTriggerExit(TriggerDirect poTrigger, Transform poTransform) { }
}
