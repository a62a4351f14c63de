/*
 * Runs a timing game in which the player object keeps turning around its z axis and a tap fires
 * along the line from it to the spot object: if that line crosses the Enemy layer the enemy dies
 * and reappears elsewhere, otherwise the round is lost. Update drives the turn, the tap check and
 * a second check that also fails the round when the line reaches the EnemyLeft or EnemyRight
 * layers while input is open. NormalStart or HighScoreStart (which BgEnemyIn's intro calls) sets
 * up a round, DummyPos places the first enemy and opens input, and StageClear or GameOver close
 * it, after which Reset or HomeBtn follow. The keyOn flag gates input and is shared by all of
 * them, progress and counters persist through PlayerPrefs, and camera zooms and effects run as
 * coroutines started by name so they can be stopped by name.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;

/// <summary>
/// Relies on SoundMgr.inst and on menu, shop and googleManager being assigned;
/// shop.characterNumTemp picks which entry of playerSpain is animated.
/// </summary>
public class Player : MonoBehaviour
{

    public Menu menu;
    public Shop shop;
    public GoogleManager googleManager;
    public GameObject mainCamera;
    public GameObject tuto;
    public SkeletonGraphic result;
    public SkeletonAnimation[] playerSpain;
    public SkeletonAnimation enemySpain;
    public SkeletonAnimation enemySpainEfc;
    public SkeletonAnimation enemyBgUp;
    public SkeletonAnimation enemyBgDown;
    public CameraShake cameraShake;
    public GameObject spot;
    public GameObject enemy;
    public GameObject targetEffect;
    public GameObject enemyLeft;
    public GameObject enemyRight;
    public GameObject dummy;
    public GameObject coinEffect;

    public RawImage blood;

    public Text killFont;

    /// <summary>
    /// In normal mode this counts down the kills still needed; in high score mode it counts kills
    /// made so far.
    /// </summary>
    public int killCount;
    /// <summary>
    /// Current challenge level; normal mode needs this many kills, so level 5 needs 5 hits.
    /// </summary>
    public int stageMissionNum1;
    /// <summary>
    /// Best high score loaded from the StageMissionNum2 key.
    /// </summary>
    public int highMissionNum;

    /// <summary>
    /// Starting z angle in degrees; StageClear's path, Reset and HomeBtn restore this same value.
    /// </summary>
    public float rotation = 41.463f;

    /// <summary>
    /// Degrees added per fiftieth of a second; zero halts the sweep, which is how a lost or cleared
    /// round freezes it.
    /// </summary>
    public float rotationPlus;

    public int destroyNum;

    public int deadNum;

    /// <summary>
    /// 0 is normal mode, 1 is high score mode, and HomeBtn sets -1 to mean no round is running.
    /// </summary>
    public int gameMode;

    /// <summary>
    /// Degrees per second at which the dummy orbits the player while a spawn point is chosen.
    /// </summary>
    private int speed = 100;

    private float startSize;

    /// <summary>
    /// Set by StageClear so the next intro replays the background without restarting the mode.
    /// </summary>
    private bool clearOn = false;
    private bool spotted;
    private bool spotted2;
    /// <summary>
    /// True blocks both tap handling and the miss check in Update; DummyPos and a successful
    /// respawn clear it.
    /// </summary>
    public bool keyOn = true;

    /// <summary>
    /// Sweep direction; each tap flips it.
    /// </summary>
    private bool left = false;
    public bool menuBtn = false;
    /// <summary>
    /// When set, coin drops are worth 20 instead of 10.
    /// </summary>
    public bool coinDouble = false;

    private Vector2 touchDownPos;

    public void BgEnemyIn()
    {
        enemyBgUp.gameObject.SetActive(true);
        enemyBgDown.gameObject.SetActive(true);
        StartCoroutine("EnemyInSpain");
    }

    /// <summary>
    /// Plays the intro on both background layers, waits for the upper one to finish, then queues
    /// their idle loops and starts the round for the current mode.
    /// </summary>
    IEnumerator EnemyInSpain()
    {

        TrackEntry track = enemyBgUp.state.SetAnimation(0, "in_up", false);
        enemyBgDown.state.SetAnimation(0, "in_down", false);

        yield return new WaitForSpineAnimationComplete(track);

        enemyBgUp.state.AddAnimation(0, "idle_up", true, 0);
        enemyBgDown.state.AddAnimation(0, "idle_down", true, 0);

        // After a stage clear, Reset starts the next round itself, so the intro only resets the
        // flag here.
        if (clearOn == false)
        {
            if (gameMode == 0)
            {//일반모드
                NormalStart();
            }
            else if (gameMode == 1)
            {//하이스코어
                HighScoreStart();
            }
        }
        clearOn = false;
    }

    public void BgEnemyOut()
    {
        enemyBgUp.state.SetAnimation(0, "out_up", false);
        enemyBgDown.state.SetAnimation(0, "out_down", false);
    }

    /// <summary>
    /// Picks a random sweep speed whose range climbs with the level; level 12, for example, falls
    /// in the below-16 branch and gets a value from 2 to 3.
    /// </summary>
    void RotateSpeed()
    {
        if (stageMissionNum1 < 6)
        {
            rotationPlus = Random.Range(1.5f, 2.5f);
        }
        else if (stageMissionNum1 < 11)
        {
            rotationPlus = Random.Range(1.5f, 3);
        }
        else if (stageMissionNum1 < 16)
        {
            rotationPlus = Random.Range(2f, 3f);
        }
        else if (stageMissionNum1 < 21)
        {
            rotationPlus = Random.Range(2, 3.5f);
        }
        else if (stageMissionNum1 < 31)
        {
            rotationPlus = Random.Range(2.5f, 3.5f);
        }
        else if (stageMissionNum1 < 41)
        {
            rotationPlus = Random.Range(2.5f, 4);
        }
        else if (stageMissionNum1 < 51)
        {
            rotationPlus = Random.Range(3f, 4f);
        }
        else if (stageMissionNum1 < 61)
        {
            rotationPlus = Random.Range(3, 4.5f);
        }
        else if (stageMissionNum1 < 71)
        {
            rotationPlus = Random.Range(3.5f, 4.5f);
        }
        else if (stageMissionNum1 < 81)
        {
            rotationPlus = Random.Range(3.5f, 5);
        }
        else
        {
            rotationPlus = Random.Range(4f, 5f);
        }
    }

    public void NormalStart()
    {
        SoundMgr.inst.PlayerBGM(1, true);
        gameMode = 0;
        // Falls back to the highest unlocked level and then to 1 when no current level was saved.
        stageMissionNum1 = PlayerPrefs.GetInt("NowLevelNum", PlayerPrefs.GetInt("StageMissionNum1", 1));
        menu.stageNum.gameObject.SetActive(true);

        menu.stageNum.text = "Challenge " + stageMissionNum1.ToString();
        killCount = stageMissionNum1;
        killFont.text = killCount.ToString();
        killFont.transform.FindChild("KillFont").GetComponent<Text>().text = "Left";
        killFont.gameObject.SetActive(true);

        // Level 1 shows the tutorial first and starts the zoom and spawn after it.
        if (stageMissionNum1 == 1)
        {
            StartCoroutine("Tuto");
        }
        else
        {
            StartCoroutine("CameraSize4");
            StartCoroutine("DummyPos");
        }
    }

    public void HighScoreStart()
    {
        SoundMgr.inst.PlayerBGM(1, true);
        StartCoroutine("CameraSize4");
        gameMode = 1;
        highMissionNum = PlayerPrefs.GetInt("StageMissionNum2", 0);
        menu.stageNum.gameObject.SetActive(true);
        menu.stageNum.text = "HighScore " + highMissionNum.ToString();
        killCount = 0;
        killFont.text = killCount.ToString();
        killFont.transform.FindChild("KillFont").GetComponent<Text>().text = "Kill";
        killFont.gameObject.SetActive(true);
        StartCoroutine("DummyPos");
    }

    /// <summary>
    /// Shows the tutorial for 2.7 seconds before the zoom and enemy spawn begin.
    /// </summary>
    IEnumerator Tuto()
    {

        tuto.SetActive(true);
        yield return new WaitForSeconds(2.7f);
        tuto.SetActive(false);

        StartCoroutine("CameraSize4");
        StartCoroutine("DummyPos");

        // Gives the dummy a random orbit speed from 200 to 399 degrees per second, as int
        // Random.Range excludes its upper bound.
        speed = Random.Range(200, 400);
    }

    /// <summary>
    /// A short zoom punch on a hit: size steps from 7 down toward 6.3, out to about 7.5, then back
    /// toward 7, one step per frame.
    /// </summary>
    IEnumerator CameraSize1()
    {

        for (float i = 7f; i >= 6.3; i -= 0.2f)
        {
            mainCamera.GetComponent<Camera>().orthographicSize = i;
            yield return 0;
        }
        for (float i = 6.3f; i <= 7.5; i += 0.4f)
        {
            mainCamera.GetComponent<Camera>().orthographicSize = i;
            yield return 0;
        }
        for (float i = 7.5f; i >= 7f; i -= 0.4f)
        {
            mainCamera.GetComponent<Camera>().orthographicSize = i;
            yield return 0;
        }
    }

    /// <summary>
    /// Zooms out to size 9 in 0.05 steps per frame after a half-second delay, then asks the menu to
    /// check for an ad.
    /// </summary>
    IEnumerator CameraSize2()
    {
        yield return new WaitForSeconds(0.5f);
        startSize = mainCamera.GetComponent<Camera>().orthographicSize;
        for (float i = startSize; i <= 9; i += 0.05f)
        {
            mainCamera.GetComponent<Camera>().orthographicSize = i;
            yield return 0;
        }
        menu.AdsCheck(5);
    }

    /// <summary>
    /// Zooms back in to size 7 in 0.4 steps, stopping any running zoom-out first so the two don't
    /// fight over the size.
    /// </summary>
    IEnumerator CameraSize3()
    {
        StopCoroutine("CameraSize2");
        startSize = mainCamera.GetComponent<Camera>().orthographicSize;
        for (float i = startSize; i >= 7f; i -= 0.4f)
        {
            mainCamera.GetComponent<Camera>().orthographicSize = i;
            yield return 0;
        }
    }

    /// <summary>
    /// Same as CameraSize3 but in 0.05 steps, giving a slower zoom-in at round start.
    /// </summary>
    IEnumerator CameraSize4()
    {
        StopCoroutine("CameraSize2");
        startSize = mainCamera.GetComponent<Camera>().orthographicSize;
        for (float i = startSize; i >= 7f; i -= 0.05f)
        {
            mainCamera.GetComponent<Camera>().orthographicSize = i;
            yield return 0;
        }
    }


    /// <summary>
    /// Fades the blood overlay in to 0.75 alpha by 0.002 per frame, about 375 frames; Reset and
    /// HomeBtn stop it and zero the alpha.
    /// </summary>
    IEnumerator BloodScreen()
    {

        for (float i = 0; i <= 0.75f; i += 0.002f)
        {
            blood.color = new Color(blood.color.r, blood.color.g, blood.color.b, i);
            yield return 0;
        }
    }


    void Update()
    {

        // Keeps the dummy orbiting every frame so its position is already randomised when a spawn
        // point is taken from it.
        dummy.transform.RotateAround(transform.position, new Vector3(0, 0, 1), speed * Time.deltaTime);

        if (left == false)
        {
            // Scaled by 50 so the speed is per fiftieth of a second: at 60 fps a rotationPlus of 2
            // adds about 1.67 degrees a frame, about 100 per second.
            rotation += rotationPlus * (Time.deltaTime * 50);
            enemyRight.SetActive(false);
            enemyLeft.SetActive(true);
        }
        else
        {
            rotation -= rotationPlus * (Time.deltaTime * 50);
            enemyRight.SetActive(true);
            enemyLeft.SetActive(false);
        }

        transform.rotation = Quaternion.Euler(transform.rotation.x, transform.rotation.y, rotation);

        // Tests whether the firing line touches either side guard; only one guard object is
        // active, chosen by the sweep direction.
        spotted2 = Physics2D.Linecast(transform.position, spot.transform.position, 1 << LayerMask.NameToLayer("EnemyLeft") | 1 << LayerMask.NameToLayer("EnemyRight"));

        // The sweep reached the guard without a tap, so the enemy attacks and the round is lost.
        if (spotted2 & !keyOn)
        {

            enemySpain.state.SetAnimation(0, "attack", false);
            enemySpain.state.AddAnimation(0, "idle", true, 0);
            StartCoroutine("CameraSize2");

            playerSpain[shop.characterNumTemp].state.SetAnimation(0, "dead", false);
            transform.FindChild("Sencer").gameObject.SetActive(false);
            StopCoroutine("TargetEffectOn");
            StopCoroutine("CoinEffectOn");

            // Closing input here makes this branch run once instead of every frame.
            keyOn = true;

            SoundMgr.inst.ShotSound(1);
            rotationPlus = 0;
            SoundMgr.inst.ShotSound(6);
            result.gameObject.SetActive(true);
            result.AnimationState.SetAnimation(0, "failed", false);

            killFont.gameObject.GetComponent<RectTransform>().localPosition = new Vector3(2, 180, 0);
            StartCoroutine("BloodScreen");
            // GameOver runs a second later so the failure animation and zoom play first.
            Invoke("GameOver", 1f);



        }//if

        if (Input.touchCount > 0 & !keyOn)
        {//if

            Touch touch = Input.GetTouch(0);
            touchDownPos = new Vector2(touch.position.x, touch.position.y);

            // Touches in the top 30 percent of the screen (y counts from the bottom) are ignored.
            if (touchDownPos.y < (Screen.height * 0.7))
            {
                switch (touch.phase)
                {
                    case TouchPhase.Began:

                        // Input is closed at once so a second tap can't count before the result is
                        // known.
                        keyOn = true;
                        spotted = Physics2D.Linecast(transform.position, spot.transform.position, 1 << LayerMask.NameToLayer("Enemy"));
                        if (spotted)
                        {
                            SoundMgr.inst.ShotSound(0);
                            StartCoroutine("CameraSize1");

                            playerSpain[shop.characterNumTemp].state.SetAnimation(0, "attack", false);
                            playerSpain[shop.characterNumTemp].state.AddAnimation(0, "idle", true, 0);

                            enemySpainEfc.transform.position = enemy.transform.position;
                            enemySpainEfc.transform.rotation = enemy.transform.FindChild("Enemy_Spain").GetComponent<Transform>().rotation;
                            enemySpainEfc.gameObject.SetActive(true);

                            destroyNum++;
                            googleManager.DestroyAchievement(destroyNum);
                            // int Random.Range gives 0 to 9, so values 7, 8 and 9 make a 3 in 10
                            // chance of a coin drop.
                            int randomCoinInt = Random.Range(0, 10);
                            if (randomCoinInt > 6 && !coinDouble)
                            {
                                StartCoroutine("CoinEffectOn");
                                shop.coinNum += 10;
                            }
                            else if (randomCoinInt > 6 && coinDouble)
                            {
                                StartCoroutine("CoinEffectOn");
                                shop.coinNum += 20;
                            }
                            // Coins and kill totals are saved on every hit, not only at round end.
                            PlayerPrefs.SetInt("Coin", shop.coinNum);
                            PlayerPrefs.SetInt("DestroyNum", destroyNum);
                            PlayerPrefs.Save();

                            StartCoroutine("ExitSpain");
                            // Spins the dummy within this same frame, each pass moving it by speed
                            // times deltaTime, until it lies more than 1.3 units sideways from the
                            // enemy's old spot, so the new enemy never reappears on top of the old
                            // one.
                            while (true)
                            {
                                dummy.transform.RotateAround(transform.position, new Vector3(0, 0, 1), speed * Time.deltaTime);

                                if ((enemy.transform.position.x + 1.3f < dummy.transform.position.x) | (enemy.transform.position.x - 1.3f > dummy.transform.position.x))
                                {
                                    enemy.transform.position = dummy.transform.position;
                                    speed = Random.Range(200, 400);
                                    enemySpain.state.SetAnimation(0, "idle", false);
                                    SoundMgr.inst.ShotSound(5);
                                    StartCoroutine("TargetEffectOn");
                                    enemySpain.state.SetAnimation(0, "apear", false);
                                    enemySpain.state.AddAnimation(0, "idle", true, 0);

                                    Vector3 vectorToTarget = enemy.transform.position - transform.position;
                                    vectorToTarget.Normalize();
                                    float angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
                                    // Turns the enemy to face along the line from the player minus
                                    // 40 degrees; an enemy straight to the right gives angle 0 and
                                    // z rotation -40.
                                    enemy.transform.rotation = Quaternion.Euler(0, 0, angle - 40);

                                    // Reopens input and draws a new sweep speed for the next shot.
                                    keyOn = false;
                                    RotateSpeed();
                                    break;
                                }
                            }


                            if (gameMode == 0)
                            {
                                killCount -= 1;
                                killFont.text = killCount.ToString();
                                // Last kill of the level: stop the sweep, hide the enemy and save
                                // progress before StageClear plays.
                                if (killCount == 0)
                                {
                                    SoundMgr.inst.ShotSound(2);
                                    keyOn = true;
                                    enemy.SetActive(false);
                                    rotationPlus = 0;
                                    rotation = 41.463f;
                                    PlayerPrefs.SetInt("NowLevelNum", stageMissionNum1 + 1);
                                    // Unlocks the next level only when the highest unlocked one
                                    // was played; replaying level 5 with 8 unlocked sets the
                                    // current level to 6 and leaves 8.
                                    if (stageMissionNum1 == PlayerPrefs.GetInt("StageMissionNum1", 1))
                                    {
                                        PlayerPrefs.SetInt("StageMissionNum1", stageMissionNum1 + 1);
                                    }
                                    PlayerPrefs.Save();
                                    StartCoroutine("StageClear");
                                }

                            }
                            else if (gameMode == 1)
                            {
                                // High score mode overrides the level-based speed from RotateSpeed
                                // with a flat range of 2 to 4.
                                rotationPlus = Random.Range(2f, 4f);
                                killCount += 1;
                                killFont.text = killCount.ToString();
                                // Only the label shows a new best here; it is saved in GameOver or
                                // HomeBtn.
                                if (highMissionNum < killCount)
                                {
                                    menu.stageNum.text = "HighScore " + killCount.ToString();
                                }
                            }
                        }//if(spotted)

                        else
                        {
                            // Tap missed the enemy: the same loss sequence as the guard check,
                            // plus a camera shake.
                            enemySpain.state.SetAnimation(0, "attack", false);
                            enemySpain.state.AddAnimation(0, "idle", true, 0);
                            StopCoroutine("TargetEffectOn");
                            StopCoroutine("CoinEffectOn");

                            playerSpain[shop.characterNumTemp].state.SetAnimation(0, "dead", false);
                            SoundMgr.inst.ShotSound(1);
                            StartCoroutine("CameraSize2");
                            SoundMgr.inst.ShotSound(6);
                            rotationPlus = 0;
                            cameraShake.shake = 0.05f;

                            result.gameObject.SetActive(true);
                            result.AnimationState.SetAnimation(0, "failed", false);

                            killFont.gameObject.GetComponent<RectTransform>().localPosition = new Vector3(2, 180, 0);
                            StartCoroutine("BloodScreen");
                            Invoke("GameOver", 1f);

                        }

                        // The direction flips on every tap, hit or miss.
                        if (left == false)
                        {
                            left = true;
                        }
                        else
                        {
                            left = false;
                        }


                        break;
                } // switch
            }
        }

    }

    /// <summary>
    /// Plays the death effect at the old enemy spot and hides it once that animation completes.
    /// </summary>
    IEnumerator ExitSpain()
    {
        SoundMgr.inst.ShotSound(7);
        TrackEntry track = enemySpainEfc.state.SetAnimation(0, "dead", false);
        yield return new WaitForSpineAnimationComplete(track);
        enemySpainEfc.gameObject.SetActive(false);


    }

    /// <summary>
    /// Shows success, waits two seconds, then advances the level, reports it and offers the reset
    /// button; clearOn makes the next intro skip its own start.
    /// </summary>
    IEnumerator StageClear()
    {
        // Clearing level 10 unlocks the other mode in the menu.
        if (stageMissionNum1 == 10)
        {
            menu.ModeOpen();
        }
        StartCoroutine("CameraSize2");

        killFont.gameObject.SetActive(false);

        result.gameObject.SetActive(true);
        result.AnimationState.SetAnimation(0, "success", false);
        yield return new WaitForSeconds(2f);
        // Incremented only after the delay, so the level label and Reset read the new level next.
        stageMissionNum1 += 1;
        googleManager.SendBoard1(stageMissionNum1);
        googleManager.StageAchievement(stageMissionNum1);

        menu.reset2Btn.SetActive(true);

        clearOn = true;

        BgEnemyOut();

    }

    /// <summary>
    /// Called a second after a loss; counts the death, saves a new high score if any, and restores
    /// the round counters and labels.
    /// </summary>
    public void GameOver()
    {

        deadNum++;

        googleManager.DeadAchievement(deadNum);
        PlayerPrefs.SetInt("DeadNum", deadNum);
        PlayerPrefs.Save();

        if (gameMode == 0)
        {
            killCount = stageMissionNum1;
            menu.stageNum.text = "Challenge " + stageMissionNum1.ToString();
        }
        else if (gameMode == 1)
        {

            if (killCount > highMissionNum)
            {
                PlayerPrefs.SetInt("StageMissionNum2", killCount);
                PlayerPrefs.Save();
                googleManager.SendBoard2(killCount);
                googleManager.ScoreAchievement(killCount);

            }
            killCount = 0;
            highMissionNum = PlayerPrefs.GetInt("StageMissionNum2", 0);
            menu.stageNum.text = "HighScore " + highMissionNum.ToString();
        }
        // If HomeBtn ran during the one-second delay, gameMode is -1 and the retry and shop
        // buttons stay hidden.
        if (gameMode != -1)
        {
            menu.reset2Btn.SetActive(true);
            menu.ingameShopBtn.SetActive(true);
            enemy.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Restarts the round after a loss or a clear; after a clear it replays the background intro
    /// first.
    /// </summary>
    public void Reset()
    {
        if (clearOn)
        {
            BgEnemyIn();
        }
        SoundMgr.inst.ShotSound(3);
        rotation = 41.463f;
        StopCoroutine("BloodScreen");
        blood.color = new Color(blood.color.r, blood.color.g, blood.color.b, 0);
        result.gameObject.SetActive(false);
        StopCoroutine("DummyPos");
        menu.ingameShopBtn.SetActive(false);
        menu.reset2Btn.SetActive(false);
        // Level 1 replays the tutorial before spawning, as NormalStart does.
        if (stageMissionNum1 == 1)
        {
            StartCoroutine("Tuto_Reset");
        }
        else
        {
            StartCoroutine("DummyPos");
            StartCoroutine("CameraSize3");
        }
        // In high score mode killCount was already zeroed by GameOver.
        if (gameMode == 0)
        {
            killCount = stageMissionNum1;
            menu.stageNum.text = "Challenge " + stageMissionNum1.ToString();
        }
        killFont.text = killCount.ToString();
        killFont.gameObject.GetComponent<RectTransform>().localPosition = new Vector3(2, 375.4f, 0);
        menu.stageNum.gameObject.SetActive(true);
        killFont.gameObject.SetActive(true);
        playerSpain[shop.characterNumTemp].state.SetAnimation(0, "idle", true);

    }

    /// <summary>
    /// Shows the tutorial for 3 seconds, then spawns the enemy and zooms back in.
    /// </summary>
    IEnumerator Tuto_Reset()
    {
        tuto.SetActive(true);
        yield return new WaitForSeconds(3f);
        tuto.SetActive(false);

        StartCoroutine("DummyPos");
        StartCoroutine("CameraSize3");

    }

    /// <summary>
    /// Leaves the round for the menu, stopping the clear sequence, saving an unsaved high score and
    /// resetting sweep, overlay and labels.
    /// </summary>
    public void HomeBtn()
    {
        StopCoroutine("StageClear");
        clearOn = false;
        BgEnemyOut();
        SoundMgr.inst.PlayerBGM(0, true);
        keyOn = true;
        // Zooms out only when the camera is still at play size or more.
        if (mainCamera.GetComponent<Camera>().orthographicSize >= 5)
        {
            StartCoroutine("CameraSize2");
        }
        SoundMgr.inst.ShotSound(4);
        if ((gameMode == 1) && (killCount > highMissionNum))
        {
            PlayerPrefs.SetInt("StageMissionNum2", killCount);
            PlayerPrefs.Save();
            googleManager.SendBoard2(killCount);
            googleManager.ScoreAchievement(killCount);

        }
        // Marks that no round is running, which GameOver checks if its delayed call still fires.
        gameMode = -1;
        StopCoroutine("BloodScreen");
        blood.color = new Color(blood.color.r, blood.color.g, blood.color.b, 0);
        StopCoroutine("DummyPos");
        result.gameObject.SetActive(false);
        menu.stageNum.gameObject.SetActive(false);
        killFont.gameObject.SetActive(false);
        killFont.gameObject.GetComponent<RectTransform>().localPosition = new Vector3(2, 375.4f, 0);
        enemy.SetActive(false);
        rotationPlus = 0;
        rotation = 41.463f;
        playerSpain[shop.characterNumTemp].state.SetAnimation(0, "idle", true);
        menu.MenuBtnOn();

    }

    /// <summary>
    /// Shows the idle player, waits a second, then spins the dummy in a single frame until it lies
    /// more than 1.3 units sideways from the player, places the enemy there facing the player
    /// direction minus 40 degrees and opens input.
    /// </summary>
    IEnumerator DummyPos()
    {

        playerSpain[shop.characterNumTemp].state.SetAnimation(0, "idle", true);
        transform.FindChild("Sencer").gameObject.SetActive(true);

        yield return new WaitForSeconds(1f);
        while (true)
        {
            dummy.transform.RotateAround(transform.position, new Vector3(0, 0, 1), speed * Time.deltaTime);

            if ((transform.position.x + 1.3f < dummy.transform.position.x) | (transform.position.x - 1.3f > dummy.transform.position.x))
            {
                enemy.transform.position = dummy.transform.position;
                speed = Random.Range(200, 400);
                Vector3 vectorToTarget = enemy.transform.position - transform.position;
                vectorToTarget.Normalize();
                float angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
                enemy.transform.rotation = Quaternion.Euler(0, 0, angle - 40);

                keyOn = false;
                RotateSpeed();
                break;
            }
        }
        enemy.SetActive(true);
        StartCoroutine("TargetEffectOn");
        SoundMgr.inst.ShotSound(5);
        enemySpain.state.AddAnimation(0, "apear", false, 0);
        enemySpain.state.AddAnimation(0, "idle", true, 0);
        menu.reset2Btn.SetActive(false);
    }

    /// <summary>
    /// Shows the target marker for one play of its animation and hides it when done; a hit or loss
    /// stops it by name.
    /// </summary>
    IEnumerator TargetEffectOn()
    {
        targetEffect.gameObject.SetActive(true);
        TrackEntry track = targetEffect.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "idle", false);

        yield return new WaitForSpineAnimationComplete(track);
        targetEffect.gameObject.SetActive(false);
    }

    /// <summary>
    /// Moves the coin effect to the enemy, plays it once and hides it; like the target marker it
    /// can be stopped by name.
    /// </summary>
    IEnumerator CoinEffectOn()
    {

        coinEffect.transform.position = enemy.transform.position;
        coinEffect.gameObject.SetActive(true);
        TrackEntry track = coinEffect.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "idle", false);


        yield return new WaitForSpineAnimationComplete(track);
        coinEffect.gameObject.SetActive(false);
    }


}
