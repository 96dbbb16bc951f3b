/*
 * Drives the bomb ball. It spins its 3D model and shares the launch-point, bounds and speed-cap
 * logic of the other ball types. Each collision boosts speed by 10% and spawns a directional hit
 * effect. The first block hit also sets off an explosion. The explosion adds an effect to
 * MainBattleCtr.fireList, removes and destroys the ball, and shakes the camera. It then deals
 * blast damage to every block in MainBattleCtr.blockList whose centre is within 2.175 of the
 * struck block.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BallCtr_blowball : MonoBehaviour
{
    public GameObject bomb3D;

    //顶部爆炸的情况下能否触发爆炸伤害
    bool ifBlowed;
    private void Awake()
    {
    }
    void Start()
    {
        this.GetComponent<Rigidbody2D>().angularVelocity = -0f;
        // Turns the model 1600° about x over 5 s.
        this.bomb3D.transform.DORotate(new Vector3(1600f, 0, 0), 5f, RotateMode.LocalAxisAdd);
    }

    public void init(int _damage, float _maxSpeed, float _startSpeed)
    {

    }

    void Update()
    {

        if (MainBattleCtr.ifCanSetStartPoint && this.transform.position.y < -8f)
        {
            MainBattleCtr.startPoint.x = this.transform.position.x + this.GetComponent<Rigidbody2D>().velocity.x / this.GetComponent<Rigidbody2D>().velocity.y * (-8 - this.transform.position.y);
            MainBattleCtr.startPoint.x = Mathf.Clamp(MainBattleCtr.startPoint.x, -4f, 4f);
            MainBattleCtr._self.playerMarker.transform.position = MainBattleCtr.startPoint;
            MainBattleCtr._self.playerMarker.GetComponent<Renderer>().enabled = true;
            MainBattleCtr.ifCanSetStartPoint = false;
        }

        if (this.transform.position.y < -10f || this.transform.position.x < -9f || this.transform.position.x > 9f)
        {
            MainBattleCtr.ballList.Remove(this.gameObject);
            Destroy(this.gameObject);
        }
        if (this.GetComponent<Rigidbody2D>().velocity.magnitude >= this.GetComponent<BallCtr>().maxSpeed)
        {
            this.GetComponent<Rigidbody2D>().velocity = this.GetComponent<Rigidbody2D>().velocity.normalized * this.GetComponent<BallCtr>().maxSpeed;
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        this.GetComponent<Rigidbody2D>().velocity *= 1.1f;

        //撞到方块
        if (collision.gameObject.GetComponent<BlockCtr>())
        {
            BlockCtr _block = collision.gameObject.GetComponent<BlockCtr>();
            Vector2 _hitpoint = collision.GetContact(0).point;
            // The struck block takes normal damage first. If it is in blockList, it sits at
            // distance 0 from the blast and takes blast damage as well.
            _block.TakeDamage(this.GetComponent<BallCtr>().damage, _hitpoint);
            this.createVfxHit_firball(collision.GetContact(0).point, collision);
        }
        // Still runs after the explosion destroyed the ball, because Unity defers destruction to
        // the end of the frame.
        this.createVfxHit(collision.GetContact(0).point);
    }

    private void createVfxHit(Vector2 _position)
    {
        GameObject vfxHit = Instantiate(Resources.Load("Prefabs/vfx_hit_normal"), _position, Quaternion.identity) as GameObject;

        float dx = _position.x - this.transform.position.x;
        float dy = _position.y - this.transform.position.y;
        if (Mathf.Abs(dx) > Mathf.Abs(dy))
        {
            if (dx > 0)
            {
                vfxHit.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
            }
            else
            {
                vfxHit.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
            }
        }
        else
        {
            if (dy > 0)
            {
                vfxHit.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180));
            }
        }

        Destroy(vfxHit, 0.5f);
    }


    private void createVfxHit_firball(Vector2 _position, Collision2D _collision)
    {
        print("fire");
        //顶部爆炸的情况下能否触发爆炸伤害
        if (this.ifBlowed)
        {
            return;
        }
        // Set before anything else, so later contacts skip the blast.
        this.ifBlowed = true;

        //顶部大爆炸
        GameObject vfxFire = Instantiate(Resources.Load("Prefabs/vfx_blowball"), _collision.transform.position, Quaternion.identity) as GameObject;
        Destroy(vfxFire, 1.5f);
        vfxFire.transform.DOScale(0, 0.3f).From();
        MainBattleCtr.fireList.Add(vfxFire);
        MainBattleCtr.ballList.Remove(this.gameObject);
        // Destruction is deferred, so GetComponent<BallCtr>() in the loop below still works this
        // frame.
        Destroy(this.gameObject);


        MainBattleCtr.ShakeCamera(0.5f, 0.2f, 15);
        //撞到方块时
        for (int i = 0; i < MainBattleCtr.blockList.Count; i++)
        {
            // Measured between centres: a block 2 units to the side is hit, while one at (2, 1),
            // about 2.236 away, is not.
            if ((MainBattleCtr.blockList[i].transform.position - _collision.gameObject.transform.position).magnitude < 2.175f)
            {
                MainBattleCtr.blockList[i].GetComponent<BlockCtr>().TakeBlowDamage(this.GetComponent<BallCtr>().damage, _collision.transform.position);
            }
        }
    }
}
