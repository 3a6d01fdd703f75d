using System;

/// <summary>
/// A row of Config/Sys_BulletPowerup: for bullets whose name contains BulletName, the power and
/// lifetime multipliers by power level 0..4, ':'-separated.
/// </summary>
[Serializable]
public class Sys_BulletPowerup
{
	public int Id;
	public string BulletName;
	public string PowerAdd;
	public string LifetimeAdd;
}
