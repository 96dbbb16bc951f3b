/*
 * Drives the black-hole ball. Each frame it may fix the next launch point from where it crosses y
 * = -8, removes itself once it leaves the play area, and caps its speed using the BallCtr on the
 * same object. Each collision speeds it up by 10%. On the first block hit it swallows the block,
 * or, for a boss block, glides to the boss and vanishes. Both paths remove the ball from
 * MainBattleCtr.ballList before destroying it. A Rigidbody2D and a BallCtr must sit on the same
 * object.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BallCtr_blackhole : MonoBehaviour
{
    bool isBlowed;
    private void Awake()
    {
    }
    void Start()
    {

    }

    public void init(int _damage, float _maxSpeed, float _startSpeed)
    {
    }

    void Update()
    {
        // Only the first ball to drop below -8 while MainBattleCtr.ifCanSetStartPoint is set
        // decides the launch point, because it then clears the flag.
        if (MainBattleCtr.ifCanSetStartPoint && this.transform.position.y < -8f)
        {
            // Extrapolates along the velocity to y = -8 with x + vx / vy * (-8 - y). At (1, -8.5)
            // with velocity (2, -4) this gives 1 + (-0.5)(0.5) = 0.75, which is then clamped to
            // [-4, 4].
            MainBattleCtr.startPoint.x = this.transform.position.x + this.GetComponent<Rigidbody2D>().velocity.x / this.GetComponent<Rigidbody2D>().velocity.y * (-8 - this.transform.position.y);
            MainBattleCtr.startPoint.x = Mathf.Clamp(MainBattleCtr.startPoint.x, -4f, 4f);
            MainBattleCtr._self.playerMarker.transform.position = MainBattleCtr.startPoint;
            MainBattleCtr._self.playerMarker.GetComponent<Renderer>().enabled = true;
            MainBattleCtr.ifCanSetStartPoint = false;
        }

        // Leaving the area (below y -10 or beyond x ±9) removes the ball from the list and
        // destroys it.
        if (this.transform.position.y < -10f || this.transform.position.x < -9f || this.transform.position.x > 9f)
        {
            MainBattleCtr.ballList.Remove(this.gameObject);
            Destroy(this.gameObject);
        }
        // Rescales velocity to maxSpeed while keeping its direction, which holds back the 10%
        // boost from each collision.
        if (this.GetComponent<Rigidbody2D>().velocity.magnitude >= this.GetComponent<BallCtr>().maxSpeed)
        {
            this.GetComponent<Rigidbody2D>().velocity = this.GetComponent<Rigidbody2D>().velocity.normalized * this.GetComponent<BallCtr>().maxSpeed;
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        this.GetComponent<Rigidbody2D>().velocity *= 1.1f;

        //撞到方块
        if (collision.gameObject.GetComponent<BlockCtr>() && !isBlowed)
        {
            // Limits block handling to the first block contact; later contacts only speed the ball
            // up.
            isBlowed = true;

            if (collision.gameObject.GetComponent<BlockCtr>().blockType != "boss")
            {
                this.createVfxHit_blackhole(collision.gameObject);
            }
            else
            {
                // For a boss block, the body is put to sleep and tweened to the boss centre over
                // 0.5 s, then destroyed just after the tween ends.
                if(!ifBlowed)
                {
                    MainBattleCtr.ballList.Remove(this.gameObject);
                    this.GetComponent<Rigidbody2D>().Sleep();
                    this.transform.DOMove(collision.gameObject.transform.position, 0.5f);
                    Destroy(this.gameObject, 0.5f+0.01f);
                }
                
            }   
        }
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
    bool ifBlowed;
    private void createVfxHit_blackhole(GameObject _hitBlock)
    {
        // A boss block is skipped once ifBlowed is set; OnCollisionEnter2D only sends non-boss
        // blocks here.
        if(ifBlowed&& _hitBlock.GetComponent<BlockCtr>().blockType =="boss")
        {
            return;
        }
        this.ifBlowed = true;
        // The block is notified through DorpHole before its tweens start.
        _hitBlock.GetComponent<BlockCtr>().DorpHole();

        GameObject vfxBlackhole = Instantiate(Resources.Load("Prefabs/blackhole"), _hitBlock.transform.position, Quaternion.identity) as GameObject;
        // From() makes the hole grow from scale 0 to its prefab scale over 0.2 s.
        vfxBlackhole.transform.DOScale(0 ,0.2f).From().SetEase(Ease.OutSine);

        MainBattleCtr.ballList.Remove(this.gameObject);
        this.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        this.transform.DOMove(_hitBlock.transform.position, 0.5f);
        Destroy(this.gameObject, 0.5f);

        // The block is raised by 0.3625 and tilted 30°. It then shrinks after 0.1 s while
        // DOLocalMoveY targets 3 × 0.3625 = 1.0875 below the raised y over 0.3 s, so it appears to
        // drop into the hole.
        Vector3 _newPosition = _hitBlock.transform.position;
        _newPosition.y += 0.3625f;
        _hitBlock.transform.position = _newPosition;
        _hitBlock.transform.Rotate(new Vector3(0, 0, 30));
        _hitBlock.transform.DOScale(0, 0.2f).SetEase(Ease.InSine).SetDelay(0.1f);
        _hitBlock.transform.DOLocalMoveY(_hitBlock.transform.position.y -3*0.3625f, 0.3f).SetEase(Ease.InSine);
        // Turning off the collider stops other balls from hitting the block while it animates.
        _hitBlock.GetComponent<BoxCollider2D>().enabled = false;

        // The hole shrinks from 0.2 s to 0.7 s and is destroyed at 0.7 s, when that tween ends.
        vfxBlackhole.transform.DOScale(0, 0.5f).SetDelay(0.2f).SetEase(Ease.InSine);
        Destroy(vfxBlackhole, 0.7f);


    }
}
