using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Releases each enemy team once, when the stage kill count reaches that team's defeatCount.
/// </summary>
public class EnemyTeamGroup : MonoBehaviour
{
	[System.Serializable]
	public class TeamGroupData
	{
		public int defeatCount;
		public EnemyTeam EnemyTeam;
	}

	[System.Serializable]
	public class MiddBossDropData
	{
		public GameObject Item;
		public float DropRate;
	}

	public List<TeamGroupData> groupDatas = new List<TeamGroupData>();
	public List<MiddBossDropData> middBossDropDatas = new List<MiddBossDropData>();

	/// <summary>
	/// Tracks which teams have already been released, so a kill count that stays unchanged across
	/// frames triggers a team only once.
	/// </summary>
	Dictionary<TeamGroupData, bool> released = new Dictionary<TeamGroupData, bool>();

	void Awake()
	{
		this.groupDatas.ForEach(t =>
		{
			// Teams start hidden and are shown only when their kill count is reached.
			if (t.EnemyTeam.gameObject.activeInHierarchy) t.EnemyTeam.gameObject.SetActive(false);
			this.released.Add(t, false);
		});
	}

	void Update()
	{
		this.transform.position = GameManager.Instance.stage.player.transform.position;
		int count = GameManager.Instance.stage.defeatCount;
		// The first entry whose count has been reached and that has not come out yet is released,
		// so kills that jump past a count in one frame still release its team.
		var groupData = this.groupDatas.FirstOrDefault(t => t.defeatCount <= count && !this.released[t]);
		if (groupData != null && !this.released[groupData])
		{
			this.released[groupData] = true;
			groupData.EnemyTeam.gameObject.SetActive(true);
			groupData.EnemyTeam.gameObject.tag = this.tag;
			groupData.EnemyTeam.awakeTeam();
			// Detaching lets the released team stop following this object, which tracks the player
			// every frame.
			groupData.EnemyTeam.transform.SetParent(null);
		}
	}
}
