using System;

/// <summary>
/// A row of Config/Sys_EnemyGroup: the enemy group prefab (a Resources path) that a stage and
/// sub-stage place at its start. Stage and SubStage are 1-based.
/// </summary>
[Serializable]
public class Sys_EnemyGroup
{
	public int Id;
	public int Stage;
	public int SubStage;
	public string Group;
}
