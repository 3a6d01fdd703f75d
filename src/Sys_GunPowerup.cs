using System;

/// <summary>
/// A row of Config/Sys_GunPowerup: for guns whose name contains GunName, the velocity and interval
/// multipliers by power level 0..4, ':'-separated.
/// </summary>
[Serializable]
public class Sys_GunPowerup
{
	public int Id;
	public string GunName;
	public string VelocityAdd;
	public string IntervalAdd;
}
