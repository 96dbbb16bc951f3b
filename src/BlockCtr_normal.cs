/*
 * Drives one ordinary falling block in Unity. Start builds a random face from Resources sprites
 * and sets the eyes and mouth wobbling forever. Each moveDown call tweens the block one row lower;
 * when it is already at or below the bottom threshold, that step ends by taking it out of
 * MainBattleCtr.blockList, hurting the player by blockDamage and showing a floating damage number.
 * DamageAni and ElectronicDamageAni play hit reactions and rely on the child objects that Start
 * and RandomFace look up first.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;

public class BlockCtr_normal : MonoBehaviour
{

    /// <summary>
    /// Subtracted from the player through MainBattleCtr.TakeDamage and shown as "-1" style text
    /// when the block leaves the bottom.
    /// </summary>
    public int blockDamage = 1;
    #region Block特効反応&類型

    bool ifShield = false;
    #endregion

    GameObject healthText;
    GameObject damageText;
    Slider healthBar;
    GameObject pic;
    GameObject beshock;
    GameObject face;
    GameObject hat;
    GameObject eye;
    GameObject eye_hit;
    GameObject mouth;
    GameObject mouth_hit;
    void Start()
    {
        RandomFace();
        beshock = FindChild.GetChild(transform, "beshock").gameObject;
        // The shock overlay starts fully transparent and becomes visible only during
        // ElectronicDamageAni.
        beshock.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
    }

    public void moveDown()
    {
        // A block at y -2.0 bounces to -3.45 and stays. A block at -3.6 or lower, such as -3.8,
        // drops faster to -5.25 and is then destroyed. The random delays, up to 0.1 s or 0.2 s,
        // keep blocks in a row from moving in lockstep.
        if (transform.position.y > -3.6f)
            transform.DOMoveY(transform.position.y - 1.45f, 0.5f).SetEase(Ease.OutBounce).SetDelay(Random.value * (1.0f / 10.0f));
        else
            transform.DOMoveY(transform.position.y - 1.45f, 0.3f).SetEase(Ease.InSine).SetDelay(Random.value * (1.0f / 5.0f)).OnComplete(DestroyBlockAndDamage);
    }
    public void DestroyBlockAndDamage()
    {
        // The block leaves the shared list before it is destroyed, so later list walks never reach
        // it.
        MainBattleCtr.blockList.Remove(gameObject);
        MainBattleCtr.TakeDamage(blockDamage);
        GameObject damageT = Instantiate((GameObject)Resources.Load("Prefabs/vfx_blockDisappearDamagePlayer"), transform.position, Quaternion.identity);
        FindChild.GetChild(damageT.transform, "healthT").GetComponent<TextMeshProUGUI>().text = "-" + blockDamage.ToString();
        FindChild.GetChild(damageT.transform, "healthT").transform.DOLocalMoveY(0.8f, 1.0f);
        // From() grows the number from scale 0 back to its prefab scale over the same second it
        // rises.
        FindChild.GetChild(damageT.transform, "healthT").DOScale(0.0f, 1.0f).SetEase(Ease.OutElastic).From();
        // The effect lives one second, the length of its tweens.
        Destroy(damageT, 1.0f);
        Destroy(gameObject);
    }

    public void RandomFace()
    {
        face = FindChild.GetChild(transform, "face").gameObject;
        hat = FindChild.GetChild(transform, "hat").gameObject;
        eye = FindChild.GetChild(transform, "eye").gameObject;
        eye_hit = FindChild.GetChild(transform, "eye_hit").gameObject;
        mouth = FindChild.GetChild(transform, "mouth").gameObject;
        mouth_hit = FindChild.GetChild(transform, "mouth_hit").gameObject;
        eye_hit.SetActive(false);
        mouth_hit.SetActive(false);
        // One block in four has no hat. Otherwise value*3+1 is floored to a hat number; for
        // example, 0.5 gives 2.
        if (Random.value < 0.25f)
        {
            hat.SetActive(false);
        }
        else
        {
            // Each new sprite reuses the rect of the sprite already on the renderer and has a
            // centred pivot.
            Sprite hatS = Sprite.Create(Resources.Load("Random_face/block_normal_hat_" + Mathf.FloorToInt(Random.value * 3.0f + 1.0f)) as Texture2D, hat.GetComponent<SpriteRenderer>().sprite.rect, new Vector2(0.5f, 0.5f));
            hat.GetComponent<SpriteRenderer>().sprite = hatS;

        }
        {
            // The face texture follows BlockCreator.lineColor instead of a random number.
            Sprite faceS = Sprite.Create(Resources.Load("Random_face/block_normal_face_" + BlockCreator.lineColor) as Texture2D, face.GetComponent<SpriteRenderer>().sprite.rect, new Vector2(0.5f, 0.5f));
            face.GetComponent<SpriteRenderer>().sprite = faceS;

        }
        {
            Sprite eyeS = Sprite.Create(Resources.Load("Random_face/block_normal_eye_" + Mathf.FloorToInt(Random.value * 4.0f + 1.0f)) as Texture2D, eye.GetComponent<SpriteRenderer>().sprite.rect, new Vector2(0.5f, 0.5f));
            eye.GetComponent<SpriteRenderer>().sprite = eyeS;
        }
        {
            // This number is drawn separately from the normal eye's, so the hit eye need not match
            // it.
            Sprite eye_hitS = Sprite.Create(Resources.Load("Random_face/block_normal_eye_" + Mathf.FloorToInt(Random.value * 4.0f + 1.0f) + "_hit") as Texture2D, eye_hit.GetComponent<SpriteRenderer>().sprite.rect, new Vector2(0.5f, 0.5f));
            eye_hit.GetComponent<SpriteRenderer>().sprite = eye_hitS;

        }
        {
            Sprite mouthS = Sprite.Create(Resources.Load("Random_face/block_normal_mouth_" + Mathf.FloorToInt(Random.value * 4.0f + 1.0f)) as Texture2D, mouth.GetComponent<SpriteRenderer>().sprite.rect, new Vector2(0.5f, 0.5f));
            mouth.GetComponent<SpriteRenderer>().sprite = mouthS;
        }
        {
            Sprite mouth_hitS = Sprite.Create(Resources.Load("Random_face/block_normal_mouth_" + Mathf.FloorToInt(Random.value * 4.0f + 1.0f) + "_hit") as Texture2D, mouth_hit.GetComponent<SpriteRenderer>().sprite.rect, new Vector2(0.5f, 0.5f));
            mouth_hit.GetComponent<SpriteRenderer>().sprite = mouth_hitS;
        }

        // One offset r per block keeps its eye and mouth moving together while different blocks
        // move out of phase.
        float r = Random.value;
        //特異化
        eye.transform.localPosition = new Vector3(-0.02f, 0, 0);
        mouth.transform.localPosition = new Vector3(-0.03f, 0, 0);
        eye.transform.DOLocalMoveX(0.02f, 1.0f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine).SetDelay(0.05f + r);
        mouth.transform.DOLocalMoveX(0.03f, 1.0f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine).SetDelay(r);
        eye.transform.DOLocalMoveY(0.09f, 1.0f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine).SetDelay(0.55f + r);
        mouth.transform.DOLocalMoveY(0.13f, 1.0f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine).SetDelay(0.55f + r);
    }

    public void DamageAni()
    {
        eye_hit.SetActive(true);
        mouth_hit.SetActive(true);
        eye.SetActive(false);
        mouth.SetActive(false);
        // DamageAni2 is looked up by name and restores the normal face after 0.6 s.
        Invoke("DamageAni2", 0.6f);
    }
    public void DamageAni2()
    {
        eye_hit.SetActive(false);
        mouth_hit.SetActive(false);
        eye.SetActive(true);
        mouth.SetActive(true);
    }
    public void ElectronicDamageAni()
    {

        // Ending earlier shock tweens without completing them, then resetting both colours, makes
        // repeated hits start from the same state.
        face.GetComponent<SpriteRenderer>().DOKill(false);
        beshock.GetComponent<SpriteRenderer>().DOKill(false);
        beshock.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        face.GetComponent<SpriteRenderer>().color = Color.white;
        // The overlay jumps to opaque and fades out in 0.02 s, 30 times, which is about 0.6 s of
        // flicker to match the face fade.
        beshock.GetComponent<SpriteRenderer>().DOColor(new Color(1, 1, 1, 1), 0.02f).From().SetLoops(30).SetEase(Ease.Linear);
        // The face starts black and eases back to white.
        face.GetComponent<SpriteRenderer>().DOColor(Color.black, 0.6f).From().SetEase(Ease.InElastic);
    }
}
