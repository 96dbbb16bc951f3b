/*
 * Builds and fires each wave of balls. getBallsData reads unlocked skills into per-type damage
 * values and two pools, types that lead the wave and types that close it, and SetNextWaveBall
 * picks one random type from each pool and shows it in the UI. Shoot, called by MainBattleCtr on
 * mouse release, lays out the wave's type list and starts a coroutine that spawns one ball every
 * fireRate seconds; each ball joins MainBattleCtr.ballList, and the wave ends when that list is
 * empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ShootBall : MonoBehaviour {
    public static ShootBall _self;//静态
    public static int firstBallCount = 1; //第一波的球数量
    public static int group1Count = 10; //第一组的球数量
    /// <summary>
    /// Defaults to 0, adding no balls to the wave unless assigned.
    /// </summary>
    public static int group2Count; //第二组的球数量
    public static int lastBallCount;//最后一波的球数量
    static int totalCount; //最终球数量
    public static int firstBallType = -1; //第一波的球
    public static int group1Type; //第一组的球
    public static int group2Type; //第二组的球
    public static int lastBallType = -1; //最后一波的球
    public static List<int> ballTypeList = new List<int>(); //球组合的数组
    //技能排序
    public static List<string> typeName = new List<string>(9) { "normal", "fireball", "blowball", "toxinball", "bladeball", "damageball", "electronicball","blackholeball","targetball" };

    GameObject playerTop;
    GameObject player_fire_blow;
    float fireRate = 0.1f;//射击间隔
    //可以前置或后置的球
    List<string> firstBallList = new List<string>();
    List<string> lastBallList = new List<string>();
    //我的技能有哪些获得的列表
    System.Collections.ArrayList skillList;
    //技能伤害
    int[] damageList;
    //黑洞的爆炸源在射出时改变
    Vector2 thisRoundStartPoint = new Vector2();
    private void Awake() {
        _self = this;
    }
    // Start is called before the first frame update
    void Start() {
        playerTop = GameObject.Find("CannonTop");
        player_fire_blow = GameObject.Find("player_fire_blow");
        player_fire_blow.SetActive(false);
    }

    // Update is called once per frame
    void Update() {
        // Reopens aiming once no balls remain, including after MainBattleCtr.ClearBall.
        if(MainBattleCtr.ballList.Count == 0) {
            MainBattleCtr.ifWaitToShoot = true;
        }
    }
    //动态获取技能
    public void getBallsData() { //获取解锁的球和伤害
        // Type 0 takes the base attack; the other entries stay 0 until a matching unlocked skill
        // sets them.
        skillList = UIGameinfoContainer.instance.GetSkills();
        damageList = new int[9];
        //初始化伤害数组
        damageList[0] = UIGameinfoContainer.instance.GetBallAttack();
        firstBallList.Clear();
        lastBallList.Clear();
        //读取球的类型和伤害
        for(int i=0; i < skillList.Count; i++) {
            UI.Skill ss =  skillList[i] as UI.Skill;
            foreach (string type in typeName) {
                if(ss.skillId == type) {
                    damageList[typeName.IndexOf(ss.skillId)] = ss.GetAttack();
                    // isTop decides whether this type can lead the wave or close it.
                    if (ss.isTop) {
                        firstBallList.Add(ss.skillId);
                    }else {
                        lastBallList.Add(ss.skillId);
                    }
                }
                if(ss.skillId == "targetball") {
                    //靶向球伤害 = 基础球的攻击 * 靶向球伤害
                    MainBattleCtr.targetDamageMutiple = ss.GetAttack() / 100.0f;
                }
            }
        }
        SetNextWaveBall();
        PrintArrayList.GetArray(damageList);
    }
    public void SetNextWaveBall() { //设置下一波球
        //决定组成球
        string damageT1 = "",damageT2 = "";
        firstBallType = -1;
        lastBallType = -1;
        if(firstBallList.Count == 0) { //没有的话就没有第一波
            firstBallCount = 0;
        }else {
            firstBallCount = 1;
            // The random value scales to the list length: with three entries, a value of 0.5 picks
            // index 1.
            firstBallType = typeName.IndexOf(firstBallList[Mathf.FloorToInt(UnityEngine.Random.value * firstBallList.Count)]);
            damageT1 = damageList[firstBallType].ToString();
        }
        if (lastBallList.Count == 0) {
            lastBallCount = 0;
        }
        else {
            lastBallCount = 1;
            lastBallType = typeName.IndexOf(lastBallList[Mathf.FloorToInt(UnityEngine.Random.value * lastBallList.Count)]);
            damageT2 = damageList[lastBallType].ToString();
        }
        // Index 7 is blackholeball in typeName and shows ???? instead of a number; index 8,
        // targetball, shows its value as a percent.
        if (firstBallType == 7) {
            damageT1 = "????";
        }
        if (lastBallType == 8) {
            damageT2 = damageList[lastBallType].ToString() + "%";
        }
        print("firstBallType, damageT1, lastBallType, damageT2===>" + firstBallType + "//" + damageT1 + "//" + lastBallType + "//" + damageT2);
        //设置对应球的伤害
        GameUI_Ctr._self.SetSkillIcon(firstBallType, damageT1, lastBallType, damageT2);
    }
    public static void Shoot() {//发射
        // The start point is copied now, so moving MainBattleCtr.startPoint mid-wave does not move
        // later balls of this wave.
        _self.thisRoundStartPoint = MainBattleCtr.startPoint; //设置本次射出点
        print("发射弹珠");
        _self.player_fire_blow.SetActive(true);
        // Raising nowWave is what lets MainBattleCtr.Update detect this wave's end later.
        MainBattleCtr._self.nowWave++; //进入下一波
        MainBattleCtr.ifWaitToShoot = false;

        // With one leading ball, ten in group one, none in group two and one closing ball, the
        // wave has 12 balls in that order.
        totalCount = firstBallCount + group1Count + group2Count + lastBallCount;
        //组合球
        ballTypeList.Clear();
        for(int i=0; i<totalCount; i++) {
            if(i < firstBallCount) {
                ballTypeList.Add(firstBallType);
            }else if(i < firstBallCount + group1Count) {
                ballTypeList.Add(group1Type);
            }else if(i < firstBallCount + group1Count + group2Count) {
                ballTypeList.Add(group2Type);
            }else if(i < firstBallCount + group1Count + group2Count + lastBallCount) {
                ballTypeList.Add(lastBallType);
            }
        }
        // Started by name so StopShooting can stop it with StopCoroutine by the same name.
        _self.StartCoroutine("ShootABall");
        GameUI_Ctr._self.RecountHintTime();
    }
    IEnumerator ShootABall() {
        for(int i=0;i < totalCount; i++) { //发射这波的球
            // Each ball reads the aim direction at the moment it spawns.
            _self.addBall( _self.thisRoundStartPoint, typeName[ballTypeList[i]] , ballTypeList[i] , AimLine.shootDirection);
            //枪口变化
            AimLine._self.playerCannonGun.transform.localPosition = Vector3.zero;
            // From() starts the barrel 0.005 lower and returns it to rest as a recoil per ball;
            // the stone follows 0.01 s later.
            AimLine._self.playerCannonGun.transform.DOLocalMoveY(-0.005f, fireRate).From();

            AimLine._self.playerCannonStone.transform.localPosition = Vector3.zero;
            AimLine._self.playerCannonStone.transform.DOLocalMoveY(-0.005f, fireRate).From().SetDelay(0.01f);

            // At 0.1 s per ball, a 12-ball wave takes about 1.2 s to leave the cannon.
            yield return new WaitForSeconds(fireRate);
        }
        // Reached only when the loop completes; if StopShooting ends the coroutine, this reset is
        // skipped.
        AimLine._self.playerCannonTop.transform.DORotateQuaternion(Quaternion.identity, 0.5f);
        _self.player_fire_blow.SetActive(false);
    }
    public void addBall(Vector2 _position,string _ballTypeStr, int _ballType, Vector2 _direction) { //添加球
        Vector3 ballPosition = new Vector3(_position.x, _position.y, 0);
        // The prefab path comes from the type name, so fireball loads Prefabs/ball_fireball.
        GameObject go = Instantiate((GameObject)Resources.Load("Prefabs/" + "ball_" + _ballTypeStr), ballPosition, Quaternion.identity);
        // Damage comes from damageList by type id; the other two arguments are fixed values.
        go.GetComponent<BallCtr>().init(damageList[_ballType],20,10);

        float ballSpeed = go.GetComponent<BallCtr>().ballStartSpeed;
        go.GetComponent<Rigidbody2D>().velocity = _direction * ballSpeed;
        // Registering in ballList keeps the wave open until the ball is removed from it.
        MainBattleCtr.ballList.Add(go);
        go.GetComponent<BallCtr>().ballTypeStr = _ballTypeStr;

        GameAudioCtr._self.ShootSkillBall(_ballTypeStr);
    }
    public void StopShooting() {//停止发射
        // Hides the muzzle effect here because the coroutine's own cleanup does not run once it is
        // stopped.
        _self.player_fire_blow.SetActive(false);
        StopCoroutine("ShootABall");
    }
}
