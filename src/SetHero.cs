/*
 * Holds one card's state and labels and turns clicks into calls on the GameManager singleton.
 * Under policy 2, clicking a player card upgrades every player card; under policy 3, only the
 * clicked card is upgraded. Otherwise, clicks record the player and enemy selections and start a
 * battle once both are set. Upgrades raise jia and wuqi toward 10 and add 3 to _num per level.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Zenject;


public class SetHero : MonoBehaviour
{
    public Text HeroName;
    public Text HeroNum;

    public Text HeroWeapen;

    public Text HeroEquip;

    /// <summary>
    /// Either WuJiang or another string; compared against WuJiang to pick labels, item names and
    /// log phrases.
    /// </summary>
    public string _type;
    /// <summary>
    /// Strength value shown in HeroNum and compared in ChoseWin.
    /// </summary>
    public int _num;

    public float angle1 ;

    /// <summary>
    /// When true, the card ignores selection clicks.
    /// </summary>
    public bool isHadResult =false;

    /// <summary>
    /// Armor and weapon levels from 0 to 10, where 10 means a named item is shown.
    /// </summary>
    public int jia = 0;
    public int wuqi = 0;

    /// <summary>
    /// Index into Static.HeroName and isPeoPleDie; 405 marks the player's own card.
    /// </summary>
    public int WhichHero;

    /// <summary>
    /// Decides which selection slot a click fills; set to true when the card is captured.
    /// </summary>
    public bool isMyHero;   

    /// <summary>
    /// Sets only the name label, type and strength; the caller sets ownership, index and gear.
    /// </summary>
    public void InitHero(string name,string type,int num)
    {
        HeroName.text = name;
        _type = type;
       
            HeroNum.text = num.ToString();
      
        _num = num;
    }

    /// <summary>
    /// Policy clicks on enemy cards are ignored. Selection clicks need canSelected, which is off
    /// while a battle resolves.
    /// </summary>
    public void OnClickAHero()/* 战士被点击的时候会调用这个函数 */
    {
        if (GameManager.I_gameManager.zhengce ==2)  // 正兵
        {
            if (!isMyHero )
            {
                return;
            }
            GameManager.I_gameManager.AddLevel();
            return;
        }
        else if (GameManager.I_gameManager.zhengce == 3)  // 精炼
        {
            if (!isMyHero)
            {
                return;
            }
            UpDateAHero();
            return;
        }



     
        if (GameManager.I_gameManager.canSelected||isHadResult) 
        {

            if (isMyHero)
            {
                if (isHadResult)
                {
                    return;
                }

                if (GameManager.I_gameManager.whichSelected==null)
                {
                     // The arrow is parented to the first selected player card, which is why
                     // GameManager detaches it before destroying any card.
                     GameManager.I_gameManager.JianTou.transform.SetParent(transform); // 将箭头设为自己的子集
                     GameManager.I_gameManager.whichSelected = this;
                     GameManager.I_gameManager.MoveJianTou();
                }
                
                GameManager.I_gameManager.whichSelected = this;
                GameManager.I_gameManager.MoveJianTou();
            }
            else   // 假如是敌方英雄的话
            {
                if (isHadResult)
                {
                    return;
                }

                // Selecting an enemy only moves the arrow; its parent stays unchanged.
                if (GameManager.I_gameManager.thatSelected == null)
                {
                    GameManager.I_gameManager.thatSelected = this;
                    GameManager.I_gameManager.MoveThatJianTou();
                }

                GameManager.I_gameManager.thatSelected = this;
                GameManager.I_gameManager.MoveThatJianTou();
            }

            // The click that completes a pair starts the battle.
            if (GameManager.I_gameManager.whichSelected != null && GameManager.I_gameManager.thatSelected != null)
            {
                // The coroutine runs on the manager, so it keeps running when a card involved in
                // the fight is destroyed inside ChoseWin.
                GameManager.I_gameManager.StartCoroutine(GameManager.I_gameManager.CompareHero());
            }
        }
    }

    /// <summary>
    /// Same roll and caps as GameManager.UpDateAHero, applied to this card: 40% armor, 40% weapon,
    /// 20% both, and +3 strength per level gained.
    /// </summary>
    public void UpDateAHero()
    {
        int upnum = Random.Range(0, 5);
        if (upnum<2)  // 盔甲加
        {
            if (jia>9)
            {
                return;
            }
            jia++;
            if (_type == "WuJiang")
            {
                if (jia==10)
                {
                    HeroEquip.text = "(" + GameManager.I_gameManager.wujiangjia();
                }
                else
                {
                    HeroEquip.text = "(" + jia + "级盔甲）";
                }
                
            }
            else
            {
                if (jia == 10)
                {
                    HeroEquip.text = "(" + GameManager.I_gameManager.moushijia();
                }
                else
                {
                    HeroEquip.text = "(" + jia + "级布袍)";
                }
            }
            _num +=3;
            HeroNum.text = _num.ToString();
        }
        else if (upnum<4)
        {
            if (wuqi > 9)
            {
                return;
            }
            wuqi++;

            if (_type == "WuJiang")
            {
                if (wuqi == 10)
                {
                    HeroWeapen.text = "(" + GameManager.I_gameManager.wujiangwuqi();
                }
                else
                {
                    HeroWeapen.text = "(" + wuqi + "级长枪)" ;
                }
              
            }
            else
            {
                if (wuqi == 10)
                {
                    HeroWeapen.text = "(" + GameManager.I_gameManager.moushiwuqi();
                }
                else

                {
                    HeroWeapen.text = "(" +wuqi + "级羽扇)";
                }
            }
            _num += 3;
            HeroNum.text = _num.ToString();
        }
        else
        {
            if (jia > 9&& wuqi>9)
            {
                return;
            }
            if (jia<=9)
            {
                jia++;

                if (_type == "WuJiang")
                {
                    if (jia == 10)
                    {
                        HeroEquip.text = "(" + GameManager.I_gameManager.wujiangjia();
                    }
                    else
                    {
                        HeroEquip.text = "(" + jia + "级盔甲)";
                    }
                    
                }
                else
                {
                    if (jia == 10)
                    {
                        HeroEquip.text = "(" + GameManager.I_gameManager.moushijia();
                    }
                    else
                    {
                        HeroEquip.text = "(" + jia + "级布袍)";
                    }
                }
                _num += 3;
                HeroNum.text = _num.ToString();
            }
            if (wuqi <= 9)
            {
                
                wuqi++;

                if (_type == "WuJiang")
                {
                    if (wuqi == 10)
                    {
                        HeroWeapen.text = "(" + GameManager.I_gameManager.wujiangwuqi();
                    }
                    else
                    {
                        HeroWeapen.text = "(" + wuqi + "级长枪)"  ;
                    }
                    
                }
                else
                {
                    if (wuqi == 10)
                    {
                        HeroWeapen.text = "(" + GameManager.I_gameManager.moushiwuqi();
                    }
                    else
                    {
                        HeroWeapen.text =  "(" + wuqi + "级羽扇)"  ;
                    }
                    
                }
                _num += 3;
                HeroNum.text = _num.ToString();
            }
        }
    }
       
}
