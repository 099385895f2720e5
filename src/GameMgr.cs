/*
 * Runs the core loop of a tap-to-attack game as a Unity singleton. Init reads saved flags and sets
 * up ads. It then caches scene UI objects, builds a ten-block queue whose HP scales with
 * DataMgr.Grade, and reloads the daily lucky box count. Each tap goes through TouchAtt, which
 * builds damage from DataMgr stats, active skills and artifacts; AttBlock then sends it to the
 * front normal block or to the boss block, depending on m_eStageType. Breaking a normal block
 * raises BP, drops coins or a chest and rotates the queue; reaching MaxBP starts a boss stage,
 * during which Update drains BP until the boss dies or BP reaches zero, and ChangeNormalStage then
 * rebuilds the blocks. After every normal break, m_bBlockRenewal and m_fDelayTimer, shared by
 * AttNormalBlock and Update, reject further hits for m_fAttDelay seconds.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GameMgr : SingletonMonoBehaviour<GameMgr>
{

    /// <summary>
    /// Ad game ID passed to Advertisement.Initialize; Init replaces it with the saved "GameID"
    /// PlayerPrefs value whenever that value is non-empty.
    /// </summary>
    private string gameID = "YOUR_UNITY_ADS_GAME_ID";

    /// <summary>
    /// AttBlock has cases only for TYPE_NORMAL and TYPE_BOSS, so while the stage holds any other
    /// value, hits deal no damage.
    /// </summary>
    public enum STAGE_TYPE
    {
        TYPE_NORMAL,
        TYPE_BOSS,
        TYPE_INFINITY
    }

    /// <summary>
    /// Values index m_bSkillActive, which is sized by SKILL_END, so only the entries before
    /// SKILL_END are valid indices.
    /// </summary>
    public enum SKILL_TYPE
    {
        STORM_STRIKE,
        INFINITY_SPADE,
        WIND_SWORD,
        WORK_SONG,
        BERSERKER,
        HOLY_GRAIL,   
        WIND_SWORD_LUCKY_BOX,
        BERSERKER_LUCKY_BOX,
        SKILL_END,
        SKILL_NONE
    }

    private GameObject m_PlayerSkillParent;
    /// <summary>
    /// Queue of the ten normal blocks; index 0 is the block being attacked, and RenewalBlock moves
    /// each broken front block to the end.
    /// </summary>
    private List<GameObject> m_listBlock = new List<GameObject>();
    /// <summary>
    /// Upgrade menus in the child order of UpGradeMenuUI, so a SetMenu or GetUpGradeMenuObj index
    /// equals the child index.
    /// </summary>
    private List<MenuControl> m_listMenu = new List<MenuControl>();
    private GameObject m_BossBlock;
    private GameObject m_DarkEffect;
    private GameObject m_BackGround;
    private GameObject m_FlashObj;
    private GameObject m_BattleUIObj;
    private GameObject m_HPUIObj;
    private GameObject m_BPUIObj;

    public int LuckyBoxCnt
    {
        get { return m_iLuckyBoxCnt; }
        // Negative values are ignored and leave the count unchanged; ResetLuckyBox writes the
        // field directly and skips this check.
        set
        {
            if (value < 0)
                return;
            m_iLuckyBoxCnt = value;
        }
    }

    private GameObject m_CoinDropSound;
    private ScailAnimation m_IconGoldObj;
   
    private STAGE_TYPE m_eStageType;
    /// <summary>
    /// Last touch in a 360 by 640 space centred on the screen middle, recomputed by SetMousePos
    /// only when the raw touch moves.
    /// </summary>
    private Vector3 m_vTouchPos;

    /// <summary>
    /// Raw pixel touch from the previous SetMousePos call, kept so the conversion is skipped when
    /// the touch has not changed.
    /// </summary>
    private Vector2 m_vLastTouchPos;

    /// <summary>
    /// Set true when a normal block breaks; while true AttBlock drops hits, and Update clears it
    /// once m_fDelayTimer passes m_fAttDelay (0.1 s).
    /// </summary>
    private bool m_bBlockRenewal = false;
    public bool OnPlay
    {
        get { return m_bOnPlay; }
        set { m_bOnPlay = value; }
    }
    /// <summary>
    /// When false, Update still shakes the camera and tracks touches but skips lucky box spawning,
    /// the renewal timer and the boss BP drain.
    /// </summary>
    private bool m_bOnPlay = true;

    public bool PopUpOn
    {
        get { return m_bPopUp; }
        set { m_bPopUp = value; }
    }
    private float m_fDelayTimer = 0;
    private float m_fAttDelay = 0.1f;
    private float m_fLuckyBoxTimer = 0;

    /// <summary>
    /// Horizontal spawn x of the next damage number; CreateDamageFont steps it by 1 per call and
    /// reverses at the ends, so it sweeps between -6 and 6.
    /// </summary>
    private float m_fDamageFontOffset = 0;
    private bool m_bDamageFontDir = true;

    bool m_bOnShake = false;
    bool m_bOnCriticalShake = false;
    /// <summary>
    /// Shared by both shake kinds; whoever starts a shake must reset it to 0 or ShakeCamera ends at
    /// once.
    /// </summary>
    float m_fShakeTimer = 0;

    /// <summary>
    /// Normal blocks broken in the current cycle; BP is built from it as ten points per block, and
    /// entering a boss stage sets it back to 0.
    /// </summary>
    int m_iActiveBlockCnt = 0;
    int m_iLuckyBoxCnt = 0;
    bool[] m_bSkillActive = new bool[(int)SKILL_TYPE.SKILL_END];

    public bool PauseAtt
    {
        set { m_bPauseAtt = value; }
    }
    private bool m_bPauseAtt = false;
    private bool m_bPopUp = false;
    /// <summary>
    /// Alias for the STORM_STRIKE slot of m_bSkillActive.
    /// </summary>
    public bool OnCrashAtt
    {
        get
        {
            return m_bSkillActive[(int)SKILL_TYPE.STORM_STRIKE];
        }
        set
        {
            m_bSkillActive[(int)SKILL_TYPE.STORM_STRIKE] = value;
        }
    }

    /// <summary>
    /// Boss HP multiplier picked by (Grade - 1) % 5; for example, Grade 7 gives index 1, so the
    /// boss gets 2.7 times m_dMonsterHP.
    /// </summary>
    double[] m_BossHPRatio = new double[]
    {
        1.36,2.7,4.08,4.76,6.8
    };

    /// <summary>
    /// Base HP of a normal block, recomputed from Grade in Init and ResetBlock; coin gold is also
    /// derived from it.
    /// </summary>
    double m_dMonsterHP = 19;

    public Vector3 TouchPos
    {
        get
        {
            // Refreshes the cached position first, so callers get the latest touch even if Update
            // has not run yet this frame.
            SetMousePos();
            return m_vTouchPos;
        }
    }

    public override void Init()
    {
        if(PlayerPrefs.GetString("GameID") != string.Empty)
        {
            gameID = PlayerPrefs.GetString("GameID");
        }
        // Ads are initialized only once, even though Init can run again.
        if (!UnityEngine.Advertisements.Advertisement.isInitialized)
        {
            UnityEngine.Advertisements.Advertisement.Initialize(gameID, false);
        }

        if (!SingletonMonoBehaviour<CashShopMgr>.Instance.INIT)
        {
        }

        // When FileIOMgr did not initialize, a "DataBrake" flag is stored and the application is
        // asked to quit.
        if(!SingletonMonoBehaviour<FileIOMgr>.Instance.INIT)
        {
            PlayerPrefs.SetInt("DataBrake", 1);
            Application.Quit();
        }
     
        m_IconGoldObj = GameObject.Find("Icon_Gold").GetComponent<ScailAnimation>();

        m_BackGround = GameObject.Find("BackGround");

        m_BattleUIObj = GameObject.Find("BattelInfoUI");
        m_HPUIObj = GameObject.Find("HP");
        m_BPUIObj = GameObject.Find("BP");


        m_CoinDropSound = GameObject.Find("Coins_Drop");

        // One boss block is created up front and kept hidden; RenewalBlock shows it and
        // ChangeNormalStage hides it.
        m_BossBlock = Instantiate(SingletonMonoBehaviour<ObjMgr>.Instance.GetPrefab("BossBlock")) as GameObject;
        m_BossBlock.SetActive(false);



        // FlashPanel starts hidden; AttBossBlock turns it on when a boss dies.
        m_FlashObj = GameObject.Find("ScreenOverPanel").transform.FindChild("FlashPanel").gameObject;
        m_FlashObj.SetActive(false);

        m_DarkEffect = GameObject.Find("UI Root").transform.FindChild("DarkEffect").gameObject;
        m_DarkEffect.SetActive(false);
        

        // Every child of UpGradeMenuUI becomes a menu entry, in child order.
        int iCount = GameObject.Find("UpGradeMenuUI").transform.childCount;
        for (int i = 0; i < iCount; i++)
        {
            m_listMenu.Add(GameObject.Find("UpGradeMenuUI").transform.GetChild(i).GetComponent<MenuControl>());
        }

        // A saved Reincarnation flag of 1 plays the artifact reward effects once, then the flags
        // below clear it.
        int iStat = PlayerPrefs.GetInt("Reincarnation");
        if(iStat == 1)
        {
            int iGetArtifactCnt = PlayerPrefs.GetInt("Artifact");
            if (iGetArtifactCnt > 0)
            {
                SingletonMonoBehaviour<AchievementBoardMgr>.Instance.AddGetArtifactCnt(iGetArtifactCnt);
                // The artifacts are spread over at most ten effect objects; iEffectCnt is at least
                // 1 here because the count is positive.
                int iEffectCnt = Mathf.Min(10, iGetArtifactCnt);
                int iCntEach = iGetArtifactCnt / iEffectCnt;     
                for (int i = 0; i < iEffectCnt; i++)
                {
                    GameObject EffectObj = Instantiate(SingletonMonoBehaviour<ObjMgr>.Instance.GetPrefab("ArtifactObj")) as GameObject;
                    EffectObj.GetComponent<ArtifactObj>().Position = new Vector3(0, 60, 0);
                    EffectObj.GetComponent<ArtifactObj>().ArtifactCnt = iCntEach;

                    // The last object also takes the remainder; for example, 23 artifacts gives
                    // ten objects of 2, and the last one gets 2 + 3 = 5, for 23 in total.
                    if(i >= iEffectCnt - 1)
                    {
                        EffectObj.GetComponent<ArtifactObj>().ArtifactCnt += iGetArtifactCnt % iEffectCnt;
                    }
                }                
            }

            GameObject ViewEffect = Instantiate(SingletonMonoBehaviour<ObjMgr>.Instance.GetPrefab("ArtifactVeiw")) as GameObject;
            ViewEffect.GetComponent<TimeCntDelete>().EndTime = 5;
        }
        // These flags are cleared and saved on every Init, so the reward effects cannot repeat on
        // the next launch.
        PlayerPrefs.SetInt("Reincarnation", 0);
        PlayerPrefs.SetInt("Artifact", 0);
        PlayerPrefs.Save();

        // HP = 12.5 × 1.57^min(Grade,95) × 1.17^max(Grade-95,0); Grade 2 gives 12.5 × 2.4649 ≈
        // 30.8, and beyond Grade 95 growth slows to 1.17 per grade.
        m_dMonsterHP = 12.5f * Math.Pow(1.57, Mathf.Min(SingletonMonoBehaviour<DataMgr>.Instance.Grade, 95)) * 
            Math.Pow(1.17,Mathf.Max(SingletonMonoBehaviour<DataMgr>.Instance.Grade - 95, 0));
        // BP restores progress: each full 10 BP counts as one block already broken; for example,
        // BP 35 gives 3, so blocks 7 to 9 start at 0 HP while the front blocks keep full HP.
        int iActiveBlock = (int)(SingletonMonoBehaviour<DataMgr>.Instance.BP) / 10;
        m_iActiveBlockCnt = iActiveBlock;
        for(int i = 0;i<10;i++)
        {
            m_listBlock.Add(Instantiate(SingletonMonoBehaviour<ObjMgr>.Instance.GetPrefab("Block")) as GameObject);
            m_listBlock[i].GetComponent<Block>().SetDepth(i);
            // The int overload of Random.Range excludes its upper bound, so options here are 0 to
            // 6.
            m_listBlock[i].GetComponent<Block>().SetOption(UnityEngine.Random.Range(0, 7));
            if (i < (10 - iActiveBlock))
            {
                m_listBlock[i].GetComponent<Block>().HP = m_dMonsterHP;
            }
            else
            {
                m_listBlock[i].GetComponent<Block>().HP = 0;
            }
        }
        // Only the front block pushes its data to the screen.
        m_listBlock[0].GetComponent<Block>().ScreenBlockData();

        ResetLuckyBox();
    }

    /// <summary>
    /// Loads the saved lucky box count and zeroes it when the saved hour was before 9 and the
    /// current hour is 9 or later, or when the saved day of month differs from today's. For
    /// example, a save on day 5 at 8:00 that is read on day 5 at 10:00 resets the count.
    /// </summary>
    void ResetLuckyBox()
    {
        m_iLuckyBoxCnt = PlayerPrefs.GetInt("LuckyBoxCnt");

        DateTime now = DateTime.Now;

        int iDay = PlayerPrefs.GetInt("day");
        int iHour = PlayerPrefs.GetInt("Hour");
        if(iHour < 9)
        {
            if (now.Hour >= 9)
            {
                m_iLuckyBoxCnt = 0;
            }
        }

        if(iDay != now.Day)
        {
            m_iLuckyBoxCnt = 0;
        }
    }

    /// <summary>
    /// The camera shake runs before the OnPlay check, so a shake that is under way still finishes
    /// while play is stopped; the strong shake takes precedence over the critical one.
    /// </summary>
    void Update()
    {
        SetMousePos();

        if (m_bOnShake)
        {
            m_bOnShake = ShakeCamera(8, 0.3f);
        }
        else if (m_bOnCriticalShake)
        {
            m_bOnCriticalShake = ShakeCamera(2, 0.2f);
        }

        if (!m_bOnPlay)
            return;

        CreateLuckyBox();

        // The renewal lock lasts until the timer exceeds m_fAttDelay; AttNormalBlock restarts the
        // timer at 0 when it sets the lock.
        m_fDelayTimer += Time.deltaTime;
        if (m_fDelayTimer > m_fAttDelay)
        {
            m_bBlockRenewal = false;
            m_fDelayTimer = 0;
        }

        if (m_eStageType == STAGE_TYPE.TYPE_BOSS)
        {
            BPTimeAtt();
        }
    }

    /// <summary>
    /// Spawns a lucky box each time the timer passes 5 units of TimeScailValue.g_iMinute, or 20
    /// units once 20 or more boxes have been counted; the timer advances only while OnPlay is true.
    /// </summary>
    private void CreateLuckyBox()
    {
        m_fLuckyBoxTimer += Time.deltaTime;
        int iMinCycle = 5;
        if(m_iLuckyBoxCnt >= 20)
        {
            iMinCycle = 20;
        }
        if (m_fLuckyBoxTimer > TimeScailValue.g_iMinute * iMinCycle)
        {
            m_fLuckyBoxTimer = 0;
            GameObject LuckyBoxObj = Instantiate(SingletonMonoBehaviour<ObjMgr>.Instance.GetPrefab("LuckyBox")) as GameObject;
            LuckyBoxObj.GetComponent<LuckyBox>().Position = new Vector3(0, 350, 0);
        }
    }

    /// <summary>
    /// Moves the UI camera to a random offset within ±_fRange on x and y on each call, and returns
    /// false, recentred, once m_fShakeTimer exceeds _fMaxTime; Update stores the result to stop the
    /// shake.
    /// </summary>
    bool ShakeCamera(float _fRange,float _fMaxTime)
    {
        UICamera.mainCamera.transform.localPosition = new Vector3(
                    UnityEngine.Random.Range(-_fRange, _fRange),
                    UnityEngine.Random.Range(-_fRange, _fRange),
                    0);
        m_fShakeTimer += Time.deltaTime;
        if (m_fShakeTimer > _fMaxTime)
        {
            UICamera.mainCamera.transform.localPosition = new Vector3(0, 0, 0);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Converts the last touch from pixels to a 360 by 640 space centred on the screen. For
    /// example, on a 1080 by 1920 screen, (810, 480) becomes (0.75, 0.25), then (0.25, -0.25), then
    /// (90, -160).
    /// </summary>
    void SetMousePos()
    {
        if (m_vLastTouchPos == UICamera.lastTouchPosition)
        {
            return;
        }

        m_vLastTouchPos = UICamera.lastTouchPosition;

        m_vTouchPos = UICamera.lastTouchPosition;
        m_vTouchPos.x /= Screen.width;
        m_vTouchPos.y /= Screen.height;

        m_vTouchPos.x -= 0.5f;
        m_vTouchPos.y -= 0.5f;

        m_vTouchPos.x *= 360f;
        m_vTouchPos.y *= 640f;
    }

    /// <summary>
    /// During a boss stage BP drains by 100/15 per second, so 100 BP lasts 15 seconds; at 0 the
    /// boss is abandoned and the normal blocks are rebuilt.
    /// </summary>
    void BPTimeAtt()
    {
        SingletonMonoBehaviour<DataMgr>.Instance.BP -= Time.deltaTime * 100 / 15;
        if(SingletonMonoBehaviour<DataMgr>.Instance.BP <= 0)
        {
            ChangeNormalStage();
        }
    }

    /// <summary>
    /// Tap damage without critical hits or skills: Att × (1 + TAP_DAMAGE% + ALLDAMAGE%) + SaventDPS
    /// × TAP_DPS%. For example, Att 100 with 20, 10, DPS 50 and 4 gives 100 + 20 + 10 + 2 = 132.
    /// TouchAtt repeats this formula inline.
    /// </summary>
    public double CombinePlayerAtt()
    {
        double dAtt = SingletonMonoBehaviour<DataMgr>.Instance.PlayerAtt
                        + SingletonMonoBehaviour<DataMgr>.Instance.PlayerAtt * SingletonMonoBehaviour<DataMgr>.Instance.GetOptionValue(DataMgr.OPTION_TYPE.TAP_DAMAGE) * 0.01;
        dAtt += SingletonMonoBehaviour<DataMgr>.Instance.PlayerAtt * SingletonMonoBehaviour<DataMgr>.Instance.GetOptionValue(DataMgr.OPTION_TYPE.ALLDAMAGE_INCREASE) * 0.01;
        dAtt += SingletonMonoBehaviour<DataMgr>.Instance.SaventDPS * SingletonMonoBehaviour<DataMgr>.Instance.GetOptionValue(DataMgr.OPTION_TYPE.TAP_DPS) * 0.01;
        return dAtt;
    }

    public void TouchAtt()
    {
        SingletonMonoBehaviour<ObjMgr>.Instance.CreateTouchEffect();
        SingletonMonoBehaviour<ObjMgr>.Instance.CreateEffect("AttSmoke", new Vector3(0, 50, 0), new Vector3(2, 2, 1));

        double dAtt = SingletonMonoBehaviour<DataMgr>.Instance.PlayerAtt
                        + SingletonMonoBehaviour<DataMgr>.Instance.PlayerAtt * SingletonMonoBehaviour<DataMgr>.Instance.GetOptionValue(DataMgr.OPTION_TYPE.TAP_DAMAGE) * 0.01;
        dAtt += SingletonMonoBehaviour<DataMgr>.Instance.PlayerAtt * SingletonMonoBehaviour<DataMgr>.Instance.GetOptionValue(DataMgr.OPTION_TYPE.ALLDAMAGE_INCREASE) * 0.01;
        dAtt += SingletonMonoBehaviour<DataMgr>.Instance.SaventDPS * SingletonMonoBehaviour<DataMgr>.Instance.GetOptionValue(DataMgr.OPTION_TYPE.TAP_DPS) * 0.01;

        // Random.Range(0,110) gives 0 to 109 and the test uses <=, so the critical chance is
        // (iCriticalProbability + 1) / 110; the base 3 gives 4/110, about 3.6%.
        int iCriticalProbability = 3 + SingletonMonoBehaviour<DataMgr>.Instance.GetOptionValue(DataMgr.OPTION_TYPE.CARITICAL_PROBABILITY);
        if(m_bSkillActive[(int)SKILL_TYPE.WIND_SWORD])
        {
            iCriticalProbability += (int)(SingletonMonoBehaviour<DataMgr>.Instance.GetSkillValue((int)SKILL_TYPE.WIND_SWORD));
        }

        if(m_bSkillActive[(int)SKILL_TYPE.WIND_SWORD_LUCKY_BOX])
        {
            iCriticalProbability += 25;
        }

        bool bCritical = false;
        if (UnityEngine.Random.Range(0, 110) <= iCriticalProbability)
        {
            bCritical = true;

            // A critical hit deals 1.5 times damage plus CRITACAL_DAMAGE percent; for example, 132
            // with 50 gives 198 + 66 = 264.
            dAtt = dAtt * 1.5f + dAtt * SingletonMonoBehaviour<DataMgr>.Instance.GetOptionValue(DataMgr.OPTION_TYPE.CRITACAL_DAMAGE) * 0.01;

            // The small critical shake starts only when no strong shake is running, because both
            // share m_fShakeTimer.
            if (!m_bOnShake)
            {
                m_bOnCriticalShake = true;
                m_fShakeTimer = 0;
            }
        }


        // Berserker scales damage by its skill value as a percent, and also by the DRUID
        // artifact's current value when that artifact is in use; for example, skill 200 and
        // artifact 2 gives 4 times the damage.
        if(m_bSkillActive[(int)SKILL_TYPE.BERSERKER])
        {
            string artifactName = SingletonMonoBehaviour<ArtifactMgr>.Instance.GetArtifactProtoInfo((int)ArtifactMgr.ARTIFACT_TYPE.DRUID).m_strName;
            if(SingletonMonoBehaviour<DataMgr>.Instance.GetUseArtifact(artifactName))
            {
                dAtt = dAtt * SingletonMonoBehaviour<DataMgr>.Instance.GetSkillValue((int)SKILL_TYPE.BERSERKER) * 0.01 * SingletonMonoBehaviour<DataMgr>.Instance.GetUseArtifactInfo(artifactName).m_iCurrntValue;
            }
            else
            {
                dAtt = dAtt * SingletonMonoBehaviour<DataMgr>.Instance.GetSkillValue((int)SKILL_TYPE.BERSERKER) * 0.01;
            }
        }

        // The lucky box berserker doubles the damage after all the other multipliers.
        if(m_bSkillActive[(int)SKILL_TYPE.BERSERKER_LUCKY_BOX])
        {
            dAtt *= 2;
        }

        if (m_bSkillActive[(int)SKILL_TYPE.HOLY_GRAIL])
        {
            // Spawns 1 or 2 holy coins per tap, since the int Range excludes 3.
            CreateHolyCoin(UnityEngine.Random.Range(1, 3));
        }

        // The damage number shows even when AttBlock then drops the hit because of the renewal
        // lock or PauseAtt.
        CreateDamageFont(dAtt, bCritical);

        AttBlock(dAtt);

        for (int i = 0; i < 6; i++)
        {
            GameObject crashParticleObj = SingletonMonoBehaviour<ObjMgr>.Instance.GetCrashParticleObj();
            crashParticleObj.GetComponent<CrashPaticle>().Type = CrashPaticle.ParticleType.TYPE_Strong;
            crashParticleObj.GetComponent<CrashPaticle>().Position = new Vector3(0, 45, 0);
        }
    }

    void CreateDamageFont(double _dDamage, bool _bCritical)
    {
        GameObject damageFontObj = SingletonMonoBehaviour<ObjMgr>.Instance.GetFontObj();
        DamageFont fontComponent = damageFontObj.GetComponent<DamageFont>();
        fontComponent.Position = new Vector3(m_fDamageFontOffset, 100, 0);
        fontComponent.Damage = _dDamage;
        fontComponent.FONTTYPE = DamageFont.FONT_TYPE.FONT_DAMAGE;
        fontComponent.Speed = 100;
        fontComponent.Critical = _bCritical;

        if(!m_bDamageFontDir)
        {
            m_fDamageFontOffset += 1;
            if(m_fDamageFontOffset > 5)
            {
                m_bDamageFontDir = !m_bDamageFontDir;
            }
        }
        else
        {
            m_fDamageFontOffset -= 1;
            if (m_fDamageFontOffset < -5)
            {
                m_bDamageFontDir = !m_bDamageFontDir;
            }
        }
    }

    /// <summary>
    /// Entry point for all damage, from taps and from CrashAttack; hits are discarded while a
    /// broken block is being replaced or while attacks are paused.
    /// </summary>
    public void AttBlock(double _AttValue)
    {
        if (m_bBlockRenewal || m_bPauseAtt)
            return;

        switch (m_eStageType)
        {
            case STAGE_TYPE.TYPE_NORMAL:
                AttNormalBlock(_AttValue);
                break;
            case STAGE_TYPE.TYPE_BOSS:
                AttBossBlock(_AttValue);
                break;
        }
    }

    /// <summary>
    /// Applies damage to the boss. On a kill, it raises Grade before ChangeNormalStage, so
    /// ResetBlock and the coin gold below both use the new grade's HP.
    /// </summary>
    void AttBossBlock(double _AttValue)
    {
        if (m_bPauseAtt)
            return;

        BossBlock bossBlockCom = m_BossBlock.GetComponent<BossBlock>();

        bossBlockCom.HP -= _AttValue;
        bossBlockCom.ScreenBlockData();

        if (bossBlockCom.HP <= 0)
        {
            m_FlashObj.SetActive(true);

            SingletonMonoBehaviour<DataMgr>.Instance.Grade++;
            ChangeNormalStage();

            // Eleven smoke puffs across x from -150 to 150, spaced 30 apart, each with a random
            // scale and rotation.
            for(int i = 0;i<11;i++)
            {
                float fScail = UnityEngine.Random.Range(0.5f, 1.5f);
                SingletonMonoBehaviour<ObjMgr>.Instance.CreateEffect("Smoke", new Vector3(
                    (i - 5) * 30, 0, 0), new Vector3(fScail + 1, fScail + 1, 1), new Vector3(0,0,UnityEngine.Random.Range(0,360)));
            }

            // Range(0,50) equals 10 with a chance of 1 in 50, which drops a diamond; otherwise
            // four batches of 2 or 3 coins drop.
            int iRand = UnityEngine.Random.Range(0, 50);
            if (iRand == 10)
            {
                //Dia
                GameObject diaObj = Instantiate(SingletonMonoBehaviour<ObjMgr>.Instance.GetPrefab("DiaObj")) as GameObject;
                diaObj.GetComponent<DiaObj>().Position = new Vector3(0, 20, 0);
            }
            else
            {
                for (int i = 0; i < 4; i++)
                {
                    CreateCoin(UnityEngine.Random.Range(2, 4));
                }
            }
        }
    }

    /// <summary>
    /// Shared by boss kills and BP timeouts: it rebuilds and shows the normal blocks, hides the
    /// boss, sets BP to 0 and restores the normal BP bar colour.
    /// </summary>
    void ChangeNormalStage()
    {
        m_eStageType = STAGE_TYPE.TYPE_NORMAL;
        ResetBlock();
        m_listBlock[0].GetComponent<Block>().ScreenBlockData();
        m_BossBlock.SetActive(false);
        SingletonMonoBehaviour<DataMgr>.Instance.BP = 0;
        SingletonMonoBehaviour<DataMgr>.Instance.SetUIColor("BP_Bar", new Color(0.0f, 1.0f, 1.0f));
        SingletonMonoBehaviour<DataMgr>.Instance.SetUIActive("BP_Grow", false);
    }

    void AttNormalBlock(double _AttValue)
    {
        Block blockCom = m_listBlock[0].GetComponent<Block>();
        blockCom.HP -= _AttValue;
        blockCom.ScreenBlockData();

        // BP is ten per broken block plus the damaged fraction of the front block; for example, 3
        // broken blocks and a front block at 25 of 100 HP gives 30 + 7.5 = 37.5.
        SingletonMonoBehaviour<DataMgr>.Instance.BP = (float)(m_iActiveBlockCnt * 10 + (10.0 - (blockCom.HP / blockCom.MaxHP) * 10.0));

        if(blockCom.HP > 0)
        { }
        else
        {
            m_iActiveBlockCnt++;

            for (int i = 0; i < 11; i++)
            {
                float fScail = UnityEngine.Random.Range(0.5f, 1.5f);
                SingletonMonoBehaviour<ObjMgr>.Instance.CreateEffect("Smoke", new Vector3(
                    (i - 5) * 30, 0, 0), new Vector3(fScail + 1, fScail + 1, 1), new Vector3(0, 0, UnityEngine.Random.Range(0, 360)));
            }

            // After a break, BP snaps to an exact multiple of ten so the partial damage does not
            // carry over.
            SingletonMonoBehaviour<DataMgr>.Instance.BP = m_iActiveBlockCnt * 10;

            if(m_CoinDropSound != null && SingletonMonoBehaviour<SoundMgr>.Instance.EFFECT_SOUND)
            {
                m_CoinDropSound.audio.Play();
            }

            // A roll of 0 to 99 above 3 plus CHEST_GOLD × 0.01 (truncated) drops coins, otherwise
            // a chest; with the option at 0, rolls 0 to 3 give a 4% chest chance.
            if (UnityEngine.Random.Range(0, 100) >
                3 + (int)(SingletonMonoBehaviour<DataMgr>.Instance.GetOptionValue(DataMgr.OPTION_TYPE.CHEST_GOLD) * 0.01f))
            {
                CreateCoin(UnityEngine.Random.Range(3, 5));
            }
            else
            {
                GameObject coinChest = Instantiate(SingletonMonoBehaviour<ObjMgr>.Instance.GetPrefab("GoldChest")) as GameObject;
                coinChest.GetComponent<GoldChest>().Gold = GetCurrentStageGold();
            }

            // RenewalBlock may switch to the boss stage here, and the renewal lock set next also
            // holds back the first hits on the boss.
            RenewalBlock();

            m_bBlockRenewal = true;
            m_fDelayTimer = 0;
        }
    }

    /// <summary>
    /// Gold per kill = m_dMonsterHP × (0.024 + 0.000575 × min(Grade,130)); Grade 10 gives 0.02975
    /// of the block HP.
    /// </summary>
    public double GetCurrentStageGold()
    {
        return m_dMonsterHP * ( 0.024 + 0.000575 * Mathf.Min(SingletonMonoBehaviour<DataMgr>.Instance.Grade, 130) );
    }

    /// <summary>
    /// Splits the stage gold across _iCnt coins, rounding each share up, so the total can exceed
    /// the stage gold; for example, 10 gold over 3 coins gives 4 each, 12 in all.
    /// </summary>
    void CreateCoin(int _iCnt)
    {
        double dCoinGold = GetCurrentStageGold();
        dCoinGold = Math.Ceiling(dCoinGold / _iCnt);
        for (int i = 0; i < _iCnt; i++)
        {
            GameObject coinObj = Instantiate(SingletonMonoBehaviour<ObjMgr>.Instance.GetPrefab("Coin")) as GameObject;
            coinObj.GetComponent<Coin>().Gold = dCoinGold;
            coinObj.GetComponent<Coin>().Position = new Vector3(0, 20, 0);
        }
    }

    /// <summary>
    /// Same split as CreateCoin, after multiplying the stage gold by the CUP artifact's current
    /// value when that artifact is in use.
    /// </summary>
    void CreateHolyCoin(int _iCnt)
    {
        double dCoinGold = GetCurrentStageGold();
        string artifactName = SingletonMonoBehaviour<ArtifactMgr>.Instance.GetArtifactProtoInfo((int)ArtifactMgr.ARTIFACT_TYPE.CUP).m_strName;
        if(SingletonMonoBehaviour<DataMgr>.Instance.GetUseArtifact(artifactName))
        {
            dCoinGold *= SingletonMonoBehaviour<DataMgr>.Instance.GetUseArtifactInfo(artifactName).m_iCurrntValue;
        }
        dCoinGold = Math.Ceiling(dCoinGold / _iCnt);
        for (int i = 0; i < _iCnt; i++)
        {
            GameObject coinObj = Instantiate(SingletonMonoBehaviour<ObjMgr>.Instance.GetPrefab("Coin")) as GameObject;
            coinObj.GetComponent<Coin>().Gold = dCoinGold;
            coinObj.GetComponent<Coin>().Position = new Vector3(0, 20, 0);
        }
    }

    void RenewalBlock()
    {
        // The broken front block is hidden and moved to the back; it stays inactive until
        // ResetBlock reactivates the whole list.
        m_listBlock[0].SetActive(false);
        m_listBlock.Add(m_listBlock[0]);
        m_listBlock.RemoveAt(0);

        // Enough BP starts the boss stage: the broken-block count resets, and the boss HP is
        // m_dMonsterHP times the ratio for the current grade.
        if (SingletonMonoBehaviour<DataMgr>.Instance.BP >= SingletonMonoBehaviour<DataMgr>.Instance.MaxBP)
        {
            m_iActiveBlockCnt = 0;
            m_eStageType = STAGE_TYPE.TYPE_BOSS;
            m_BossBlock.SetActive(true);

            m_BossBlock.GetComponent<BossBlock>().HP = m_dMonsterHP * m_BossHPRatio[(SingletonMonoBehaviour<DataMgr>.Instance.Grade - 1) % 5];
            m_BossBlock.GetComponent<BossBlock>().Reset();

            m_BossBlock.GetComponent<BossBlock>().ScreenBlockData();

            Instantiate(SingletonMonoBehaviour<ObjMgr>.Instance.GetPrefab("BossStageLabel"));

            SingletonMonoBehaviour<DataMgr>.Instance.SetUIColor("BP_Bar", new Color(1.0f, 0.5f, 0.0f));
            SingletonMonoBehaviour<DataMgr>.Instance.SetUIActive("BP_Grow", true);
        }
        else
        {
            // Otherwise the blocks that remain are renumbered from depth 0 and told to move
            // forward; the hidden last block is skipped.
            for (int i = 0; i < m_listBlock.Count - 1; i++)
            {
                m_listBlock[i].GetComponent<Block>().SetDepth(i);
                m_listBlock[i].GetComponent<Block>().Move = true;
            }
            m_listBlock[0].GetComponent<Block>().ScreenBlockData();
        }
    }

    /// <summary>
    /// Recomputes the base HP for the current grade, then reactivates every block with that HP plus
    /// up to 10% random extra, and options 0 to 7.
    /// </summary>
    void ResetBlock()
    {
        m_dMonsterHP = 12.5f * Math.Pow(1.57, Mathf.Min(SingletonMonoBehaviour<DataMgr>.Instance.Grade, 95)) *
             Math.Pow(1.17, Mathf.Max(SingletonMonoBehaviour<DataMgr>.Instance.Grade - 95, 0));
        for (int i = 0; i < m_listBlock.Count; i++)
        {
            m_listBlock[i].SetActive(true);          
            Block blockCom = m_listBlock[i].GetComponent<Block>();
            blockCom.HP = m_dMonsterHP + (UnityEngine.Random.Range(0f, 0.1f)) * m_dMonsterHP;
            blockCom.SetDepth(i);
            blockCom.SetOption(UnityEngine.Random.Range(0, 8));
            blockCom.Reset();
        }
    }

    /// <summary>
    /// Opens the menu at _iIndex and closes the rest; an index outside the list, such as -1, closes
    /// them all and moves the battle, HP and BP UI down 100 units.
    /// </summary>
    public void SetMenu(int _iIndex)
    {
        bool bMenu = false;
        int iCount = m_listMenu.Count;
        for (int i = 0; i < iCount; i++)
        {
            if (i == _iIndex)
            {
                m_listMenu[i].ActiveContol(true);
                bMenu = true;
            }
            else
            {
                m_listMenu[i].ActiveContol(false);
            }
        }

        if(bMenu)
        {
            m_BattleUIObj.transform.localPosition = new Vector3(0, 100, 0);
            m_HPUIObj.transform.localPosition = new Vector3(82, -20, 0);
            m_BPUIObj.transform.localPosition = new Vector3(82, -45, 0);
        }
        else
        {
            m_BattleUIObj.transform.localPosition = new Vector3(0, 0, 0);
            m_HPUIObj.transform.localPosition = new Vector3(82, -120, 0);
            m_BPUIObj.transform.localPosition = new Vector3(82, -145, 0);
        }
    }

    /// <summary>
    /// _iSkillIndex must be a SKILL_TYPE value below SKILL_END.
    /// </summary>
    public void SetSkillActive(int _iSkillIndex,bool _bActive)
    {
        m_bSkillActive[_iSkillIndex] = _bActive;
    }

    public bool GetSkillActive(int _iSkillIndex)
    {
        return m_bSkillActive[_iSkillIndex];
    }

    /// <summary>
    /// Storm Strike damage is tap damage without ALLDAMAGE, critical hits or berserker, multiplied
    /// by the STORM_STRIKE skill value and by the SWORD artifact when that artifact is in use. It
    /// starts the strong shake, and a result of 0 or less skips both the hit and the damage number.
    /// </summary>
    public void CrashAttack()
    {
        m_bOnShake = true;
        m_fShakeTimer = 0;

        double dAtt = SingletonMonoBehaviour<DataMgr>.Instance.PlayerAtt
                    + SingletonMonoBehaviour<DataMgr>.Instance.PlayerAtt * SingletonMonoBehaviour<DataMgr>.Instance.GetOptionValue(DataMgr.OPTION_TYPE.TAP_DAMAGE) * 0.01;
        dAtt += SingletonMonoBehaviour<DataMgr>.Instance.SaventDPS * SingletonMonoBehaviour<DataMgr>.Instance.GetOptionValue(DataMgr.OPTION_TYPE.TAP_DPS) * 0.01;

        double dCrashDamage = (dAtt)* SingletonMonoBehaviour<DataMgr>.Instance.GetSkillValue((int)SKILL_TYPE.STORM_STRIKE);

        string artifactName = SingletonMonoBehaviour<ArtifactMgr>.Instance.GetArtifactProtoInfo((int)ArtifactMgr.ARTIFACT_TYPE.SWORD).m_strName;
        if (SingletonMonoBehaviour<DataMgr>.Instance.GetUseArtifact(artifactName))
        {
            dCrashDamage *= SingletonMonoBehaviour<DataMgr>.Instance.GetUseArtifactInfo(artifactName).m_iCurrntValue;
        }

        if (dCrashDamage <= 0)
            return;

        AttBlock(dCrashDamage);
        CreateDamageFont(dCrashDamage, true);
    }

    public void SetActiveDarkOverray(bool _bEnable)
    {
        if (m_DarkEffect != null)
        {
            m_DarkEffect.SetActive(_bEnable);
        }
    }

    /// <summary>
    /// Returns null for an index at or beyond the menu count.
    /// </summary>
    public GameObject GetUpGradeMenuObj(int _iIndex)
    {
        if ((_iIndex >= m_listMenu.Count))
            return null;

        return m_listMenu[_iIndex].gameObject;
    }

    /// <summary>
    /// Looks up the background again if the reference is missing and adds the BackGround component
    /// if absent before asking it to change.
    /// </summary>
    public void ChangeBackGround()
    {
        if(m_BackGround == null)
        {
            m_BackGround = GameObject.Find("BackGround");
        }
        if(m_BackGround.GetComponent<BackGround>() == null)
        {
            m_BackGround.AddComponent("BackGround");
        }
        m_BackGround.GetComponent<BackGround>().ChangeBackGround();
    }

    public void SetGoldIconAnimation()
    {
        m_IconGoldObj.ScailMove = true;
    }
}
