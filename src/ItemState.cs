/*
 * Drives looping animations and shader settings for the chest, book and boom items, with one
 * switch for each item. Awake looks up child parts by name, and Start builds a looping chest
 * sequence that stays paused unless ifChestAni is already true. Each public Set*State call returns
 * early when the state is unchanged. Otherwise it calls the On or Off helper and then stores the
 * flag. The On helpers first kill the part's earlier tweens, then start loops and raise the
 * material values. The Off helpers stop the loops, ease or snap parts back to rest, and zero the
 * material values.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Helper.Common;

public class ItemState : MonoBehaviour
{

    public bool ifChestAni;
    public bool ifBookAni;
    public bool ifBoomAni;

    public GameObject chest;
    public GameObject book;
    public GameObject boom;

    public Material chestMat;
    public Material bookMat;
    public Material boomMat;

    public static ItemState _self;

    private GameObject book_line;
    private GameObject book_mao;
    private GameObject boom_bomb;

    private GameObject chest_Up;
    private GameObject chest_Down;

    private Sequence chestSequence;

    void Awake()
    {
        // Each Awake overwrites _self, so with several instances it points at the last one to
        // wake.
        _self = this;
        // The book, boom and chest fields must be assigned before Awake runs, because the children
        // are found through their transforms.
        book_line = FindChild.GetChild(book.transform, "line").gameObject;
        book_mao = FindChild.GetChild(book.transform, "mao").gameObject;
        boom_bomb = FindChild.GetChild(boom.transform, "bomb").gameObject;
        chest_Up = FindChild.GetChild(chest.transform, "up").gameObject;
        chest_Down = FindChild.GetChild(chest.transform, "down").gameObject;
    }

    void Start()
    {
        // The lid starts closed, so the first swing goes from 0 to 30 degrees around Y.
        chest_Up.transform.localEulerAngles = new Vector3(0, 0, 0);

        chestSequence = DOTween.Sequence();

        // Each PrependInterval inserts its wait at the front. One loop runs 2.0 s plus 0.25 s of
        // waiting, then 0.5 s opening and 1 s bouncing shut, for 3.75 s in all.
        chestSequence.Append(chest_Up.transform.DOLocalRotate(new Vector3(0, 30, 0), 0.5f).SetEase(Ease.OutSine))
            .PrependInterval(0.25F)
            .Append(chest_Up.transform.DOLocalRotate(new Vector3(0, 0, 0), 1f).SetEase(Ease.OutBounce))
            .PrependInterval(2.0F)
            .SetLoops(-1);
        // A new sequence plays at once; it waits here until SetChestState turns it on.
        if (!ifChestAni)
        {
            chestSequence.Pause();
        }
    }

    public void SetChestState(bool _bool)
    {
        // Skipping an unchanged state stops repeated calls from restarting tweens. The flag
        // changes only after the helper has run.
        if (_bool == ifChestAni)
        {
            return;
        }
        if (_bool)
        {
            SetChestOn();
        }
        else
        {
            SetChestOff();
        }
        ifChestAni = _bool;
    }

    void SetChestOff()
    {
        print("SetChestOff");

        // Pause freezes the lid wherever the sequence reached, so its rotation is snapped back to
        // closed here.
        chest_Up.transform.localEulerAngles = new Vector3(0, 0, 0);

        chestSequence.Pause();
    }

    void SetChestOn()
    {
        print("SetChestOn");
        chestSequence.Play();
    }

    public void SetBookState(bool _bool)
    {
        if (_bool == ifBookAni)
        {
            return;
        }
        if (_bool)
        {
            SetBookOn();
        }
        else
        {
            SetBookOff();
        }
        ifBookAni = _bool;
    }

    void SetBookOff()
    {
        print("setBookOff");
        // Killing first stops the Yoyo loops from SetBookOn, so the return tweens don't fight
        // them.
        book.transform.DOKill();
        book.transform.DOLocalMove(new Vector3(2.86f, 3.8f, -0.7f), 0.5f);
        book_line.transform.DOKill();
        book_line.transform.DOLocalRotate(new Vector3(-90, 20, 0), 1f);
        book_mao.transform.DOKill();
        book_mao.transform.DOLocalRotate(new Vector3(0, 0, -20), 1f);
        // Setting a float on a Material changes every renderer that shares bookMat. SetBookOn sets
        // it to 1.
        bookMat.SetFloat("_ifGlow", 0f);
    }

    void SetBookOn()
    {
        print("setBookOn");
        book.transform.DOKill();
        // Placing the book at its start pose before looping means every On begins from the same
        // place. Y then moves to 4 over 1 s and back.
        book.transform.position = new Vector3(2.86f, 3.8f, -0.7f);
        book.transform.DOLocalMoveY(4, 1).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);

        book_line.transform.DOKill();
        book_line.transform.localRotation = Quaternion.Euler(new Vector3(-90, 20, 0));
        // The 0.1 s and 0.3 s delays offset the line and mao loops from the book's bob.
        book_line.transform.DOLocalRotate(new Vector3(-80, 30, 0), 1f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine).SetDelay(0.1f);
        book_mao.transform.DOKill();
        book_mao.transform.localRotation = Quaternion.Euler(new Vector3(-60, 0, -20));
        book_mao.transform.DOLocalRotate(new Vector3(10, -30, -30), 1f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine).SetDelay(0.3f);

        bookMat.SetFloat("_ifGlow", 1f);
    }

    public void SetBoomState(bool _bool)
    {
        if (_bool == ifBoomAni)
        {
            return;
        }
        if (_bool)
        {
            SetBoomOn();
        }
        else
        {
            SetBoomOff();
        }
        ifBoomAni = _bool;
    }

    void SetBoomOff()
    {
        boom_bomb.transform.DOKill();

        // Speed and intensity drop to 0 here. SetBoomOn sets them to 5 and 1.
        boomMat.SetFloat("_speed", 0f);
        boomMat.SetFloat("_intensity", 0f);
    }

    void SetBoomOn()
    {
        boom_bomb.transform.DOKill();
        // The shake lasts 1 s with strength 10, vibrato 10 and randomness 90, fades out, and
        // repeats forever.
        boom_bomb.transform.DOShakeScale(1f, 10f, 10, 90f, true).SetLoops(-1);

        boomMat.SetFloat("_speed", 5f);
        boomMat.SetFloat("_intensity", 1f);
    }
}
