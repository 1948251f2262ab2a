/*
 * Serializable settings handed to Ability.UpdateAbilityProperties; the climb subclass adds no
 * fields.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
[Serializable]
public class AbilityAdapater
{
    public bool useAdapter;
}

[Serializable]
public class ClimbAbilityAdapter : AbilityAdapater
{

}
