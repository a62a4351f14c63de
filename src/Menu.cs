/*
 * Runs the title menu and the in-game overlay of a Unity scene, switching groups of buttons
 * between a menu layout and an in-game layout, and opening or closing a shared popup, the shop and
 * an options panel. Sound, stage and save settings are kept in PlayerPrefs. Start launches a
 * splash coroutine that fades out the company screen and unlocks high-score mode once
 * StageMissionNum1 reaches 10. btnCode records which layout is live, and popUpMode decides what
 * the shared popup's Yes does; both are read by Yes and by the Android back-key handling in
 * Update. Interstitial ads are rolled by AdsCheck, gated by a cooldown flag and an opt-out flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Spine.Unity;

public class Menu : MonoBehaviour
{

    public PluginManager pluginManager;
    /// <summary>
    /// True when the ad cooldown has ended; AdsTimeStart clears it and sets it again 30 seconds
    /// later.
    /// </summary>
    public bool adsTime = true;
    public Player player;
    public Ads ads;
    public Shop shopScript;

    public SkeletonGraphic fadeEfc;

    public GameObject inGmaeBanner;
    public Image companyBack;
    public Image companyLogo;
    public Text warningMsg;
    public GameObject gameLogo;
    public GameObject popUp;
    public GameObject popUp_Option;
    public GameObject shop;
    public GameObject characterShop;
    public GameObject coinShop;
    public GameObject menuShopBtn;
    public GameObject ingameShopBtn;
    public GameObject soundBtn;
    public GameObject deleteBtn;
    public GameObject googleBtn;
    public GameObject rankingBtn;
    public GameObject achievementBtn;
    public GameObject moreGameBtn;
    public GameObject normalBtn;
    public GameObject highScoreBtn;
    public GameObject resetBtn;
    public GameObject reset2Btn;
    public GameObject homeBtn;
    public GameObject soundMgr;
    public Text stageNum;
    public Text level;
    public Sprite highscoreSpr;
    public Sprite highscoreOffSpr;
    public Sprite sndOffSpr;
    public Sprite sndOnSpr;
    public Image shopTab;
    public Sprite tabImage_Cash;
    public Sprite tabImage_Character;

    /// <summary>
    /// Set to 1 by MenuBtnOff and to 0 by MenuBtnOn; Update reads it to choose how the back key
    /// behaves.
    /// </summary>
    private int btnCode; //버튼 코드 메인 0, 인게임 1
    /// <summary>
    /// Level picked in the options panel, kept between 1 and StageMissionNum1 by StageLevelDown and
    /// StageLevelUp, and saved by OptionEnter.
    /// </summary>
    private int levelNum;//옵션창 레벨 개체수
    /// <summary>
    /// 0 means the popup is the quit confirmation and 1 means it is the delete-save confirmation;
    /// Yes branches on it.
    /// </summary>
    private int popUpMode; //팝업 모드

    /// <summary>
    /// Once set by AdsOut, AdsCheck never shows an ad, and nothing in this class clears it.
    /// </summary>
    public bool adsOut;//광고 미접속 여부

    //배너 관련 함수
    public void BannerExit()
    {//배너 Exit 버튼
        inGmaeBanner.SetActive(false);
    }

    /// <summary>
    /// Banner1 to Banner3 each open a fixed store page in the browser and leave the banner open.
    /// </summary>
    public void Banner1()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.bannergame1");
    }

    public void Banner2()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.bannergame2");
    }

    public void Banner3()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.bannergame3");
    }

    // Use this for initialization

    void Start()
    {
        // The splash coroutine runs alongside the rest of Start, so the sound and player setup
        // below happens before its first wait ends.
        StartCoroutine("GameStart");

        btnCode = 0;

        // SoundState 0, the default, means sound on and 1 means off; Sound flips between the two.
        int value = PlayerPrefs.GetInt("SoundState", 0);
        if (value == 0)
        {
            soundMgr.SetActive(true);
            soundBtn.GetComponent<Image>().sprite = sndOnSpr;
        }
        else
        {
            soundMgr.SetActive(false);
            soundBtn.GetComponent<Image>().sprite = sndOffSpr;
        }

        
        // -1 marks the menu state, and ShopOut uses it to decide which layout to restore.
        player.gameMode = -1;//게임모드 -1
        pluginManager.VerCheck();
        player.destroyNum = PlayerPrefs.GetInt("DestroyNum",0);
        player.deadNum = PlayerPrefs.GetInt("DeadNum",0);

    }

    IEnumerator GameStart()
    {
        player.BgEnemyIn();

        yield return new WaitForSeconds(0.5f);
        player.BgEnemyOut();

        // The high-score button's sprite doubles as its unlock flag, and HighScoreStart compares
        // against it. It is only set here, after the half-second wait, so before that the button
        // keeps whatever sprite it started with.
        int clearNum = PlayerPrefs.GetInt("StageMissionNum1");
        if(clearNum < 10)
        {
            highScoreBtn.GetComponent<Image>().sprite = highscoreOffSpr;
        }else
        {
            highScoreBtn.GetComponent<Image>().sprite = highscoreSpr;
            ModeOpen();
        }


        // Alpha steps down by 0.03 per frame from 1 until it drops below 0, about 34 frames of
        // fade.
        for (float i = 1; i >= 0; i-=0.03f)
        {
            companyBack.color = new Color(255, 255, 255, i);
            yield return 0;
        }

        // The company screen and warning are hidden only after the fade and a further half second,
        // and the menu music starts then.
        yield return new WaitForSeconds(0.5f);
        companyBack.gameObject.SetActive(false);
        warningMsg.gameObject.SetActive(false);
        SoundMgr.inst.PlayerBGM(0, true);
    }

    public void ModeOpen()
    {
        // The ModeOpen key makes the unlock notice appear once; after it is set to 1, later
        // launches only swap the sprite in GameStart.
        if (PlayerPrefs.GetInt("ModeOpen") == 0) //하이스코어 모드 오픈 판정
        {
            // Switches the shared popup to its single-button layout; Ok switches it back to Yes
            // and No.
            popUp.transform.FindChild("Ok").gameObject.SetActive(true);
            popUp.transform.FindChild("Yes").gameObject.SetActive(false);
            popUp.transform.FindChild("No").gameObject.SetActive(false);
            popUp.SetActive(true);
            popUp.transform.FindChild("Message").GetComponent<Text>().text = "Highscore mode\nhas opened";
            highScoreBtn.GetComponent<Image>().sprite = highscoreSpr;
            PlayerPrefs.SetInt("ModeOpen", 1);
        }
    }



    public void NormalStart()
    {   //노멀모드 시작을 클릭했을 때
        SoundMgr.inst.ShotSound(3);
        player.enabled = true;
        player.gameMode = 0;
        MenuBtnOff();
        player.BgEnemyIn();
    }

    public void HighScoreStart()
    {//하이스코어 시작을 클릭했을 때
        SoundMgr.inst.ShotSound(3);
        // The button only shows highscoreSpr after GameStart or ModeOpen has unlocked the mode, so
        // a locked button shows an info popup instead of starting.
        if (highScoreBtn.GetComponent<Image>().sprite == highscoreSpr)
        {
            player.enabled = true;
            player.gameMode = 1;
            MenuBtnOff();
            player.BgEnemyIn();
        }
        else
        {
            popUp.transform.FindChild("Ok").gameObject.SetActive(true);
            popUp.transform.FindChild("Yes").gameObject.SetActive(false);
            popUp.transform.FindChild("No").gameObject.SetActive(false);
            popUp.SetActive(true);
            popUp.transform.FindChild("Message").GetComponent<Text>().text = "Clear\nChallenge\n10 to open";
        }
    }

    /// <summary>
    /// Shared by both start buttons: it hides the menu controls, shows reset and home, and sets
    /// btnCode to 1 so the back key uses the in-game rules.
    /// </summary>
    void MenuBtnOff()
    {
        //메뉴에서 게임으로 넘어가는 조작 패널 전환
        btnCode = 1;

        gameLogo.SetActive(false);
        soundBtn.SetActive(false);
        deleteBtn.SetActive(false);
        googleBtn.SetActive(false);
        moreGameBtn.SetActive(false);
        normalBtn.SetActive(false);
        highScoreBtn.SetActive(false);
        menuShopBtn.SetActive(false);
        resetBtn.SetActive(true);
        homeBtn.SetActive(true);
    }

    public void MenuBtnOn()
    {
        //게임에서 메뉴로 넘어가는 조작 패널 전환
        btnCode = 0;
        // Restarts the fade animation from its start, played once, each time the menu layout comes
        // back.
        fadeEfc.gameObject.SetActive(true);
        fadeEfc.AnimationState.SetAnimation(0, "idle", false);
        resetBtn.SetActive(false);
        reset2Btn.SetActive(false);
        homeBtn.SetActive(false);
        ingameShopBtn.SetActive(false);
        gameLogo.SetActive(true);
        soundBtn.SetActive(true);
        deleteBtn.SetActive(true);
        googleBtn.SetActive(true);
        moreGameBtn.SetActive(true);
        normalBtn.SetActive(true);
        highScoreBtn.SetActive(true);
        menuShopBtn.SetActive(true);
        
    }

    public void MenuShop()
    { //메뉴에서 샵을 눌렀을 때
        SoundMgr.inst.ShotSound(4);
        // A second press while the shop is open does nothing, so the coin count is only reloaded
        // on opening.
        if (!shop.activeSelf)
        {
            // The coin count is reloaded from PlayerPrefs before display, so a value changed
            // elsewhere shows here.
            shopScript.coinNum = PlayerPrefs.GetInt("Coin");
            shopScript.coinText.text = shopScript.coinNum.ToString();
            shop.SetActive(true);
            gameLogo.SetActive(false);
            soundBtn.SetActive(false);
            deleteBtn.SetActive(false);
            googleBtn.SetActive(false);
            moreGameBtn.SetActive(false);
            normalBtn.SetActive(false);
            highScoreBtn.SetActive(false);
            menuShopBtn.SetActive(false);
        }
    }

    public void IngameShop()
    {//인게임에서 샵을 눌렀을 때

        SoundMgr.inst.ShotSound(4);
        if (!shop.activeSelf)
        {
            shopScript.coinNum = PlayerPrefs.GetInt("Coin");
            shopScript.coinText.text = shopScript.coinNum.ToString();
            shop.SetActive(true);
            stageNum.gameObject.SetActive(false);
            reset2Btn.SetActive(false);
            resetBtn.SetActive(false);
            homeBtn.SetActive(false);
            ingameShopBtn.SetActive(false);
        }
    }

    public void ShopOut()
    {//상점을 끌 때

        SoundMgr.inst.ShotSound(4);
        // gameMode -1 is the menu state set in Start; any other value restores the in-game
        // controls instead.
        if (player.gameMode == -1)
        {
            shop.SetActive(false);
            gameLogo.SetActive(true);
            soundBtn.SetActive(true);
            deleteBtn.SetActive(true);
            googleBtn.SetActive(true);
            moreGameBtn.SetActive(true);
            normalBtn.SetActive(true);
            highScoreBtn.SetActive(true);
            menuShopBtn.SetActive(true);
        }
        else
        {
            shop.SetActive(false);
            stageNum.gameObject.SetActive(true);
            reset2Btn.SetActive(true);
            resetBtn.SetActive(true);
            homeBtn.SetActive(true);
            ingameShopBtn.SetActive(true);
        }
    }

    public void ShopOther()
    {//버튼 좌우 변경
        SoundMgr.inst.ShotSound(4);
        // Each press swaps between the coin tab and the character tab, and the tab sprite changes
        // with it.
        if (!coinShop.activeSelf)
        {
            shopTab.sprite = tabImage_Character;
            coinShop.SetActive(true);
            characterShop.SetActive(false);
        }
        else
        {
            coinShop.SetActive(false);
            shopTab.sprite = tabImage_Cash;
            characterShop.SetActive(true);
        }
    }

    public void Google()
    {//구글 접속 클릭

        // No closes any open popup first; the ranking and achievement buttons are then toggled.
        No();
        if (!rankingBtn.activeSelf)
        {
            rankingBtn.SetActive(true);
            achievementBtn.SetActive(true);
        }
        else
        {
            rankingBtn.SetActive(false);
            achievementBtn.SetActive(false);

        }
    }

    public void Delete()
    { //점수 초기화

        // Ranking buttons are hidden whichever branch runs, so opening the delete popup never
        // leaves them showing.
        rankingBtn.SetActive(false);
        achievementBtn.SetActive(false);

        // Pressing delete while the popup is open acts as a cancel instead of reopening it.
        if (popUp.activeSelf)
        {
            No();
            rankingBtn.SetActive(false);
            achievementBtn.SetActive(false);
        }
        else
        {
            SoundMgr.inst.ShotSound(4);
            popUpMode = 1;
            popUp.SetActive(true);
            popUp.transform.FindChild("Message").GetComponent<Text>().text = "Delete save\nAre you sure?";
            AdsCheck(5);
        }
    }

    public void Yes()
    {

        // The shared popup also serves the shop's confirm dialog; while the shop is open Yes is
        // passed to the shop and popUpMode is ignored.
        if (!shop.activeSelf)
        {
            SoundMgr.inst.ShotSound(4);
            if (popUpMode == 0)
            {
                QuiteYes_Btn();
            }
            else if (popUpMode == 1)
            {
                // Save reset rewinds stage progress to 1 and the chosen level to 1; Coin and
                // ModeOpen are left as they are.
                PlayerPrefs.SetInt("StageMissionNum1", 1);
                PlayerPrefs.SetInt("StageMissionNum2", 0);
                PlayerPrefs.SetInt("NowLevelNum", 1);
                PlayerPrefs.Save();
            }

            popUp.SetActive(false);
            player.keyOn = true;
        }
        else
        {
            shopScript.ShopYes();
        }
    }

    public void No()
    {
        SoundMgr.inst.ShotSound(4);

        // The MoreGames button belongs to the quit popup, so it is hidden here before the popup
        // can be reused for other messages.
        popUp.transform.FindChild("MoreGames").gameObject.SetActive(false);
        popUp.SetActive(false);
        player.keyOn = true;
    }

    /// <summary>
    /// Closes an info popup (ModeOpen, HighScoreStart). Its "Ok" is hidden and the Yes/No layout is
    /// restored for the next confirm popup.
    /// </summary>
    public void Ok()
    {//팝업에서 오케이 선택
        SoundMgr.inst.ShotSound(4);
        popUp.transform.FindChild("Ok").gameObject.SetActive(false);
        popUp.transform.FindChild("Yes").gameObject.SetActive(true);
        popUp.transform.FindChild("No").gameObject.SetActive(true);
        popUp.SetActive(false);
        player.keyOn = false;
    }

    public void Option()
    {//옵션 선택

        SoundMgr.inst.ShotSound(4);

        if (popUp_Option.activeSelf)
        {
            OptionOut();
        }
        else
        {
            // Time.timeScale 0 pauses scaled time while the panel is open; OptionOut, ReStart and
            // OptionEnter set it back to 1.
            Time.timeScale = 0;
            // Falls back from NowLevelNum to StageMissionNum1 to 1; for example, with no
            // NowLevelNum and StageMissionNum1 at 4 the panel opens at level 4.
            levelNum = PlayerPrefs.GetInt("NowLevelNum", PlayerPrefs.GetInt("StageMissionNum1", 1));
            level.text = levelNum.ToString();
            popUp_Option.SetActive(true);
            player.keyOn = true;

            AdsCheck(5);
        }
    }

    public void ReStart()
    {//옵션에서 리스타트
        SoundMgr.inst.ShotSound(4);
        popUp_Option.SetActive(false);
        player.rotationPlus = 0;
        // ReStart does not save levelNum, so a level changed in the panel but not confirmed is
        // dropped and the stored NowLevelNum is used.
        player.stageMissionNum1 = PlayerPrefs.GetInt("NowLevelNum", PlayerPrefs.GetInt("StageMissionNum1", 1));
        player.GameOver();
        // The starting rotation is set again after GameOver. The same value appears in OptionEnter.
        player.rotation = 41.463f;
        player.playerSpain[shopScript.characterNumTemp].state.SetAnimation(0, "idle", true);
        Time.timeScale = 1;

        player.Reset();
    }

    public void StageLevelDown()
    {//스테이지 레벨다운
        SoundMgr.inst.ShotSound(8);
        // The lower bound is 1; at level 1 only the click sound plays.
        if (levelNum > 1)
        {
            levelNum--;
            level.text = levelNum.ToString();
        }

    }

    public void StageLevelUp()
    {//스테이지 레벨업
        SoundMgr.inst.ShotSound(8);
        // The upper bound is the highest reached stage; with StageMissionNum1 at 3 and levelNum at
        // 3 nothing changes, while Down would give 2.
        if (levelNum < PlayerPrefs.GetInt("StageMissionNum1", 1))
        {
            levelNum++;
            level.text = levelNum.ToString();
        }
    }

    public void MoreGames()
    {
        SoundMgr.inst.ShotSound(4);
        Application.OpenURL("http://play.google.com/store/apps/dev?id=0000000000000000000");
    }

    public void OptionEnter()
    {
        SoundMgr.inst.ShotSound(4);
        // NowLevelNum is written and saved before being read back below, so the restart uses the
        // level picked in the panel.
        PlayerPrefs.SetInt("NowLevelNum", levelNum);
        PlayerPrefs.Save();
        popUp_Option.SetActive(false);
        player.rotationPlus = 0;
        player.stageMissionNum1 = PlayerPrefs.GetInt("NowLevelNum", PlayerPrefs.GetInt("StageMissionNum1", 1));
        player.GameOver();
        player.rotation = 41.463f;
        player.playerSpain[shopScript.characterNumTemp].state.SetAnimation(0, "idle", true);
        Time.timeScale = 1;

        player.Reset();

        
    }

    public void Sound()
    {

        SoundMgr.inst.ShotSound(4);
        // Flips the stored state and turns the sound manager object on or off to match, saving at
        // once so the choice survives a restart.
        int value = PlayerPrefs.GetInt("SoundState", 0);

        if (value == 0)
        {
            soundMgr.SetActive(false);
            PlayerPrefs.SetInt("SoundState", 1);
            soundBtn.GetComponent<Image>().sprite = sndOffSpr;
        }
        else
        {
            soundMgr.SetActive(true);
            PlayerPrefs.SetInt("SoundState", 0);
            soundBtn.GetComponent<Image>().sprite = sndOnSpr;
        }
        PlayerPrefs.Save();
    }

    public void OptionOut()
    {//옵션 끌때
        SoundMgr.inst.ShotSound(4);
        popUp_Option.SetActive(false);
        // Input is handed back to the player only if the current character is not playing its dead
        // animation.
        if (player.playerSpain[shopScript.characterNumTemp].AnimationName != "dead")
        {
            player.keyOn = false;
        }


        Time.timeScale = 1;
    }

    //광고 관련 내용
    public void AdsOut()
    {
        adsOut = true;
    }

    public void AdsCheck(int randomValue)
    {
        if(adsTime && !adsOut)
        {
            // The int overload of Random.Range excludes its maximum, so rand is 1 to 9; with
            // randomValue 5 an ad shows for 1 to 4, four chances in nine.
            int rand = Random.Range(1, 10);

            if (rand < randomValue)
            {

                ads.Show_Interstitial();
            }
        }
    }

    /// <summary>
    /// Starts a 30-second pause in ad rolls. WaitForSeconds uses scaled time, so the countdown
    /// stalls while the options panel holds timeScale at 0.
    /// </summary>
    public void AdsTimeStart()
    {
        adsTime = false;
        StartCoroutine(AdsCheck());
    }

    IEnumerator AdsCheck()
    {
        yield return new WaitForSeconds(30);
        adsTime = true;
    }

    // Update is called once per frame
    void Update()
    {
        //버튼 체크
        //버튼 판단
        if (RuntimePlatform.Android == Application.platform)
        {
            // The back key is only handled on Android, and each press closes the topmost layer
            // first.
            if (Input.GetKeyUp(KeyCode.Escape))
            {

                // In the menu layout the order is shop confirm, then shop, then the quit, popup or
                // ranking handling in QuitPopupOnOff.
                if (btnCode == 0)
                {// 메뉴 버튼
                    // This branch runs when both the shop and a popup are open. The shop's own
                    // confirm dialog is closed before the shop itself.
                    if (shop.activeSelf && popUp.activeSelf)
                    {
                        shopScript.ShopNo();
                    }
                    else if (shop.activeSelf)
                    {
                        ShopOut();
                    }
                    else
                    {
                        QuitPopupOnOff();
                    }

                }
                else if (btnCode == 1)
                {//게임버튼
                    // In game the options panel takes priority, then the shop confirm, the shop,
                    // the home action, and last opening options.
                    if (popUp_Option.activeSelf)
                    {
                        OptionOut();
                    }
                    else if (shop.activeSelf && popUp.activeSelf)
                    {
                        shopScript.ShopNo();
                    }
                    else if (shop.activeSelf)
                    {
                        ShopOut();
                    }
                    else if(reset2Btn.activeSelf)
                    {
                        // When reset2Btn is showing, the back key is handed to the player's home
                        // action.
                        player.HomeBtn();
                    }
                    else if(player.playerSpain[shopScript.characterNumTemp].AnimationName != "dead")
                    {
                        // Options only open by back key while the character is not playing its
                        // dead animation.
                        if(!popUp_Option.activeSelf)
                        {
                            Option();
                        }else
                        {
                            AdsCheck(5);
                            OptionOut();
                        }
                        

                    }

                }

            }
        }
    }

    private void QuitPopupOnOff()
    {
        // A second back press while the quit popup is open cancels it, and an open ranking menu is
        // closed before any quit popup is offered.
        if (popUp.activeSelf)
        {
            QuiteNo_Btn();
        }
        else if (rankingBtn.activeSelf)
        {
            SoundMgr.inst.ShotSound(4);
            rankingBtn.SetActive(false);
            achievementBtn.SetActive(false);
        }
        else
        {
            SoundMgr.inst.ShotSound(4);
            // Marks the popup as the quit confirmation so Yes calls QuiteYes_Btn, and shows the
            // MoreGames button only in this popup.
            popUpMode = 0;
            popUp.SetActive(true);
            popUp.transform.FindChild("MoreGames").gameObject.SetActive(true);
            popUp.transform.FindChild("Message").GetComponent<Text>().text = "Do you really\nwant to exit?";
            AdsCheck(5);
        }
    }

    public void QuiteYes_Btn()
    {
        SoundMgr.inst.ShotSound(4);
        popUp.transform.FindChild("MoreGames").gameObject.SetActive(false);
        // Application.Quit ends the app on a device and is ignored in the editor.
        Application.Quit();

    }

    public void QuiteMoreGames_Btn()
    {   //게임 종료 팝업에서 MoreGames버튼 눌렀을 때

        SoundMgr.inst.ShotSound(4);
        // The popup is closed before the store page opens, but its MoreGames button is left
        // active.
        popUp.SetActive(false);
        Application.OpenURL("http://play.google.com/store/apps/dev?id=0000000000000000000");

    }

    public void QuiteNo_Btn()
    {

        SoundMgr.inst.ShotSound(4);
        popUp.SetActive(false);
        popUp.transform.FindChild("MoreGames").gameObject.SetActive(false);
        // Cancelling the quit popup rolls for an ad with the same four-in-nine odds as opening it.
        AdsCheck(5);
    }


}
