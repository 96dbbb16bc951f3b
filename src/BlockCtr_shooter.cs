using UnityEngine;

/// <summary>
/// A normal block that fires a bullet at the player from where it stands at each wave end.
/// </summary>
public class BlockCtr_shooter : BlockCtr_normal
{
    void Awake()
    {
        MainBattleCtr._self.waveEnd.AddListener(Shoot);
    }

    void Shoot()
    {
        Instantiate(Resources.Load<GameObject>("Prefabs/enemyBullet"), transform.position, Quaternion.identity);
        GameAudioCtr._self.MonsterShoot();
    }
}
