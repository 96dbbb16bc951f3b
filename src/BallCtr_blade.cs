/*
 * Drives the blade ball. Its two child balls spin forever, and a child trigger reports block
 * contacts to hitBlock. hitBlock spawns an angled slash effect, deals blade damage at the block's
 * closest point, and counts down uses until the ball is removed. Update shares the launch-point,
 * bounds and speed-cap logic of the other ball types. It also keeps _rotation, the velocity angle
 * folded into -90..90, for the slash effect. Solid collisions only speed the ball up by 10% and
 * show a hit effect.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BallCtr_blade : MonoBehaviour
{
    GameObject bladeMask ;
    public GameObject ball01;
    public GameObject ball02;

    /// <summary>
    /// Block hits left before the ball is destroyed.
    /// </summary>
    int bladeTime = 6;
    float _rotation;


    private void Awake()
    {
    }
    void Start()
    {
        bladeMask = FindChild.GetChild(this.transform, "bladeMask").gameObject;
        // Adds -360° about z every 0.5 s, looping with linear ease, so each child spins clockwise
        // at 720° per second.
        ball01.transform.DOLocalRotate(new Vector3(0,0,360*(-1)), 0.5f, RotateMode.LocalAxisAdd).SetLoops(-1).SetEase(Ease.Linear);
        ball02.transform.DOLocalRotate(new Vector3(0,0,360*(-1)), 0.5f, RotateMode.LocalAxisAdd).SetLoops(-1).SetEase(Ease.Linear);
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
        // Turns velocity into degrees and folds it into [-90, 90] so the slash is never drawn
        // upside down; moving up-left at 135° becomes -45°.
        _rotation = Mathf.Atan2(this.GetComponent<Rigidbody2D>().velocity.y,this.GetComponent<Rigidbody2D>().velocity.x)/Mathf.PI * 180;
        if (_rotation > 90)
        {
            _rotation += -180;
        }
        else if(_rotation < -90)
        {
            _rotation +=180;
        }

    }
    /// <summary>
    /// Called by BallCtr_blade2 when its trigger touches a block.
    /// </summary>
    public void hitBlock(Collider2D collision)
    {

        GameObject vfxHit = Instantiate(Resources.Load("Prefabs/vfx_hit_blade"), this.transform.position, Quaternion.identity) as GameObject;

        vfxHit.transform.localEulerAngles = new Vector3(0, 0, this._rotation);

        Destroy(vfxHit, 0.5f);

        // The damage point is the collider's point closest to the ball.
        collision.GetComponent<BlockCtr>().TakeBladeDamage(this.GetComponent<BallCtr>().damage, collision.ClosestPoint(this.transform.position));
        // Starting from 6, the sixth hit brings the count to 0, which removes the ball from
        // ballList and destroys it.
        bladeTime--;
        if (bladeTime <= 0)
        {
            MainBattleCtr.ballList.Remove(this.gameObject);
            Destroy(this.gameObject);
        }
    }
    
    private void OnCollisionEnter2D(Collision2D collision)
    {
        this.GetComponent<Rigidbody2D>().velocity *= 1.1f;
        createVfxHit(collision.GetContact(0).point);
    }

    /// <summary>
    /// Orients the hit effect by the larger axis from ball centre to contact: right gives 90°, left
    /// gives -90°, above gives 180°, and below keeps the prefab rotation. With dx = 0.2 and dy =
    /// 0.5 the vertical case wins, and since the contact is above, the angle is 180°. Ties go to
    /// the vertical case.
    /// </summary>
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
}
