/*
 * Overrides startSkill with an empty body, so no effect plays and running is left unchanged.
 */
using UnityEngine;

// ソウルパワー
public class SkillPower : Skill {
	public override void startSkill(){
	}
}
