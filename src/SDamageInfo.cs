/*
 * Plain holder for one hit: damage type, amount, and the attacker's object and component.
 */
using UnityEngine;

public class SDamageInfo
{
    public EDamage m_eType;
    public float m_fDamage;

    public GameObject m_poAttackerObject;
    public Component m_poAttackerComponent;
}
