/*
 * Runs a turn-based recruiting and battle game on a UI canvas. A single instance, published in
 * I_gameManager, owns the army counts, the year, the scrolling battle log and the two card panels,
 * and SetHero cards call back into it. Each ChangDay turn applies the chosen policy (recruit, add
 * troops or upgrade gear), advances the year and, from year 188, spawns enemy cards. The year can
 * only advance once the enemy panel is empty. Selecting one card on each side runs CompareHero,
 * which rolls the fight in ChoseWin and then deducts troop losses in KissArmy. Creating or
 * removing a card resizes its panel by 170 units, and isPeoPleDie records which hero indices have
 * a card on the field.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Background music source; PlayBGMusic fades it in and Restart stops it.
    /// </summary>
    public AudioSource Bgaudio;
    /// <summary>
    /// Index 0 is played for every button click and index 1 at the start of each battle resolution
    /// in ChoseWin.
    /// </summary>
    public AudioClip[] myaudio;
    public AudioSource audioSource;
    public Sprite howtoplay02;
    public Image howtoplayimage;

    /// <summary>
    /// Counts clicks on the how-to-play image, so ZhiDaoLe shows the second page once and hides the
    /// image on the next click.
    /// </summary>
    public int howint;
    public InputField inputField;

    [Inject(Id = "HeroMon")]
    public RectTransform myheromon { get; set; } // 战士panel
    [Inject(Id = "ThatMon")]
    public RectTransform thatheromon { get; set; }

    /// <summary>
    /// Turned off while CompareHero resolves a fight and turned back on once the chosen cards are
    /// captured or destroyed; SetHero checks it before accepting a selection.
    /// </summary>
    public bool canSelected = true;  // 是否可以被选择

    [Inject(Id = "Gou")]
    public RectTransform gouzi { get; set; }

    public GameObject onEnemy;

    /// <summary>
    /// Indexed by position in Static.HeroName, plus slot 405 for the player's own card. True means
    /// a card for that hero is on the field, so RandleAHero will not recruit it again. Allocated in
    /// Start with 410 slots.
    /// </summary>
    public bool[] isPeoPleDie;

    public int zhengce = 1;// 正策  1招募 2正兵   3 精炼

    /// <summary>
    /// Set in Awake; SetHero cards reach the manager only through this field.
    /// </summary>
    public static GameManager I_gameManager;
    public GameObject heroPrefab; // 战士游戏物体
    public RectTransform[] buttons; // 3个按钮

    public SetHero whichSelected;  // 我选中的战士
    public SetHero thatSelected;  // 敌方选中的战士

    [Inject(Id = "JianTou")]
    public RectTransform JianTou;  // 箭头物体

    public int myArmyNum;      // 我军军队数量
    /// <summary>
    /// Overwritten by MakeEnemys for each wave and reduced by a per-card share in ChoseWin when an
    /// enemy card is beaten.
    /// </summary>
    public int thatArmyNum;   // 敌军军队数量

    public Text myArmyText;
    public Text thstArmyText;

    /// <summary>
    /// Battle log: every event is appended as a new line, and its rect grows by 82 units per turn
    /// and per battle so the new text has room.
    /// </summary>
    public Text downShowText;


    /// <summary>
    /// Attribute points left for the player's own card. Starting at 40 on top of 60/60 makes the
    /// stat sum 160 once all points are spent.
    /// </summary>
    int shengyu = 40;
    public Text year;
    public Text yournametytext;   //自己名字
    public Text yourwulitext;
    public Text yourzhilitext;

    public int yourwuli;   // 创造武将的武力
    public int yourzhili; // 创造武将的智力
    public Text shengyutext;  // 剩余点数

    public GameObject startmon;  // 一开始

    int yearnum = 184;  // 从184年开始
    /// <summary>
    /// Counts enemy cards routed in battle (captured cards are not counted); shown on the end
    /// panel.
    /// </summary>
    int kill;
    // 结束界面
    public GameObject endpanel;
    public Text chijitext;
    public Text counttext;
    public Text endreason; // 结束原因

   /// <summary>
   /// InitGame writes to the Text fields, so those references must already be assigned in the
   /// scene. The prefab is loaded from a Resources folder and cloned for every card.
   /// </summary>
   void Awake()
    {
        InitGame();   // 初始化基础数值
        I_gameManager = this;
        heroPrefab = Resources.Load("Prefabs/Hero") as GameObject;  // 相对位置
    }

    void Start()
    {
        PlayBGMusic();
        if (PlayerPrefs.HasKey("YourName"))
        {
            inputField.text = PlayerPrefs.GetString("YourName");
        }
        year.text = "公元" + yearnum + "年：";

        // Must exist before any recruit or enemy wave touches it; slot 405 is used by the player's
        // card created in InToGame.
        isPeoPleDie = new bool[410];
    }

    // 基础数值计算
    public void InitGame()
    {
        // The enemy count starts at zero, and MakeEnemys sets it when the first wave arrives.
        myArmyNum = 3000;
        thatArmyNum = 0;

        // 显示数值
        myArmyText.text = "我军人数： " + myArmyNum;
        thstArmyText.text = "敌军人数： " + thatArmyNum;
        downShowText.text = "公元184年：" ;
        // Both creation stats start at 60, matching FuWei, with the 40 points in shengyu still to
        // spend.
        yourwuli = 60;
        yourzhili =60;
    }

    /// <summary>
    /// Clones the hero prefab into the player's panel and grows that panel by 170 units so the new
    /// card fits. whichheroInList is stored in WhichHero so the card's slot in isPeoPleDie can be
    /// cleared when it leaves.
    /// </summary>
    public SetHero MakeAHero(string _name, string _type, int _num,int whichheroInList)  // 生成自己方武将
    {
         
        SetHero setHero= Instantiate(heroPrefab, myheromon.transform).GetComponent<SetHero>();

        setHero.InitHero(_name, _type, _num);
        setHero.isMyHero = true;
        setHero.WhichHero = whichheroInList;
        myheromon.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, myheromon.sizeDelta.y + 170f);

        return setHero;

    }

    /// <summary>
    /// Same as MakeAHero, but for the enemy panel and with isMyHero false.
    /// </summary>
    public SetHero MakeAThatHero(string _name, string _type, int _num, int whichheroInList) // 生成敌方武将
    {

        SetHero setHero= Instantiate(heroPrefab, thatheromon.transform).GetComponent<SetHero>();

        setHero.InitHero(_name, _type, _num);   
        setHero.isMyHero = false;
        setHero.WhichHero = whichheroInList;
        thatheromon.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, thatheromon.sizeDelta.y + 170f);

        return setHero;
    }

    public void MoveJianTou()
    {
        JianTou.transform.position = whichSelected.transform.position;
    }

    public void MoveThatJianTou()
    {
        JianTou.transform.position = thatSelected.transform.position;
    }

    /// <summary>
    /// Parks the arrow off-screen under the camera. Detaching it matters because SetHero parents
    /// the arrow to the selected player card, and destroying that card would otherwise destroy the
    /// arrow with it.
    /// </summary>
    public void HideJiantou()
    {
        JianTou.transform.SetParent(Camera.main.transform);
        JianTou.transform.position = new Vector2(-1000, 0); // 这样就看不到了
    }

    /// <summary>
    /// Removes a beaten card and resets both selections and canSelected so the next pair can be
    /// chosen. The caller still has to shrink the card's panel.
    /// </summary>
    public void DestoryHero(SetHero setHero)
    {
        HideJiantou();
        Destroy(setHero.gameObject);  // 销毁一个将领
        whichSelected = null;
        thatSelected = null;

        canSelected = true;  // 选择完之后变为可以重新选择
    }

    /// <summary>
    /// Started through StartCoroutine on the manager once both selections are set. It blocks
    /// further selections, shakes both cards, and waits 0.75 seconds so the shake is seen. It then
    /// resolves the fight and charges troop losses. ChoseWin clears the selections, and KissArmy
    /// does not use them.
    /// </summary>
    public IEnumerator CompareHero()  // 进行战斗
    {
        canSelected = false;  // 开始战斗之后不能放置啊

        whichSelected.transform.DOShakePosition(0.5f, 40, 10);
        thatSelected.transform.DOShakePosition(0.5f, 40, 10);

        yield return new WaitForSeconds(0.75f);
        ChoseWin();
        KissArmy();
    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so 0..6 picks one of the seven
    /// phrases with equal chance.
    /// </summary>
    public string wujiangString()
    {
        switch (Random.Range(0, 7))
        {

            case 0:
                return " 击溃 ";

            case 1:
               return   " 重创 ";

            case 2:
                return " 大败 ";

            case 3:
               return " 夜袭敌营，大胜 ";

            case 4:
                return " 直捣敌方中军，击败 ";

            case 5:
                return " 小胜 ";

            case 6:
                return " 轻取 ";

        }
        return "";
    }

    /// <summary>
    /// Phrase for a player card that loses to an enemy WuJiang, picked the same way as in
    /// wujiangString.
    /// </summary>
    public string beiwujiangString()
    {
        switch (Random.Range(0, 7))
        {
            case 0:
                return " 击溃";

            case 1:
                return " 重创";

            case 2:
                return " 大败";

            case 3:
                return " 夜袭大营，而败北";

            case 4:
               return " 中军大破 战败";

            case 5:
                return " 击败";

            case 6:
                return " 击败";

        }
        return "";
    }

    /// <summary>
    /// Phrase for a winning player card that is not a WuJiang, picked at random with
    /// Random.Range(0, 5).
    /// </summary>
    public string moushiString()
    {
        switch (Random.Range(0, 5))
        {

            case 0:
                return " 使用火攻之法，击溃 ";

            case 1:
               return " 使离间之计，大败 ";

            case 2:
                return " 使用奇门阵法，击败 ";

            case 3:
              return  " 偷袭 大胜";

            case 4:
                return " 利用地形优势，大胜 ";

            case 5:
              return  " 强军袭营，胜 ";

            case 6:
               return  " 险胜 ";

        }
        return "";
    }

    /// <summary>
    /// Loss phrase used when the winning enemy card is not a WuJiang.
    /// </summary>
    public string beimoushiString()
    {
        switch (Random.Range(0, 5))
        {

            case 0:
                return " 使用火攻之法，击溃";

            case 1:
                return " 使离间之计，败北";

            case 2:
                return " 使用奇门阵法，击败";

            case 3:
                return " 偷袭,大胜";

            case 4:
                return " 利用地形，大败";

            case 5:
                return " 袭营，败北";

            case 6:
                return " 大败";

        }
        return "";
    }

    /// <summary>
    /// Resolves the fight between whichSelected and thatSelected. The win threshold is 50 plus the
    /// strength difference plus five times the relative army advantage. On a win, the enemy army
    /// loses one card's share and the enemy card is captured or routed at even odds. On a loss, the
    /// player's card is removed, and if it was the player's own card the end panel is shown.
    /// </summary>
    public void ChoseWin() //我的武将把敌将击败
    {
        audioSource.PlayOneShot(myaudio[1]);    
        // Example: stats 80 vs 70 and armies 3000 vs 1500 give greater 10, armyGreater
        // 5*1500/1500 = 5, so the win roll passes when 65 >= Random.Range(0,100), about 66%.
        int greater = whichSelected._num - thatSelected._num;
        int armyGreater =5*( myArmyNum - thatArmyNum )/thatArmyNum;
        if(greater+ armyGreater+ 50  >=Random.Range(0, 100))  // win
        {
            // Each enemy card stands for an equal share of thatArmyNum, and childCount still
            // includes thatSelected at this point. Example: 1500 troops over 3 cards removes 500.
            thatArmyNum -= (thatArmyNum/ thatheromon.childCount);
            thstArmyText.text = "敌军人数：" + thatArmyNum;

            // Even odds between capturing the enemy card and routing it.
            if (Random.Range(0, 2) == 1)
            {
                

                if (whichSelected._type == "WuJiang")
                {
                    downShowText.text +=
                          "\n"
                     + whichSelected.HeroName.text +
                     wujiangString() +
                     thatSelected.HeroName.text +
                     "，并招降敌将 " + thatSelected.HeroName.text;
                }
                else
                {
                    downShowText.text +=
                         "\n" +
                        whichSelected.HeroName.text +
                         moushiString() +
                         thatSelected.HeroName.text +
                         "，并招降敌将 " + thatSelected.HeroName.text;
                }
                // 当俘虏
                HideJiantou();
                // The captured card moves to the player's panel and keeps its isPeoPleDie flag
                // set, since it is still on the field. The player panel grows here, and the enemy
                // panel shrinks after the branch.
                thatSelected.transform.SetParent(myheromon.transform);
                thatSelected.isMyHero = true;  // 变成我的战斗英雄
                whichSelected = null;
                thatSelected = null;
                // Selections are reset by hand because DestoryHero is not called on this path.
                canSelected = true;


                myheromon.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, myheromon.sizeDelta.y + 170f);


            }
            else
            {
                // The slot is freed so this hero can be recruited again later, unless another card
                // of the same hero stays on the field.
                isPeoPleDie[thatSelected.WhichHero] = isOnField(thatSelected);
                if (whichSelected._type == "WuJiang")
                {
                    downShowText.text +=
                          "\n"
                    + whichSelected.HeroName.text +
                    wujiangString() +
                    thatSelected.HeroName.text +
                     ", " + thatSelected.HeroName.text +
                    "败走";
                }
                else
                {
                    downShowText.text +=
                         "\n" +
                         whichSelected.HeroName.text +
                         moushiString() +
                          thatSelected.HeroName.text +
                           ", " + thatSelected.HeroName.text +
                    "败走";
                }
                // Destroying the card also hides the arrow, clears both selections and re-enables
                // selection.
                DestoryHero(thatSelected);

                // Only routed cards add to the kill count.
                kill++;
            }


            // Applies to both outcomes of a win, since either way one card left the enemy panel.
            thatheromon.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, thatheromon.sizeDelta.y - 170f);

        }
        else  // 败北
        {
            // Frees the slot of the player's lost card unless another card of the same hero
            // remains.
            isPeoPleDie[whichSelected.WhichHero] = isOnField(whichSelected);

            // Shows the end panel only when the lost card is the player's own card (WhichHero
            // 405); the log line is still written below.
            EndPaneShow(whichSelected);

            if (thatSelected._type == "WuJiang")
            {
                downShowText.text +=
                   "\n"
                + whichSelected.HeroName.text +
                " 被 " +
                thatSelected.HeroName.text +
                beiwujiangString();
            }
            else
            {
            
                downShowText.text +=
                    "\n" +
                    whichSelected.HeroName.text +
                    " 被 "+
                    thatSelected.HeroName.text +
                    beimoushiString();
            }


            DestoryHero(whichSelected); // destroy my hero
            // The player panel shrinks by one card height after the removal.
            myheromon.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, myheromon.sizeDelta.y - 170f);
        }
    }

    /// <summary>
    /// Whether a card of the same hero as leaving, other than leaving, is in either panel.
    /// </summary>
    bool isOnField(SetHero leaving)
    {
        // The comparison is by reference, so the leaving card is skipped even though it is still a
        // child of its panel. Every direct child of both panels must carry a SetHero component.
        foreach (RectTransform mon in new[] { myheromon, thatheromon })
        {
            for (int i = 0; i < mon.childCount; i++)
            {
                SetHero setHero = mon.GetChild(i).GetComponent<SetHero>();
                if (setHero != leaving && setHero.WhichHero == leaving.WhichHero)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Classifies by which of the two stat arrays is larger at num; a tie gives MouShi.
    /// </summary>
    public string isWULiBig(int  num)  // check 是 武将 还是 谋士
    {
        if (Static.HeroType[num] > Static.HeroType02[num])
        {
            return "WuJiang";
        }
        
            return "MouShi";
    }

    /// <summary>
    /// Returns the larger of the two stats at num, which is the base strength of a recruited or
    /// enemy card.
    /// </summary>
    public int wujiangnum(int num)  // check 将领军队人数
    {
        if (Static.HeroType[num] > Static.HeroType02[num])
        {
            return Static.HeroType[num];
        }

        return Static.HeroType02[num];
    }

    /// <summary>
    /// Tries to recruit one random hero for the player. It returns false without creating a card
    /// when the rolled hero is already flagged in isPeoPleDie, so an attempt can fail even while
    /// other heroes are free.
    /// </summary>
    public bool RandleAHero()
    {
        // The upper bound is exclusive, so every name in Static.HeroName can be rolled.
        int randleNum = Random.Range(0, Static.HeroName.Length);


        if (isPeoPleDie[randleNum])
        {
            return false;
        }
        // The flag is set before the card is built, so later attempts in the same turn cannot roll
        // this hero again.
        isPeoPleDie[randleNum] = true;


        // Each gear level grows by one every eight years from 184, plus a 0 or 1 bonus. Example:
        // year 200 gives 16/8 = 2, so the level is 2 or 3.
        int jiangong = (yearnum - 184) / 8 + Random.Range(0,2) ; // 年份
        int jiangwuqi = (yearnum - 184) / 8 +Random.Range(0,2);
        // level caps each part at 9 for the strength bonus, so a part at 10 or more still adds
        // only 9. Example: armor 3 and weapon 2 give level 5, so the card gets 3*5 = 15 over its
        // base stat.
        int level=0;
        if (jiangong < 10)
        {
           level +=jiangong;
        }
        else
        {
            level += 9;
        }
        if (jiangwuqi < 10)
        {
            level += jiangwuqi;
        }
        else
        {
            level += 9;
        }

        SetHero setHero=MakeAHero(Static.HeroName[randleNum], isWULiBig(randleNum), wujiangnum(randleNum) + 3 * level, randleNum);

        // A part below 10 shows a numbered level. At 10 or above, the part is fixed to level 10
        // and shows a random named item whose string carries its own closing parenthesis.
        if (jiangong < 10)
        {
            setHero.jia = jiangong ;
            if (setHero._type=="WuJiang")
            {

                setHero.HeroEquip.text = "(" + setHero.jia + "级盔甲）" ;
            }
            else
            {
                setHero.HeroEquip.text = "(" + setHero.jia+"级布袍）" ;
            }
        }
        else  //特别武将
        {
            setHero.jia = 10;
            if (setHero._type == "WuJiang")
            {
                setHero.HeroEquip.text = "(" + wujiangjia() ;
            }
            else
            {
                setHero.HeroEquip.text = "(" + moushijia() ;
            }
        }


        if (jiangwuqi < 10)
        {
            setHero.wuqi = jiangwuqi;

            if (setHero._type == "WuJiang")
            {
                setHero.HeroWeapen.text = "(" + setHero.wuqi + "级长枪）" ;
            }
            else
            {
                setHero.HeroWeapen.text = "(" + setHero.wuqi + "级羽扇）" ;
            }
        }
        else  // 特别武将
        {
            setHero.wuqi = 10;

            if (setHero._type == "WuJiang")
            {
                setHero.HeroWeapen.text = "(" + wujiangwuqi() ;
            }
            else
            {
                setHero.HeroWeapen.text = "(" + moushiwuqi() ;
            }
        }

        return true;
    }

    /// <summary>
    /// Rolls how many recruits to attempt this turn: 50% one, 40% two, 10% three. The log notes a
    /// failure only when every attempt rolled an already-flagged hero.
    /// </summary>
    public void RandleHeros()
    {
        int chance = Random.Range(0, 100);


        if (chance < 50)
        {
            if (!RandleAHero())
            {
                downShowText.text += "\n谁都没招募到";
                return;
            }
        }
        else if (chance < 90)
        {
            // Both attempts run before either result is checked, so a failed first roll does not
            // stop the second.
            bool firstRecruited = RandleAHero();
            bool secondRecruited = RandleAHero();

            if (!firstRecruited)
            {
                if (!secondRecruited)
                {
                    downShowText.text += "\n谁都没招募到";
                    return;
                }
            }
        }
        else
        {
            bool firstRecruited = RandleAHero();
            bool secondRecruited = RandleAHero();
            bool thirdRecruited = RandleAHero();
            if (!firstRecruited)
            {
                if (!secondRecruited)
                {
                    if (!thirdRecruited)
                    {
                        downShowText.text += "\n谁都没招募到";

                    }
                }
            }
        }
    }

    /// <summary>
    /// Each policy button slides the gouzi marker to its own button and sets zhengce, which
    /// ChangDay and card clicks read.
    /// </summary>
    public void ZhaoMuButton()
    {
        audioSource.PlayOneShot(myaudio[0]);
        gouzi.DOMoveX(buttons[0].position.x, 0.5f);
        zhengce = 1;
    }

    public void ZhengbingButton()
    {
        audioSource.PlayOneShot(myaudio[0]);
        gouzi.DOMoveX(buttons[1].position.x, 0.5f);
        zhengce = 2;
    }

    public void JingLianButton()
    {
        audioSource.PlayOneShot(myaudio[0]);
        gouzi.DOMoveX(buttons[2].position.x, 0.5f);
        zhengce = 3;
    }

    // 换一天按钮事件
    public void ChangDay()
    {
        audioSource.PlayOneShot(myaudio[0]);

        // Nothing happens while any enemy card remains, so every wave must be cleared before the
        // year advances.
        if (thatheromon.childCount == 0)
        {
            // The policy runs before the year increments, so AddArmy's year-based formula uses the
            // year that is ending.
            if (zhengce == 1)
            {
                RandleHeros();
            }
            else if (zhengce == 2)
            {
                AddArmy();
            }
            else
            {
                AddLevel();
            }

            yearnum++;
            year.text = "公元" + yearnum + "年";
            downShowText.text +=
                "\n" +
                "公元" + yearnum + "年：";

            // The log rect grows by one 82-unit block each turn. After year 188 it is also moved
            // up by the same amount so the newest lines stay in view.
            downShowText.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, downShowText.rectTransform.sizeDelta.y + 82f);

            if (yearnum > 188)
            {
                downShowText.transform.DOMoveY(downShowText.transform.position.y + 82f, 0.35f);
            }
            // Called after the increment, so the first wave appears on the turn that reaches year
            // 188.
            MakeEnemys();
        }
    }

    /// <summary>
    /// Creates the player's own card from the entered name and chosen stats; an empty name leaves
    /// the start screen open. The card uses index 405, which EndPaneShow checks to end the game
    /// when that card is lost.
    /// </summary>
    public void InToGame()
    {
        audioSource.PlayOneShot(myaudio[0]);
        if (yournametytext.text.Length < 1)
        {
            return;
        }

        string type;
        int countnum; // 独一无二的自己

        if (yourwuli>yourzhili)
        {
            type = "WuJiang";
            countnum = yourwuli;
        }
        else
        {
            // The type is an empty string rather than MouShi, so this card takes every non-WuJiang
            // branch. Equal stats also land here.
            type = "";
            countnum = yourzhili;
        }

        MakeAHero(yournametytext.text, type, countnum ,405); //生成自己

        startmon.SetActive(false);
        // The name is saved for prefill on the next Start. The how-to-play image is shown only on
        // the first entry, which is marked by the ZhiDaoLe key.
        PlayerPrefs.SetString("YourName", inputField.text); // 缓存自己的名字

        if (!PlayerPrefs.HasKey("ZhiDaoLe"))
        {
            howtoplayimage.gameObject.SetActive(true);
            PlayerPrefs.SetInt("ZhiDaoLe", 1);
        }
    }

    /// <summary>
    /// Spends a free point on wuli. Once all 40 points are spent, it instead moves one point from
    /// zhili to wuli while wuli is below 100. Transfers only happen when the sum is 160, so zhili
    /// never drops below 60. Example: 60/100 can be shifted step by step down to 100/60.
    /// </summary>
    public void Addwuli()
    {
        audioSource.PlayOneShot(myaudio[0]);
        if (shengyu > 0)
        {
            yourwuli++;
            yourwulitext.text = "武力： " + yourwuli;
            shengyu--;
            shengyutext.text = "剩余点数： " + shengyu;
        }
        else
        {
            if (yourwuli<100)
            {
                yourwuli++;
                yourwulitext.text = "武力： " + yourwuli;
                yourzhili--;
                yourzhilitext.text = "智力： " + yourzhili;
            }
            
        }
    }

    /// <summary>
    /// Mirror of Addwuli: spends a point on zhili, or moves one from wuli while zhili is below 100.
    /// </summary>
    public void Addzhili()
    {
        audioSource.PlayOneShot(myaudio[0]);
        if (shengyu > 0)
        {
            yourzhili++;
            yourzhilitext.text = "智力： " + yourzhili;
            shengyu--;
            shengyutext.text = "剩余点数： " + shengyu;
        }
        else
        {
            if (yourzhili < 100)
            {
                yourwuli--;
                yourwulitext.text = "武力： " + yourwuli;
                yourzhili++;
                yourzhilitext.text = "智力： " + yourzhili;
            }
        }
    }

    /// <summary>
    /// Sets the 100/60 split directly and spends all points, keeping the sum at 160.
    /// </summary>
    public void AllWuLi()
    {
        audioSource.PlayOneShot(myaudio[0]);
        yourwuli = 100;
        yourwulitext.text = "武力： " + yourwuli;

        yourzhili = 60;
        yourzhilitext.text = "智力： " + yourzhili;
        shengyu = 0;
        shengyutext.text = "剩余点数： " + shengyu;
    }

    public void AllZhiLi()
    {
        audioSource.PlayOneShot(myaudio[0]);
        yourwuli = 60;
        yourwulitext.text = "武力： " + yourwuli;

        yourzhili = 100;
        yourzhilitext.text = "智力： " + yourzhili;
        shengyu = 0;
        shengyutext.text = "剩余点数： " + shengyu;
    }

    /// <summary>
    /// Restores the starting 60/60 split with all 40 points unspent.
    /// </summary>
    public void FuWei()
    {
        audioSource.PlayOneShot(myaudio[0]);
        shengyu = 40;
        shengyutext.text = "剩余点数： " + shengyu;

        yourwuli = 60;
        yourwulitext.text = "武力： " + yourwuli;

        yourzhili = 60;
        yourzhilitext.text = "智力： " + yourzhili;
    }

    /// <summary>
    /// The troops added grow with the year. Example: year 190 gives 500..1499 plus 10*135 = 1350,
    /// so 1850..2849.
    /// </summary>
    public void AddArmy() // 加 兵
    {
        int addnum = Random.Range(500,1500) + (yearnum -180) * 135;
        myArmyNum += addnum;
        myArmyText.text = "我军人数： " + myArmyNum;
        downShowText.text +=
            "\n" +
            "军队人数增加+ " + addnum + " 人";
    }

    /// <summary>
    /// Charged after every battle, whatever its outcome. Example: year 190 loses 0..99 plus 200. A
    /// negative total ends the game through the no-troops end panel, and a total below 800 adds a
    /// warning to the log.
    /// </summary>
    public void KissArmy() // 减 兵
    {
        int deadnum =  Random.Range(0, 100) + (yearnum - 180) * 20;
        myArmyNum -= deadnum;
        myArmyText.text = "我军人数： " + myArmyNum;

        if (myArmyNum < 0)
        {
            EndPaneShow();
        }
        else if(myArmyNum< 800)
        {
            downShowText.text +=
           "\n" +"军队人数阵亡 " + deadnum + " 人 剩余 " + myArmyNum + " 人  士兵数量不足，请尽快征兵！！！";
        }
        else
        {
            downShowText.text +=
           "\n" + "军队人数阵亡 " + deadnum + " 人";
        }

        // Unlike ChangDay, this scrolls the log on every battle regardless of the year.
        downShowText.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, downShowText.rectTransform.sizeDelta.y + 82f);

        downShowText.transform.DOMoveY(downShowText.transform.position.y + 82f, 0.35f);
    }

    /// <summary>
    /// Upgrades every card in the player's panel once and logs a single line for all of them.
    /// </summary>
    public void AddLevel() // 加 装备
    {
        for (int i = 0; i < myheromon.childCount; i++)
        {
            UpDateAHero(myheromon.GetChild(i).GetComponent<SetHero>());
        }
        downShowText.text += "\n我军将领装备提升了！";
    }

    /// <summary>
    /// Rolls 0..4: 0 or 1 upgrades armor, 2 or 3 the weapon, and 4 both. Each part caps at level
    /// 10, and each level gained adds 3 to _num. Reaching 10 replaces the numbered label with a
    /// random named item. A roll for a part already at 10 does nothing.
    /// </summary>
    public void UpDateAHero(SetHero setHero)
    {
        int upnum = Random.Range(0,5);

        if (upnum < 2)  // 盔甲加
        {
            if (setHero.jia >9)
            {
                return;
            }
            setHero.jia++;
            if (setHero._type == "WuJiang")
            {
                if (setHero.jia == 10)
                {
                    setHero.HeroEquip.text = "(" + wujiangjia();
                }
                else {
                   setHero.HeroEquip.text = "(" + setHero.jia + "级盔甲）";
                }
                
            }
            else
            {
                if (setHero.jia == 10)
                {
                    setHero.HeroEquip.text = "(" + moushijia();
                }
                else
                {
                    setHero.HeroEquip.text = "(" + setHero.jia + "级布袍)";
                }
            }
            setHero._num += 3;
            setHero.HeroNum.text = setHero._num.ToString();
        }
        else if (upnum < 4)
        {
            if (setHero.wuqi > 9)
            {
                return;
            }
            setHero.wuqi++;

            if (setHero._type == "WuJiang")
            {
                if (setHero.wuqi == 10)
                {
                    setHero.HeroWeapen.text = "(" + wujiangwuqi();
                }
                else
                {
                    setHero.HeroWeapen.text = "(" + setHero.wuqi + "级长枪)";
                }
                
            }
            else
            {
                if (setHero.wuqi == 10)
                {
                    setHero.HeroWeapen.text = "(" + moushiwuqi();
                }
                else
                {
                    setHero.HeroWeapen.text = "(" + setHero.wuqi + "级羽扇)";
                }
            }
            setHero._num += 3;
            setHero.HeroNum.text = setHero._num.ToString();
        }
        else
        {
            // Returns only when both parts are capped; otherwise each part below 10 is raised.
            if (setHero.jia > 9 && setHero.wuqi > 9)
            {
                return;
            }
            
            if (setHero.jia <= 9)
            {
                setHero.jia++;

                if (setHero._type == "WuJiang")
                {
                    if (setHero.jia == 10)
                    {
                        setHero.HeroEquip.text = "(" + wujiangjia();
                    }
                    else
                    {
                        setHero.HeroEquip.text = "(" + setHero.jia + "级盔甲)";
                    }
                    
                }
                else
                {
                    if (setHero.jia == 10)
                    {
                        setHero.HeroEquip.text = "(" + moushijia();
                    }
                    else
                    {
                        setHero.HeroEquip.text = "(" + setHero.jia + "级布袍)";
                    }
                }
                setHero._num += 3;
                setHero.HeroNum.text = setHero._num.ToString();
            }
            if (setHero.wuqi <= 9)
            {
                
                setHero.wuqi++;

                if (setHero._type == "WuJiang")
                {
                    if (setHero.wuqi == 10)
                    {
                        setHero.HeroWeapen.text = "(" + wujiangwuqi();
                    }
                    else
                    {
                        setHero.HeroWeapen.text = "(" + setHero.wuqi + "级长枪)" ;
                    }
                    
                }
                else
                {
                    if (setHero.wuqi == 10)
                    {
                        setHero.HeroWeapen.text = "("+ moushiwuqi();
                    }
                    else
                    {
                        setHero.HeroWeapen.text = "(" + setHero.wuqi + "级羽扇)" ;
                    }
                     
                }
                setHero._num += 3;
                setHero.HeroNum.text = setHero._num.ToString();
            }
        }
    }

    /// <summary>
    /// Named items end with their own closing parenthesis because callers prepend only the opening
    /// one.
    /// </summary>
    public string  wujiangjia()
    {
        switch (Random.Range(0, 9))
        {
            case 0:
               return "镜铠)";

            case 1:
               return "黄金铠)";

            case 2:
               return "连环铠)";

            case 3:
               return "白银铠)";

            case 4:
               return "龙鳞铠)";

            case 5:
              return "合金铠甲)";

            case 6:
              return "蜻蜓铠)";

            case 7:
               return "藤甲)";

            case 8:
               return  "血鳞铠)";

        }
        return "";
    }

    /// <summary>
    /// Weapon name for a WuJiang whose weapon reaches level 10.
    /// </summary>
    public string wujiangwuqi()
    {
        switch (Random.Range(0, 9))
        {
            case 0:
                return "雌雄双剑)";

            case 1:
                return "倚天剑)";

            case 2:
                return "古锭刀)";

            case 3:
                return "青龙偃月刀)";

            case 4:
                return "丈八蛇矛)";

            case 5:
                return "方天画戟)";

            case 6:
                return "吕布之弓)";

            case 7:
                return "李广之弓)";

            case 8:
                return "流星锤)";

        }
        return "";
    }
    /// <summary>
    /// Robe name for a non-WuJiang card whose armor reaches level 10.
    /// </summary>
    public string moushijia()
    {
        switch (Random.Range(0, 5))
        {
            case 0:
                return "飞龙道袍)";

            case 1:
                return "漆黑道袍)";

            case 2:
                return "凤凰羽衣)";

            case 3:
                return "鹤氅)";

            case 4:
                return "虎皮道袍)";

        }
        return "";
    }

    /// <summary>
    /// Weapon name for a non-WuJiang card whose weapon reaches level 10.
    /// </summary>
    public string moushiwuqi()
    {
        switch (Random.Range(0, 5))
        {
            case 0:
                return "芭蕉扇)";

            case 1:
                return "五火神焰扇)";

            case 2:
                return "白羽扇)";

            case 3:
                return "七星剑)";

            case 4:
                return "圣者宝剑)";

        }
        return "";
    }

    /// <summary>
    /// Spawns an enemy wave from year 188 onwards. The wave size grows by one every eight years
    /// from 184, plus 1..3. Example: year 192 gives 1 plus 1..3, so 2..4 cards.
    /// </summary>
    public void MakeEnemys()
    {
        if (yearnum < 188)
        {
            return;
        }

        int enemynum = (yearnum - 184) / 8 + Random.Range(1, 4);
        for (int i = 0; i < enemynum; i++)
        {
            // thatArmyNum is reassigned on each pass, so the value from the last pass is the one
            // that stays. Example: 3 cards at year 192 give 1500 plus 8 times 0..199.
            thatArmyNum = enemynum * 500 + (yearnum - 184) * Random.Range(0, 200);
            thstArmyText.text = "敌军人数： " + thatArmyNum;
            MakeAEnemy();
            // Hides the onEnemy object while a wave is on the field.
            onEnemy.SetActive(false);
        }
    }

    /// <summary>
    /// Builds one enemy card with the same year-based gear and strength rules as RandleAHero. It
    /// does not check isPeoPleDie, so an enemy can share a hero with a card already on the field;
    /// isOnField keeps the flag set while such a duplicate remains.
    /// </summary>
    void MakeAEnemy()
    {
        int randleNum = Random.Range(0, Static.HeroName.Length);
        int jiangong = (yearnum - 184) / 8 + Random.Range(0, 2);
        int jiangwuqi = (yearnum - 184) / 8 + Random.Range(0, 2);
        int level = 0;
        if (jiangong < 10)
        {
            level += jiangong;
        }
        else
        {
            level += 9;
        }
        if (jiangwuqi < 10)
        {
            level += jiangwuqi;
        }
        else
        {
            level += 9;
        }

        SetHero setHero = MakeAThatHero(Static.HeroName[randleNum], isWULiBig(randleNum), wujiangnum(randleNum) + 3 * level, randleNum);
        // Flags the hero after creation, so RandleAHero will not recruit it while this enemy card
        // is out.
        isPeoPleDie[randleNum] = true;
        if (jiangong < 10)
        {
            setHero.jia = jiangong;
            if (setHero._type == "WuJiang")
            {

                setHero.HeroEquip.text = "(" + setHero.jia + "级盔甲）";
            }
            else
            {
                setHero.HeroEquip.text = "(" + setHero.jia + "级布袍）";
            }
        }
        else  //特别武将
        {
            setHero.jia = 10;
            if (setHero._type == "WuJiang")
            {
                setHero.HeroEquip.text = "(" + wujiangjia();
            }
            else
            {
                setHero.HeroEquip.text = "(" + moushijia();
            }
        }


        if (jiangwuqi < 10)
        {
            setHero.wuqi = jiangwuqi;

            if (setHero._type == "WuJiang")
            {
                setHero.HeroWeapen.text = "(" + setHero.wuqi + "级长枪）";
            }
            else
            {
                setHero.HeroWeapen.text = "(" + setHero.wuqi + "级羽扇）";
            }
        }
        else  // 特别武将
        {
            setHero.wuqi = 10;

            if (setHero._type == "WuJiang")
            {
                setHero.HeroWeapen.text = "(" + wujiangwuqi();
            }
            else
            {
                setHero.HeroWeapen.text = "(" + moushiwuqi();
            }
        }

    }

    /// <summary>
    /// Stops the music, plays the click sound and reloads the scene at build index 1.
    /// </summary>
    public void Restart()
    {
        Bgaudio.Stop();
        audioSource.PlayOneShot(myaudio[0]);
        SceneManager.LoadScene(1);
    }

    /// <summary>
    /// Loads the scene at build index 0.
    /// </summary>
    public void BackToManu()
    {
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Shows the end panel only for the player's own card (index 405); any other lost card returns
    /// without effect. The rating text depends on the years survived since 184, in steps of ten.
    /// </summary>
    public void EndPaneShow(SetHero setHero)
    {
        if (setHero.WhichHero == 405)
        {
            int lastyear = yearnum - 184;
            endpanel.SetActive(true);
            counttext.text = "存活" + lastyear + "年   击败数： " + kill;
            if (lastyear < 10)
            {
                chijitext.text = "弱鸡，这才多久你就挂啦";
            }
            else if (lastyear < 20)
            {
                chijitext.text = "加了个油吧，少年";
            }
            else if (lastyear < 30)
            {
                chijitext.text = "已经很厉害了，别气馁";
            }
            else if (lastyear < 40)
            {
                chijitext.text = "能坚持这么久，真是佩服你了";
            }
            else
            {
                chijitext.text = "大吉大利 晚上吃鸡";
            }
            endreason.text ="(结束原因：你被打死了！)";
        }
    }

    /// <summary>
    /// End screen used when KissArmy drives the army below zero. It gives the same rating as the
    /// card version but a different reason.
    /// </summary>
    public void EndPaneShow() // 没兵的
    {      
            int lastyear = yearnum - 184;
            endpanel.SetActive(true);
            counttext.text = "存活" + lastyear + "年   击败数： " + kill;
            if (lastyear < 10)
            {
                chijitext.text = "弱鸡，这才多久你就挂啦";
            }
            else if (lastyear < 20)
            {
                chijitext.text = "加了个油吧，少年";
            }
            else if (lastyear < 30)
            {
                chijitext.text = "已经很厉害了，别气馁";
            }
            else if (lastyear < 40)
            {
                chijitext.text = "能坚持这么久，真是佩服你了";
            }
            else
            {
                chijitext.text = "大吉大利 晚上吃鸡";
            }
            endreason.text = "(结束原因：没有士兵了！)";   
    }


    /// <summary>
    /// The first click swaps in the second how-to-play page, and any later click hides the image.
    /// </summary>
    public void ZhiDaoLe()
    {
        audioSource.PlayOneShot(myaudio[0]);
        if (howint==0)
        {
            howtoplayimage.sprite = howtoplay02;
            howint++;
        }
        else
        {
            howtoplayimage.gameObject.SetActive(false);
        }
        
    }

    public void PlayBGMusic()
    {
        // Tweens the background volume from its current value to 1 over 6 seconds at a linear
        // rate.
        DOTween.To(() => Bgaudio.volume, x => Bgaudio.volume = x, 1f, 6f).SetEase(Ease.Linear);
    }
}
