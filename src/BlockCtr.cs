using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using DG;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
/// <summary>
/// Holds one block's health, shield, poison and mark state, applies each kind of hit to it, and
/// forwards movement and hurt animations to the type-specific component picked by blockType. Every
/// damage method follows one pattern: scale the hit by the mark multiplier, then either subtract it
/// and refresh the text, bar and effects, or, when the hit reaches current health, take the block
/// out of MainBattleCtr.blockList, run DestroyBlock and destroy the object.
/// </summary>
public class BlockCtr : MonoBehaviour
{
    /// <summary>
    /// The ceiling GetHealed clamps to and the denominator of the health bar (health / maxHealth).
    /// </summary>
    public int maxHealth = 3000;
    /// <summary>
    /// Start overwrites this with maxHealth, so an inspector value here has no effect after Start.
    /// </summary>
    public int health = 3000;
    /// <summary>
    /// Only TakeDamage checks this; the blade, high, fire, blow, electronic and poison paths ignore
    /// the shield.
    /// </summary>
    public bool ifShield = false;
    public int blockDamage = 1;
    /// <summary>
    /// normal/boss/shooter
    /// </summary>
    public string blockType = "normal";
    /// <summary>
    /// BeTarget sets this to 2 and roundEndCheckMark lowers it at each waveEnd; while it is
    /// nonzero, CheckIfMarked scales incoming damage.
    /// </summary>
    public int markedStepLeft = 0;
    /// <summary>
    /// Wave ends of poison left; ToxinDamage counts it down once per waveEnd.
    /// </summary>
    int toxinStep = 0;
    /// <summary>
    /// Per-wave poison damage, written only by BlockGetToxin on blocks within its spread distance.
    /// </summary>
    int toxinDamage = 0;
    GameObject healthText;
    GameObject damageText;
    Slider healthBar;
    GameObject pic;
    GameObject shieldPic;
    GameObject vfx_toxin;
    GameObject face;
    GameObject markerPic;
    /// <summary>
    /// Caches the child objects by name. For boss and chest blocks no shield child is looked up,
    /// and for chest blocks no face child, so those fields stay null for those types.
    /// </summary>
    void Start()
    {
        // Health always starts full here, whatever the inspector set.
        health = maxHealth;
        healthBar = FindChild.GetChild(transform, "Slider").gameObject.GetComponent<Slider>();
        healthBar.value = 1f;
        damageText = FindChild.GetChild(transform, "damageT").gameObject;
        damageText.GetComponent<TextMeshProUGUI>().text = "";
        healthText = FindChild.GetChild(transform, "healthT").gameObject;
        healthText.GetComponent<TextMeshProUGUI>().text = GetComponent<BlockCtr>().health.ToString();
        vfx_toxin = FindChild.GetChild(transform, "vfx_toxin").gameObject;
        vfx_toxin.SetActive(false);
        pic = FindChild.GetChild(transform, "pic").gameObject;
        markerPic = FindChild.GetChild(transform, "marker").gameObject;
        markerPic.SetActive(false);
        if (blockType != "boss"&&blockType!="chest")
        {
            shieldPic = FindChild.GetChild(transform, "shield").gameObject;
            shieldPic.SetActive(ifShield);
        }
        // ToxinDamage stays subscribed for the block's whole life; with no poison it only hides
        // the poison effect.
        MainBattleCtr._self.waveEnd.AddListener(ToxinDamage);
        if (blockType != "chest")
        {
            face = FindChild.GetChild(transform, "face").gameObject;
        }
    }
    /// <summary>
    /// Shrinks the black damage number each frame: size × 0.95 − 0.01, so 0.6 becomes 0.56, then
    /// 0.522, and after some frames it drops to zero or below and is pinned at 0. It stays hidden
    /// until a hit sets it back to 0.6. The rate is per frame, not per second.
    /// </summary>
    void Update()
    {
        if (damageText.GetComponent<TextMeshProUGUI>().fontSize > 0)
        {
            damageText.GetComponent<TextMeshProUGUI>().fontSize *= 0.95f;
            damageText.GetComponent<TextMeshProUGUI>().fontSize -= 0.01f;
        }
        else
        {
            damageText.GetComponent<TextMeshProUGUI>().fontSize = 0;
        }
    }
    /// <summary>
    /// Any blockType outside these five strings falls through and the block does not move.
    /// </summary>
    public void moveDown()
    {
        switch (blockType)
        {
            case "normal":
                GetComponent<BlockCtr_normal>().moveDown();
                break;
            case "chest":
                GetComponent<BlockCtr_chest>().moveDown();
                break;
            case "boss":
                GetComponent<BlockCtr_boss>().moveDown();
                break;
            case "healer":
                GetComponent<BlockCtr_healer>().moveDown();
                break;
            case "shooter":
                GetComponent<BlockCtr_shooter>().moveDown();
                break;
        }
    }
    /// <summary>
    /// Any 2D collision with the block restarts the hint countdown.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        GameUI_Ctr._self.RecountHintTime();
    }
    /// <summary>
    /// Bosses regain 4% of maxHealth and other types 20%, floored. With maxHealth 3000 that is +120
    /// for a boss and +600 otherwise, and then health is clamped to maxHealth.
    /// </summary>
    public void GetHealed()
    {
        if (blockType == "boss")
            GetComponent<BlockCtr>().health += Mathf.FloorToInt(GetComponent<BlockCtr>().maxHealth * 0.04f);
        else
            GetComponent<BlockCtr>().health += Mathf.FloorToInt(GetComponent<BlockCtr>().maxHealth * 0.2f);

        if (GetComponent<BlockCtr>().health > GetComponent<BlockCtr>().maxHealth)
            GetComponent<BlockCtr>().health = GetComponent<BlockCtr>().maxHealth;
        healthText.GetComponent<TextMeshProUGUI>().text = GetComponent<BlockCtr>().health.ToString();
        // The green number is computed again from maxHealth, so it shows the full heal amount, not
        // the amount left after clamping.
        SkillDamageStyleSet("+" + Mathf.FloorToInt(maxHealth * (blockType == "boss" ? 0.04f : 0.2f)).ToString(), new Color(0.1f, 0.8f, 0.1f, 1f));
        // The bar tweens over 0.3 s here, while the damage paths set it at once.
        healthBar.DOValue((float)GetComponent<BlockCtr>().health / GetComponent<BlockCtr>().maxHealth, 0.3f);

        Vector3 pos = transform.position;
        // The heal effect appears 0.725 units below the block's centre and is destroyed after 1.5
        // s.
        pos.y -= 0.725f;
        GameObject healEF = Instantiate(Resources.Load("Prefabs/vfx_heal") as GameObject, pos, Quaternion.identity);
        Destroy(healEF, 1.5f);
    }
    /// <summary>
    /// The mark multiplier is applied before the shield check, so a blocked hit is dropped at any
    /// size.
    /// </summary>
    public void TakeDamage(int _damage, Vector2 _contactPoint)
    {
        _damage = CheckIfMarked(_damage);
        // Blocks the hit when the contact lies in a 90° cone opening downward from the centre. For
        // a block at (0,0), contact (0.5,-1) is blocked (1 ≥ 0.5), while contact (1.5,-1) is not.
        if (ifShield == true)
            if (_contactPoint.y < transform.position.y)//只要player in盾牌下方，都挡
                if ((transform.position.y - _contactPoint.y) >= Mathf.Abs(transform.position.x - _contactPoint.x))//只要player in盾牌下方，都挡
                {
                    GameAudioCtr._self.HitShield();
                    return;
                }
        // Setting the size to 0.6 restarts the shrink in Update.
        damageText.GetComponent<TextMeshProUGUI>().color = Color.black;
        damageText.GetComponent<TextMeshProUGUI>().fontSize = 0.6f;
        // The comparison is strict: with health 100, a hit of exactly 100 takes the death branch.
        if (GetComponent<BlockCtr>().health > _damage)
        {

            GetComponent<BlockCtr>().health -= _damage;
            healthText.GetComponent<TextMeshProUGUI>().text = GetComponent<BlockCtr>().health.ToString();
            damageText.GetComponent<TextMeshProUGUI>().text = "-" + _damage.ToString();
            healthBar.value = (float)GetComponent<BlockCtr>().health / GetComponent<BlockCtr>().maxHealth;
            // Resets the sprite before the tween, so a knock still running from an earlier hit
            // doesn't move the point the sprite settles back to.
            pic.transform.localPosition = new Vector3(0, 0, 0);
            Vector2 target = _contactPoint - (Vector2)transform.position;
            // Keeps only the dominant axis of the contact offset. An offset of (0.8, 0.3) becomes
            // (0.8, 0), and the sprite starts 0.16 units right and springs back to its origin over
            // 1 s.
            if (Mathf.Abs(target.x) > Mathf.Abs(target.y))
                target.y = 0;
            else
                target.x = 0;
            pic.transform.DOLocalMove(target * 0.2f, 1).SetEase(Ease.OutElastic).From();
            DamageAni();
        }
        else
        {
            print("死亡");
            // The block leaves the shared list before it is destroyed, so the list no longer holds
            // it.
            MainBattleCtr.blockList.Remove(gameObject);
            DestroyBlock();
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// Kills the block whatever its health, with no damage number and without DestroyBlock. The
    /// object lives 1 more second so the "uh!" text and hurt animation can play, and the boss flag
    /// or chest reward that DestroyBlock would set is set here directly.
    /// </summary>
    public void DorpHole()
    {
        damageText.GetComponent<TextMeshProUGUI>().color = Color.black;
        damageText.GetComponent<TextMeshProUGUI>().fontSize = 0.6f;
        DamageAni();
        BlackHoleText();
        DamageAni();
        print("死亡");
        MainBattleCtr.blockList.Remove(gameObject);
        Destroy(gameObject, 1);
        MainBattleCtr.blockList.Remove(gameObject);
        if (blockType == "boss")
        {
            MainBattleCtr.ifBossDead = true;
        }
        else if(blockType=="chest")
        {
            MainBattleCtr._self.getChest();
        }

    }
    /// <summary>
    /// Same steps as TakeDamage, except there is no shield check.
    /// </summary>
    public void TakeBladeDamage(int _damage, Vector2 _contactPoint)
    {
        _damage = CheckIfMarked(_damage);

        damageText.GetComponent<TextMeshProUGUI>().color = Color.black;
        damageText.GetComponent<TextMeshProUGUI>().fontSize = 0.6f;
        if (GetComponent<BlockCtr>().health > _damage)
        {
            GetComponent<BlockCtr>().health -= _damage;
            healthText.GetComponent<TextMeshProUGUI>().text = GetComponent<BlockCtr>().health.ToString();
            damageText.GetComponent<TextMeshProUGUI>().text = "-" + _damage.ToString();
            healthBar.value = (float)GetComponent<BlockCtr>().health / GetComponent<BlockCtr>().maxHealth;
            pic.transform.localPosition = new Vector3(0, 0, 0);
            Vector2 target = _contactPoint - (Vector2)transform.position;
            if (Mathf.Abs(target.x) > Mathf.Abs(target.y))
                target.y = 0;
            else
                target.x = 0;
            pic.transform.DOLocalMove(target * 0.2f, 1).SetEase(Ease.OutElastic).From();
            DamageAni();
        }
        else
        {
            print("死亡");
            MainBattleCtr.blockList.Remove(gameObject);
            DestroyBlock();
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// Has no contact point, so there is no knock. The number appears as cyan floating text instead
    /// of the shrinking black one, and only normal blocks add the electric animation.
    /// </summary>
    public void TakeElectronicDamage(int _damage)
    {
        _damage = CheckIfMarked(_damage);
        if (GetComponent<BlockCtr>().health > _damage)
        {
            GetComponent<BlockCtr>().health -= _damage;
            healthText.GetComponent<TextMeshProUGUI>().text = GetComponent<BlockCtr>().health.ToString();
            DamageAni();
            SkillDamageStyleSet("-" + _damage.ToString(), new Color(0f, 0.8f, 0.8f, 1f));
            healthBar.value = (float)GetComponent<BlockCtr>().health / GetComponent<BlockCtr>().maxHealth;
            switch (blockType)
            {
                case "normal":

                    GetComponent<BlockCtr_normal>().ElectronicDamageAni();

                    break;

            }

        }
        else
        {
            print("死亡");
            MainBattleCtr.blockList.Remove(gameObject);
            DestroyBlock();
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// Same steps as TakeBladeDamage; the shield is not checked.
    /// </summary>
    public void TakeHighDamage(int _damage, Vector2 _contactPoint)
    {
        _damage = CheckIfMarked(_damage);
        damageText.GetComponent<TextMeshProUGUI>().color = Color.black;
        damageText.GetComponent<TextMeshProUGUI>().fontSize = 0.6f;
        if (GetComponent<BlockCtr>().health > _damage)
        {

            GetComponent<BlockCtr>().health -= _damage;
            healthText.GetComponent<TextMeshProUGUI>().text = GetComponent<BlockCtr>().health.ToString();
            damageText.GetComponent<TextMeshProUGUI>().text = "-" + _damage.ToString();
            healthBar.value = (float)GetComponent<BlockCtr>().health / GetComponent<BlockCtr>().maxHealth;
            pic.transform.localPosition = new Vector3(0, 0, 0);
            Vector2 target = _contactPoint - (Vector2)transform.position;
            if (Mathf.Abs(target.x) > Mathf.Abs(target.y))
                target.y = 0;
            else
                target.x = 0;
            pic.transform.DOLocalMove(target * 0.2f, 1).SetEase(Ease.OutElastic).From();
            DamageAni();
        }
        else
        {
            print("死亡");
            MainBattleCtr.blockList.Remove(gameObject);
            DestroyBlock();
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// Shows a red floating number and flashes the face red, fading back to white over 1 s. Chest
    /// blocks skip the flash because they never cached a face.
    /// </summary>
    public void TakeFireDamage(int _damage)
    {
        _damage = CheckIfMarked(_damage);
        if (GetComponent<BlockCtr>().health > _damage)
        {
            GetComponent<BlockCtr>().health -= _damage;
            healthText.GetComponent<TextMeshProUGUI>().text = GetComponent<BlockCtr>().health.ToString();
            DamageAni();
            SkillDamageStyleSet("-" + _damage.ToString(), new Color(0.9f, 0.1f, 0.1f, 1f));
            healthBar.value = (float)GetComponent<BlockCtr>().health / GetComponent<BlockCtr>().maxHealth;
            // Chest blocks have no face child (see Start), so the flash is skipped for them.
            if (blockType != "chest")
            {
                face.GetComponent<SpriteRenderer>().color = new Color(1, 0, 0);
                face.GetComponent<SpriteRenderer>().DOColor(new Color(1, 1, 1), 1);
            }
        }
        else
        {
            print("死亡");
            MainBattleCtr.blockList.Remove(gameObject);
            DestroyBlock();
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// Shows red floating text plus the directional knock; the shield is not checked and the black
    /// damage number is left unchanged.
    /// </summary>
    public void TakeBlowDamage(int _damage, Vector2 _contactPoint)
    {
        _damage = CheckIfMarked(_damage);
        if (GetComponent<BlockCtr>().health > _damage)
        {
            GetComponent<BlockCtr>().health -= _damage;
            healthText.GetComponent<TextMeshProUGUI>().text = GetComponent<BlockCtr>().health.ToString();
            DamageAni();
            SkillDamageStyleSet("-" + _damage.ToString(), new Color(0.9f, 0.1f, 0.1f, 1f));
            healthBar.value = (float)GetComponent<BlockCtr>().health / GetComponent<BlockCtr>().maxHealth;

            pic.transform.localPosition = new Vector3(0, 0, 0);
            Vector2 target = _contactPoint - (Vector2)transform.position;
            if (Mathf.Abs(target.x) > Mathf.Abs(target.y))
                target.y = 0;
            else
                target.x = 0;
            pic.transform.DOLocalMove(target * 0.2f, 1).SetEase(Ease.OutElastic).From();
        }
        else
        {
            print("死亡");
            MainBattleCtr.blockList.Remove(gameObject);
            DestroyBlock();
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// Deals the hit at once, then poisons every listed block within 2.2553301036429416 units of
    /// this one, measured between positions. For example, an unmarked hit of 50 with _toxinStep 3
    /// makes each of those blocks lose 50 at each of the next three wave ends, unless it dies
    /// first.
    /// </summary>
    public void BlockGetToxin(int _damage, Vector2 _contactPoint,int _toxinStep)
    {
        _damage = CheckIfMarked(_damage);
        if (GetComponent<BlockCtr>().health > _damage)
        {
            health -= _damage;
            healthText.GetComponent<TextMeshProUGUI>().text = GetComponent<BlockCtr>().health.ToString();
            DamageAni();
            SkillDamageStyleSet("-" + _damage.ToString(), new Color(0.5f, 0f, 0.6f, 1f));
            healthBar.value = (float)GetComponent<BlockCtr>().health / GetComponent<BlockCtr>().maxHealth;

            pic.transform.localPosition = new Vector3(0, 0, 0);
            Vector2 target = _contactPoint - (Vector2)transform.position;
            if (Mathf.Abs(target.x) > Mathf.Abs(target.y))
                target.y = 0;
            else
                target.x = 0;
            pic.transform.DOLocalMove(target * 0.2f, 1).SetEase(Ease.OutElastic).From();

            vfx_toxin.SetActive(true);
            // This sets only this block's step count; its toxinDamage is set by the loop below,
            // when it is in blockList.
            toxinStep = _toxinStep;
            // The loop overwrites the step count and damage rather than adding to them, so a
            // second poisoning restarts the count.
            for (int i = 0; i < MainBattleCtr.blockList.Count; i++)
            {
                if((transform.position-MainBattleCtr.blockList[i].transform.position).magnitude< 2.2553301036429416 )
                {
                    MainBattleCtr.blockList[i].GetComponent<BlockCtr>().toxinStep = _toxinStep;
                    MainBattleCtr.blockList[i].GetComponent<BlockCtr>().toxinDamage = _damage;
                    MainBattleCtr.blockList[i].GetComponent<BlockCtr>().vfx_toxin.SetActive(true);
                }
            }

        }
        else
        {
            print("死亡");
            MainBattleCtr.blockList.Remove(gameObject);
            DestroyBlock();
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// Runs at every waveEnd. The count is lowered before damage is dealt, so with 3 steps the
    /// ticks happen at 2, 1 and 0, and the last tick both hides the effect and deals damage. The
    /// mark is not reapplied here; the damage was scaled once, when the poison was applied.
    /// </summary>
    void ToxinDamage()
    {
        if (toxinStep > 0)
        {
            toxinStep--;
            if (toxinStep == 0)
            {
                vfx_toxin.SetActive(false);
            }
            if (health > toxinDamage)
            {
                health -= toxinDamage;
                healthText.GetComponent<TextMeshProUGUI>().text = GetComponent<BlockCtr>().health.ToString();
                healthBar.value = (float)GetComponent<BlockCtr>().health / GetComponent<BlockCtr>().maxHealth;
                DamageAni();
                SkillDamageStyleSet("-" + toxinDamage.ToString(), new Color(0.5f, 0f, 0.6f, 1f));
            }
            else
            {
                print("死亡");
                MainBattleCtr.blockList.Remove(gameObject);
                DestroyBlock();
                Destroy(gameObject);
            }
        }
        else
        {
            // With no poison left, this only keeps the effect hidden.
            vfx_toxin.SetActive(false);
        }
    }
    /// <summary>
    /// 回合开始执行
    /// </summary>
    public void BeTarget()
    {
        if(markedStepLeft==2)
        {
            return;
        }
        if (markedStepLeft > 0)
        {
            markedStepLeft = 2;
            return;
        }
        markedStepLeft = 2;
        markerPic.SetActive(true);
        // Stops the earlier pulse loop before a new one starts, so the tweens don't pile up.
        markerPic.transform.DOKill();
        markerPic.transform.localScale = Vector3.one;
        // The marker pops from scale 2 down to 1 in 0.5 s, then from 0.5 s on pulses between 1 and
        // 1.2 without end.
        markerPic.transform.DOScale(2, 0.5f).From().SetEase(Ease.OutBack);
        markerPic.transform.DOScale(1.2f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetDelay(0.5f);
        MainBattleCtr._self.waveEnd.AddListener(roundEndCheckMark);
    }

    /// <summary>
    /// With a mark of 2, the first waveEnd leaves 1 and the second leaves 0. At 0 the marker is
    /// hidden and the listener removed, so a mark covers two wave ends.
    /// </summary>
    public void roundEndCheckMark()
    {
        markedStepLeft--;
        if (markedStepLeft <= 0)
        {
            markedStepLeft = 0;
            markerPic.SetActive(false);
            MainBattleCtr._self.waveEnd.RemoveListener(roundEndCheckMark);
        }
    }
    /// <summary>
    /// 如果被标记则返回增伤伤害
    /// </summary>
    int CheckIfMarked(int _damage)
    {
        if (markedStepLeft != 0)
        {
            return Mathf.FloorToInt(_damage * MainBattleCtr.targetDamageMutiple);
        }
        return _damage;
    }
    /// <summary>
    /// Each call spawns its own text object, so hits in quick succession stack rather than
    /// replacing each other. The text grows from 0, rises 1 unit over 1 s, starts fading at 0.5 s
    /// and is destroyed at 1.5 s.
    /// </summary>
    void SkillDamageStyleSet(string _text, Color _color)
    {
        GameObject skillDamage = Instantiate(Resources.Load("Prefabs/skillDamageT") as GameObject, Vector3.forward, Quaternion.identity);
        // Passing false keeps the prefab's local values, and the local position and scale below
        // then put the text at the block's centre.
        skillDamage.transform.SetParent(transform, false);
        skillDamage.transform.SetAsLastSibling();
        skillDamage.GetComponent<TextMeshProUGUI>().text = _text;
        skillDamage.GetComponent<TextMeshProUGUI>().color = _color;
        skillDamage.transform.localPosition = new Vector3(0, 0, 0);
        skillDamage.transform.localScale = new Vector3(1, 1, 1);
        skillDamage.transform.DOLocalMoveY(1, 1);
        skillDamage.GetComponent<TextMeshProUGUI>().DOFade(0, 1).SetDelay(0.5f);
        skillDamage.transform.DOScale(0, 1).From().SetEase(Ease.OutBack);
        Destroy(skillDamage, 1.5f);
    }
    /// <summary>
    /// Same as SkillDamageStyleSet with a fixed black "uh!", except it rises 3 units and grows to
    /// scale 2 instead of growing from 0.
    /// </summary>
    void BlackHoleText()
    {
        GameObject skillDamage = Instantiate(Resources.Load("Prefabs/skillDamageT") as GameObject, Vector3.forward, Quaternion.identity);
        skillDamage.transform.SetParent(transform, false);
        skillDamage.transform.SetAsLastSibling();
        skillDamage.GetComponent<TextMeshProUGUI>().text = "uh!";
        skillDamage.GetComponent<TextMeshProUGUI>().color = Color.black;
        skillDamage.transform.localPosition = new Vector3(0, 0, 0);
        skillDamage.transform.localScale = new Vector3(1, 1, 1);
        skillDamage.transform.DOLocalMoveY(3, 1);
        skillDamage.GetComponent<TextMeshProUGUI>().DOFade(0, 1).SetDelay(0.5f);
        skillDamage.transform.DOScale(2, 1).SetEase(Ease.OutBack);
        Destroy(skillDamage, 1.5f);
    }
    /// <summary>
    /// Needs at least two BoxCollider2D components on the object, because indexes 0 and 1 are used
    /// directly. Turning off both colliders keeps the dying block out of further collisions.
    /// </summary>
    public void DestroyBlock()
    {
        GetComponents<BoxCollider2D>()[0].enabled = false;
        GetComponents<BoxCollider2D>()[1].enabled = false;
        GetComponents<BoxCollider2D>()[0].isTrigger=true;
        GameObject disappearVFX = Instantiate(Resources.Load("Prefabs/vfx_blockDisappear") as GameObject, transform.position, Quaternion.identity);
        // Gives the vanish effect a random Z rotation from 0 to 360 degrees; the effect is
        // destroyed after 0.5 s.
        disappearVFX.transform.Rotate(new Vector3(0,0 ,Random.value * 360));
        Destroy(disappearVFX, 0.5f);
        // A boss gets a double-size effect, sets the global boss-dead flag and plays the death
        // sound. A chest grants the chest and plays no death sound.
        if (blockType == "boss")
        {
            disappearVFX.transform.localScale = new Vector3(2, 2, 2);
            MainBattleCtr.ifBossDead = true;
            GameAudioCtr._self.MonsterDead();
        }
        else if (blockType == "chest")
        {
            MainBattleCtr._self.getChest();
        }
        else
        {
            GameAudioCtr._self.MonsterDead();
        }
    }
    /// <summary>
    /// Chest blocks have no case here, so they play no hurt animation or sound. Bosses use the
    /// wall-hit sound instead of the block-damage sound.
    /// </summary>
    public void DamageAni()
    {
        switch (blockType)
        {
            case "normal":
                GetComponent<BlockCtr_normal>().DamageAni();
                GameAudioCtr._self.BlockDamage();
                break;
            case "shooter":
                GetComponent<BlockCtr_shooter>().DamageAni();
                GameAudioCtr._self.BlockDamage();
                break;
            case "healer":
                GetComponent<BlockCtr_healer>().DamageAni();
                GameAudioCtr._self.BlockDamage();
                break;
            case "boss":
                GetComponent<BlockCtr_boss>().DamageAni();
                GameAudioCtr._self.HitWall();
                break;
        }

    }
}
