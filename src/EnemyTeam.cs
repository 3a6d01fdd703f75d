using System.Linq;
using UnityEngine;

public class EnemyTeam : MonoBehaviour
{
    public EnemyTeamMotion teamMotion; // 複製元のチームコンポーネント

    private EnemyMotion[] enemys; // 子に配置された Enemy

    void Awake()
    {
        // Collected in Awake, so only children that exist at that moment get a copy.
        enemys = GetComponentsInChildren<EnemyMotion>();        
        awakeTeam();
    }

	public void awakeTeam()
	{
		enemys.ToList().ForEach(t =>
        {
            // Awake has already given this enemy its copy when the release calls this again.
            if (t.GetComponent<EnemyTeamMotion>() != null) return;
            // A copy of the template component's runtime type is added to each child EnemyMotion
            // object, so subclass behavior is kept.
            EnemyTeamMotion copy =  (EnemyTeamMotion)t.gameObject.AddComponent(teamMotion.GetType());
            copy.CopyPrefabValue(teamMotion);
        });
    }
}
