/*
 * Signs in to Google Play Games and reports stage and score values to two leaderboards and to
 * tiered achievements. Awake activates the platform and starts sign-in, and the leaderboard and
 * achievement screens sign in first when needed. Achievement unlocks are cached in PlayerPrefs
 * under each achievement ID, so a tier already confirmed is not reported again. Each tier method
 * posts only the highest tier its value reaches.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GoogleManager : MonoBehaviour
{
    public Menu menu;
    /// <summary>
    /// Leaderboard IDs: the first receives stage numbers and the second receives scores, in
    /// BestCheck, SendBoard1 and SendBoard2.
    /// </summary>
    string m_strLeaderBoard1 = "YOUR_LEADERBOARD_ID_STAGE";
    string m_strLeaderBoard2 = "YOUR_LEADERBOARD_ID_SCORE";

    //각 ID의 클리어 활성화 변수
    public enum AchievementState
    {
        /// <summary>
        /// Stored as the PlayerPrefs int for an achievement key; a key never saved reads as 0,
        /// which is LOCK.
        /// </summary>
        LOCK = 0,
        UNLOCK = 1
    }

    #region Google Achievements ID

    /// <summary>
    /// Achievement IDs in four groups of five tiers, with 00 the lowest threshold and 04 the
    /// highest; they also serve as PlayerPrefs keys.
    /// </summary>
    public class IDs
    {
        //매 적 처치시
        public const string destroy00 = "YOUR_ACHIEVEMENT_ID_DESTROY_00";
        public const string destroy01 = "YOUR_ACHIEVEMENT_ID_DESTROY_01";
        public const string destroy02 = "YOUR_ACHIEVEMENT_ID_DESTROY_02";
        public const string destroy03 = "YOUR_ACHIEVEMENT_ID_DESTROY_03";
        public const string destroy04 = "YOUR_ACHIEVEMENT_ID_DESTROY_04";

        //죽을 시
        public const string dead00 = "YOUR_ACHIEVEMENT_ID_DEAD_00";
        public const string dead01 = "YOUR_ACHIEVEMENT_ID_DEAD_01";
        public const string dead02 = "YOUR_ACHIEVEMENT_ID_DEAD_02";
        public const string dead03 = "YOUR_ACHIEVEMENT_ID_DEAD_03";
        public const string dead04 = "YOUR_ACHIEVEMENT_ID_DEAD_04";

        //스테이지 도달(도전과제에는 몇스테이지 넘게가면 도전과제 활성화 되는것 ex 5스테이지 넘게 감)
        public const string stage00 = "YOUR_ACHIEVEMENT_ID_STAGE_00";
        public const string stage01 = "YOUR_ACHIEVEMENT_ID_STAGE_01";
        public const string stage02 = "YOUR_ACHIEVEMENT_ID_STAGE_02";
        public const string stage03 = "YOUR_ACHIEVEMENT_ID_STAGE_03";
        public const string stage04 = "YOUR_ACHIEVEMENT_ID_STAGE_04";

        //스코어 달성
        public const string score00 = "YOUR_ACHIEVEMENT_ID_SCORE_00";
        public const string score01 = "YOUR_ACHIEVEMENT_ID_SCORE_01";
        public const string score02 = "YOUR_ACHIEVEMENT_ID_SCORE_02";
        public const string score03 = "YOUR_ACHIEVEMENT_ID_SCORE_03";
        public const string score04 = "YOUR_ACHIEVEMENT_ID_SCORE_04";
    }

  
    #endregion

    void Awake()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();

        if (!Social.localUser.authenticated)
        {
            // The callback runs BestCheck whether or not sign-in succeeded, then only logs the
            // outcome.
            Social.localUser.Authenticate((bool success) =>
            {
                BestCheck();      

                if (success)
                {
                    Debug.Log("google login true");
                }
                else
                {
                    Debug.Log("google login false");
                }
            });
        }

    }
    //도전과제 표시
    public void AchievementsSignIn()
    {
        // Both buttons are hidden before either screen is shown, and this class never reactivates
        // them.
        menu.achievementBtn.SetActive(false);
        menu.rankingBtn.SetActive(false);
        //로그인 안돼있으면
        if (!Social.localUser.authenticated)
        {
            // The achievements screen is requested even if sign-in failed; unlike RederboadSignIn,
            // no scores are sent first.
            Social.localUser.Authenticate((bool success) =>
            {
               
                Social.ShowAchievementsUI();           

            });
        }
        else
        {
          

            Social.ShowAchievementsUI();
            
        }
    }
    //리더보드 표시
    public void RederboadSignIn()
    {
        menu.achievementBtn.SetActive(false);
        menu.rankingBtn.SetActive(false);
        //로그인 안돼있으면
        if (!Social.localUser.authenticated)
        {
           
            // Saved best values are reported before the screen opens so the board includes them.
            Social.localUser.Authenticate((bool success) =>
            {               
                BestCheck();               
                Social.ShowLeaderboardUI();              
            });
        }
        else
        {
            Social.ShowLeaderboardUI();         
        }
    }

    /// <summary>
    /// Reports the saved bests from the PlayerPrefs keys StageMissionNum1 (default 1) and
    /// StageMissionNum2 (default 0); the results are ignored.
    /// </summary>
    private void BestCheck()
    {
        Social.ReportScore(PlayerPrefs.GetInt("StageMissionNum1", 1), m_strLeaderBoard1, ((bool success) =>
        {

        }));
        Social.ReportScore(PlayerPrefs.GetInt("StageMissionNum2", 0), m_strLeaderBoard2, ((bool success) =>
        {

        }));
    }

    /// <summary>
    /// Reports stageValue to the stage board; the success flag is ignored.
    /// </summary>
    public void SendBoard1(int stageValue)
    {

        Social.ReportScore(stageValue, m_strLeaderBoard1, ((bool success) =>
        {

        }));
    }
    //현재 점수 , 스코어 리더보드에 리포트
    public void SendBoard2(int scoreValue)
    {

        Social.ReportScore(scoreValue, m_strLeaderBoard2, ((bool success) =>
        {

        }));
    }

    //0이면 Lock, 1이면 해금
    private void postAchievement(string key)
    {
        //이미 해금했으면 더이상 추가안함
        if (PlayerPrefs.GetInt(key) == (int)AchievementState.UNLOCK)
        {
            // An ID already cached as UNLOCK returns here without a network call.
            return;
        }

        /// 100.0 이면 클리어 , 0으로 하면 진행중

        Social.ReportProgress(key, 100f, ((bool success) =>
       {//성공 콜백함수 실행
           // The key is cached as unlocked only after a successful report, so a failed report is
           // retried on the next qualifying call.
           if (success)
           {//이 키값은 이미 해금했다는 뜻     1
               PlayerPrefs.SetInt(key, (int)AchievementState.UNLOCK);
           }
       }));
    }

    //구글 플레이 확인 , 도전과제 해금
    //도전과제(Achievements) 해금하기
    public void DestroyAchievement(int destroyValue)
    {
        // The else-if chain posts just one tier: a destroyValue of 600 posts destroy03 only, and
        // lower tiers are not posted by this call. Values under 10 post nothing.
        if (destroyValue >= 1000)
        {
            postAchievement(IDs.destroy04);
        }
        else if (destroyValue >= 500)
        {
            postAchievement(IDs.destroy03);
        }
        else if (destroyValue >= 200)
        {
            postAchievement(IDs.destroy02);
        }
        else if (destroyValue >= 50)
        {
            postAchievement(IDs.destroy01);
        }
        else if (destroyValue >= 10)
        {
            postAchievement(IDs.destroy00);
        }
    }
    public void DeadAchievement(int deadValue)
    {
        // Same thresholds as DestroyAchievement: 10, 50, 200, 500 and 1000 map to dead00 through
        // dead04.
        if (deadValue >= 1000)
        {
            postAchievement(IDs.dead04);
        }
        else if (deadValue >= 500)
        {
            postAchievement(IDs.dead03);
        }
        else if (deadValue >= 200)
        {
            postAchievement(IDs.dead02);
        }
        else if (deadValue >= 50)
        {
            postAchievement(IDs.dead01);
        }
        else if (deadValue >= 10)
        {
            postAchievement(IDs.dead00);
        }
    }
    //스테이지 도전과제
    public void StageAchievement(int stageValue)
    {
        // Stage thresholds are 5, 20, 50, 100 and 150; stage 4 posts nothing and stage 120 posts
        // only stage03.
        if (stageValue >= 150)
        {
            postAchievement(IDs.stage04);
        }
        else if (stageValue >= 100)
        {
            postAchievement(IDs.stage03);
        }
        else if (stageValue >= 50)
        {
            postAchievement(IDs.stage02);
        }
        else if (stageValue >= 20)   //20 스테이지 
        {
            postAchievement(IDs.stage01);
        }
        else if (stageValue >= 5)   //5 스테이지 
        {
            postAchievement(IDs.stage00);
        }
    }

    //점수 도전과제
    public void ScoreAchievement(int scoreValue)
    {
        // Score thresholds are 20, 50, 100, 300 and 500, checked highest first like the other tier
        // methods.
        if (scoreValue >= 500)//500 점 높이기
        {
            postAchievement(IDs.score04);
        }
        else if (scoreValue >= 300)  //300 점
        {
            postAchievement(IDs.score03);
        }
        else if (scoreValue >= 100)  //100 점
        {
            postAchievement(IDs.score02);
        }
        else if (scoreValue >= 50)   //50 점
        {
            postAchievement(IDs.score01);
        }
        else if (scoreValue >= 20)   //20 점
        {
            postAchievement(IDs.score00);
        }
    }
}
