/*
 * Holds a ball's damage, speed cap and start speed. On each collision it plays the skill-ball
 * sound for ballTypeStr when the other object has a BlockCtr, and the wall sound otherwise.
 */
using UnityEngine;

public class BallCtr : MonoBehaviour
{
    public int damage = 19;
    public float maxSpeed = 30;
    public float ballStartSpeed = 10;
    public string ballTypeStr;
    /// <summary>
    /// Resets the fields to 19, 30 and 10, overwriting inspector values; init can replace them
    /// afterwards.
    /// </summary>
    private void Awake()
    {
        this.damage = 19;
        this.maxSpeed = 30f;
        ballStartSpeed = 10;
    }
    void Start()
    {

    }

    public void init(int _damage, float _maxSpeed, float _startSpeed)
    {
        this.damage = _damage;
        this.maxSpeed = _maxSpeed;
        this.ballStartSpeed = _startSpeed;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        //球撞到方块
        if (collision.gameObject.GetComponent<BlockCtr>())
        {
            GameAudioCtr._self.HitSkillBall(ballTypeStr);
        }

        //球撞到墙壁
        else
        {
            GameAudioCtr._self.HitWall();
        }
    }
}
