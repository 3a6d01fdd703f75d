/*
 * Pickup that grants a bullet type. On Start it picks one bullet name at random from those
 * unlocked in the saved data and shows its sprite, destroying itself if none is unlocked. On use
 * it stores that name as the run's bullet and switches the player to it.
 */
using System.Linq;

using System;

using UnityEngine;

public class ItemBullet : DropItem
{
	[Serializable]
	public class BulletSpriteData
	{
		public string Name;
		public Sprite Sprite;
	}

    string bulletName;

    Player pl;

	SpriteRenderer spriteRenderer;

	public BulletSpriteData[] bulletSpriteDatas;

    void Start()
    {
		spriteRenderer = GetComponent<SpriteRenderer>();
        pl = GameManager.Instance.stage.player;
        var unlockedNames = GameManager.Instance.findAllBulletName().Where(t => DataManager.GameData.unlockedBullets.Contains(t)).ToArray();
        if (unlockedNames.Length == 0)
        {
            Destroy(this.gameObject);
            return;
        }
        bulletName = unlockedNames[UnityEngine.Random.Range(0, unlockedNames.Length)];
        ChangeSprite();
    }

	void ChangeSprite()
	{
		Debug.Log(bulletName);
		// Each unlocked name needs an entry in bulletSpriteDatas; without one FirstOrDefault
		// yields null and reading Sprite throws.
		spriteRenderer.sprite = bulletSpriteDatas.FirstOrDefault(t => t.Name == bulletName).Sprite;
	}
    public override void useItem()
    {
        DataManager.GameData.runBullet = bulletName;
        pl.ChangeBullet(bulletName);
    }
}
