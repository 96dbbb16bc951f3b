/*
 * Runs one battle scene: it resets shared static state on load, scales block spawn chances by the
 * saved level, turns a mouse press and release into a shot through AimLine and ShootBall, and
 * advances waves once every ball is gone. ShootBall.Shoot raises nowWave when it fires; Update
 * compares it with preWave and, when ballList is empty, calls nextRound to spawn and lower blocks
 * and pick the next balls. Running out of health saves a loss and killing the boss saves a win,
 * and both then call ScenceChanger.FadeIn.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class MainBattleCtr : MonoBehaviour {
    
    /// <summary>
    /// Set in Awake so static methods such as TakeDamage and ShakeCamera, and other classes, reach
    /// the live instance.
    /// </summary>
    public static MainBattleCtr _self;
    public int totalWave = 19; //19波一回合
    public int playerMaxHealth = 100; //玩家最大血量
    public int playerHealth = 100; //玩家当前血量
    public bool notLoseYet = true; //是否还未失败

    public Camera mainCamera;
    public GameObject levelBar;  //关卡进度
    GameObject iconBox;  //宝箱图标
    GameObject iconKey;  //钥匙图标
    public GameObject playerMarker; //玩家标记
    public GameObject player; //玩家

    /// <summary>
    /// nowWave is raised by ShootBall.Shoot on each shot, and preWave catches up in Update once
    /// that shot's balls are all gone, so a difference means a wave is still in flight.
    /// </summary>
    public int preWave;
    public int nowWave;

    public GameObject playerHealthBar;
    TextMeshProUGUI playerHealthT;
    Slider playerHealthSlider;

    bool canShoot; //是否能射击
    public static Vector2 startPoint = new Vector2(0f, -8f);//每波的发射点
    public static bool ifCanSetStartPoint = false;
    public static bool ifWaitToShoot = true; //是否等待射击
    public static bool ifGetChest = false; //是否拿到宝箱
    public static bool ifBossDead = false; //boss是否死亡
    bool gameWin; //是否游戏胜利
    public int normalballAttack; //基础球伤害
    public int gameLevel; //当前关卡

    //block预设体数值调整
    public static float shieldChance = 0.2f;
    public static float healerChance = 0.1f;
    public static float shooterChance = 0.1f;
    public static float targetDamageMutiple = 1.5f;

    //球和砖块列表
    public static List<GameObject> ballList = new List<GameObject>();
    public static List<GameObject> blockList = new List<GameObject>();
    public static List<GameObject> fireList = new List<GameObject>();

    //返回主界面
    public bool ifBackMain;

    //下一波事件
    public UnityEvent waveEnd;

    /// <summary>
    /// Static fields keep their values across scene loads, so the ones the battle depends on are
    /// reset here; the UI lookups go by child name, so playerHealthBar needs healthT and Slider
    /// children and levelBar needs icon_box and icon_key.
    /// </summary>
    void Awake() {
        _self = this;
        totalWave = 19;
        preWave = 0;
        nowWave = 0;
        ifGetChest = false;
        ifBossDead = false;
        canShoot = false;
        shieldChance = 0.2f;
        healerChance = 0.1f;
        targetDamageMutiple = 1.5f;
        startPoint = new Vector2(0f, -8f);
        ifCanSetStartPoint = false;
        ifWaitToShoot = true;

        ballList.Clear();
        blockList.Clear();
        fireList.Clear();
        gameWin = false;
        ifBackMain = false;
        //获取玩家最大血量
        playerMaxHealth = UIGameinfoContainer.instance.GetHealth();
        playerHealth = playerMaxHealth;//设置玩家血量
        print("playerMaxHealth" + playerMaxHealth);
        //-----设置ui-----
        playerHealthT = FindChild.GetChild(playerHealthBar.transform, "healthT").gameObject.GetComponent<TextMeshProUGUI>();
        playerHealthT.text = playerHealth.ToString();
        playerHealthSlider = FindChild.GetChild(playerHealthBar.transform, "Slider").gameObject.GetComponent<Slider>();
        playerHealthSlider.value = 1.0f;

        iconBox = FindChild.GetChild(levelBar.transform, "icon_box").gameObject;
        iconKey = FindChild.GetChild(levelBar.transform, "icon_key").gameObject;
    }
    /// <summary>
    /// Runs after the scene's Awake calls, so ShootBall._self is already set when getBallsData is
    /// called.
    /// </summary>
    private void Start() {
        //播放灯的动画
        Application.targetFrameRate = 60;
        GameObject.Find("doorLight1").transform.DOMoveY(-7.5f, 2.3f).SetLoops(-1).SetEase(Ease.Linear);
        GameObject.Find("doorLight2").transform.DOMoveY(-7.4f, 3.7f).SetLoops(-1).SetEase(Ease.Linear);
        ScenceChanger.instance.FadeOut();

        ShootBall._self.getBallsData();
        gameLevel = UIGameinfoContainer.instance.GetGameLevel();

        // Base block health rises 20 per level: level 1 gives 100, level 10 gives 280.
        BlockCreator.normalHealth = 100 + (gameLevel - 1) * 20; //根据关卡设置block基础难度
        shieldChance = 0.2f;
        healerChance = 0.1f;
        shooterChance = 0.1f;
        if (gameLevel >= 25) { //25级后基本不出盾
            shieldChance = 0.1f;
        }else {
            // Linear ramp below the cap: level 15 gives (10 / 20) * 0.1 = 0.05, level 24 gives
            // 0.095, and from level 25 the chance stays at 0.1.
            shieldChance =  ((float)(gameLevel - 5) / 20.0f) * 0.1f;
        }
        if (gameLevel >= 30) { //30级后基本不出远程
            shooterChance = 0.1f;
        }
        else {
            // Same ramp shifted five levels later: level 20 gives 0.05.
            shooterChance = ((float)(gameLevel - 10) / 20.0f) * 0.1f;
        }
        if (gameLevel >= 35) { //35级后基本不出牧师
            healerChance = 0.1f;
        }
        else {
            // Shifted ten levels later than shields: level 25 gives 0.05.
            healerChance = ((float)(gameLevel - 15) / 20.0f) * 0.1f;
        }
    }
    //拿到宝箱
    public void getChest() {
        // The flag makes the chest reward count once per battle, since ifGetChest is reset only in
        // Awake.
        if (!ifGetChest) {
            ifGetChest = true;
            //加宝箱-------------
            Database.UserInfoContainer.instance.GetOneChest();
        }
    }
    void Update() {
        if (ifWaitToShoot) { //等待射出
            // Clicks over UI elements are ignored so pressing a button does not start an aim.
            if (Input.GetMouseButtonDown(0) && !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject()) { //按下鼠标左键
                AimLine.StartAim(); //开始瞄准
                canShoot = true;
            }
            // canShoot ties the release to a press that started aiming, so releasing after a click
            // on UI fires nothing.
            if (canShoot && ifWaitToShoot && Input.GetMouseButtonUp(0)) { //松开鼠标左键
                print("sp" + startPoint);
                ifCanSetStartPoint = true;
                canShoot = false;
                AimLine.StopAim();
                // A zero direction means the aim was cancelled, so no wave starts and nowWave
                // stays unchanged.
                if (AimLine.shootDirection != new Vector2(0, 0)) { //发射
                    ShootBall.Shoot();
                }else { //取消发射
                    print("取消发射");
                }
                
            }
        }
        // Fires once per shot: Shoot raised nowWave, and waiting for ballList to empty means every
        // ball of the wave is gone before blocks advance.
        if (nowWave != preWave && ballList.Count == 0 && !ifBackMain) {
            preWave = nowWave;//当前波 == 上一波
            nextRound();
            //---------
            _self.playerMarker.GetComponent<Renderer>().enabled = false; //这波打完之前隐藏标记
            _self.player.transform.DOMoveX(startPoint.x, 0.5f);
            // Cannon angle follows the new x: x = 1 rotates 36 degrees, x = -2 rotates -72.
            AimLine._self.playerCannonBase.transform.DOLocalRotate(new Vector3(0, 0, startPoint.x * 36), 0.5f);
            AimLine._self.playerShadowPic.transform.DOLocalRotate(new Vector3(0, 0, startPoint.x * 36), 0.5f);

            BlockCtr_healer.healedList.Clear(); //清空healed的数组
        }
        // Checked every frame; gameWin keeps GameWin from running twice, while the other branch
        // clears any remaining balls so the wave ends at once.
        if (blockList.Count == 0 && !ifBackMain) { //当前波的方块清空
            if (ifBossDead && playerHealth > 0) { //玩家赢-----------
                if (!gameWin) {
                    gameWin = true;
                    ClearBall();
                    print("win!");
                    GameWin();
                }
            }
            else { //下一轮block
                ClearBall();
            }
        }
    }
    //下一轮开始前
    public void nextRound() {
        BlockCreator._self.createBlockGroup(); //创造block
        BlockCreator._self.moveBlockDown(); //block下移
        ShootBall._self.SetNextWaveBall(); //改现实ui
        
        print("下一波waveEnd.Invoke");
        waveEnd.Invoke();

        //设置curLevel
        if (nowWave <= 19) {
            FindChild.GetChild(levelBar.transform, "level_bar_dot").transform.GetChild(nowWave).GetComponent<Toggle>().isOn = true;
            print("改变level点");
        }
        
        // Wave 1 lights the key icon and wave 9 lights the chest icon.
        if (nowWave == 9) {//开箱子
            iconBox.GetComponent<Image>().color = Color.white;
        }else if(nowWave == 1) {//开门
            iconKey.GetComponent<Image>().color = Color.white;
        }
    }
    //清空所有球
    public void ClearBall() {
        print("清场");
        // Removes from the front until the list is empty and stops the shooting coroutine, so no
        // further balls are added after the clear; an empty list does nothing.
        while(ballList.Count > 0) {
            Destroy(ballList[0].gameObject);
            ballList.RemoveAt(0);
            ShootBall._self.StopShooting();
        }
    }
    //更改玩家血量
    public static void TakeDamage(int _damage) {
        GameAudioCtr._self.PlayerTakeDamage();
        print("玩家掉血");
        _self.playerHealth -= _damage;
        _self.playerHealthT.text = _self.playerHealth.ToString();
        _self.playerHealthSlider.value = (float)_self.playerHealth / (float)_self.playerMaxHealth;
        if (_self.playerHealth <= 0 && _self.notLoseYet) {
            _self.notLoseYet = false;
            UIGameinfoContainer.instance.SaveFail();
            print("玩家失败");
            _self.BacktoMain(); //返回主界面
        }
    }
    //震动镜头
    public static void ShakeCamera(float _time, float _intanse, int _counts) {
        // Killing running tweens and snapping back to (0, 0, -10) keeps overlapping shakes from
        // leaving the camera off its rest position.
        _self.mainCamera.transform.DOKill();
        _self.mainCamera.transform.position = new Vector3(0,0, -10);
        _self.mainCamera.transform.DOShakePosition(_time, _intanse, _counts, 90,false,true);
    }
    //返回主界面
    public void BacktoMain() {
        ScenceChanger.instance.FadeIn();
    }
    //胜利
    public void GameWin() {
        // The win is saved before the scene change starts.
        UIGameinfoContainer.instance.SaveWin();
        ScenceChanger.instance.FadeIn();
    }
}
