/*
 * Runs the game's scripts end to end through the same commands that Program reads. Each test
 * registers the scenes, loads one, and clicks buttons or cards by name. Every command lets one
 * second of frames pass, so tweens and waits finish before the asserts run. Asserts read either
 * printed screen lines through Shown or the scripts' public fields. Random draws are handled with
 * ranges, with retries, or by setting fields before a click.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The scripts share statics (GameManager.I_gameManager, PlayerPrefs, the loaded scene).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test loads the scenes as example/ holds them and presses buttons as a user does.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Register rebuilds the scenes and the Hero prefab, and DeleteAll drops any name an earlier
    /// test saved, so every test starts alike. Host.Load has run every Awake and Start before the
    /// manager is returned.
    /// </summary>
    static GameManager OpenGame()
    {
        Scenes.Register();
        PlayerPrefs.DeleteAll();
        SceneManager.LoadScene(1);
        return GameManager.I_gameManager;
    }

    /// <summary>
    /// A run started by 曹操 with 武力 100, the how-to-play pages read.
    /// </summary>
    static GameManager Started()
    {
        GameManager game = OpenGame();
        Do("type 曹操", "click AllWuLi", "click InToGame", "click ZhiDaoLe", "click ZhiDaoLe");
        return game;
    }

    /// <summary>
    /// A started run brought to year 188, with its first enemy wave.
    /// </summary>
    static GameManager AtWar()
    {
        GameManager game = Started();
        // Four years on reaches 188, the year the first wave arrives; the end-panel asserts count
        // 4 years lived from here.
        Do("click ChangDay", "click ChangDay", "click ChangDay", "click ChangDay");
        return game;
    }

    static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            // Null means the button or card was found; each command also advances one second.
            Assert.Null(Program.Command(command));
        }
    }

    static string Shown(string path)
    {
        // Single requires the path to name exactly one active line. For "Canvas/MyArmy: 我军人数：
        // 3000", the path "Canvas/MyArmy" gives "我军人数： 3000".
        return Program.Screen().Single(line => line.StartsWith(path + ": ")).Substring(path.Length + 2);
    }

    static List<SetHero> Cards(RectTransform panel)
    {
        // Card i here is the card that "hero i" or "enemy i" clicks, since both read the panel's
        // children in order.
        return Enumerable.Range(0, panel.childCount).Select(i => panel.GetChild(i).GetComponent<SetHero>()).ToList();
    }

    static int Count(string text, string part)
    {
        // Splitting leaves one more piece than there are matches: "x阵亡y阵亡" splits into three
        // pieces, so the count is 2.
        return text.Split(part).Length - 1;
    }

    [Fact]
    public void StartMenuOpensTheGameAndQuits()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        bool quit = false;
        Action onQuit = () => quit = true;
        // The handler is removed right after the click, so it does not outlive this test.
        Application.quitting += onQuit;
        Do("click ExitGame");
        Application.quitting -= onQuit;
        Assert.True(quit);

        // The menu had no GameManager, so finding exactly one shows that scene 1 replaced the
        // menu.
        Do("click InToGame");
        Assert.Single(UnityEngine.Object.FindObjectsOfType<GameManager>());
    }

    [Fact]
    public void GameSceneOpensWithStartingNumbersMusicAndSavedName()
    {
        GameManager game = OpenGame();
        Assert.NotNull(game.heroPrefab);
        // This is empty because OpenGame cleared PlayerPrefs.
        Assert.Equal("", Shown("Canvas/StartPanel/NameInput/Text"));
        Do("type 曹操", "click InToGame");
        Assert.InRange(game.Bgaudio.volume, 0.1f, 0.5f);

        // Loading again without DeleteAll keeps PlayerPrefs, so the saved name fills the field
        // while the army numbers start over.
        SceneManager.LoadScene(1);
        Assert.Equal("我军人数： 3000", Shown("Canvas/MyArmy"));
        Assert.Equal("敌军人数： 0", Shown("Canvas/ThatArmy"));
        Assert.Equal("公元184年：", Shown("Canvas/Year"));
        Assert.Equal("曹操", Shown("Canvas/StartPanel/NameInput/Text"));
    }

    [Fact]
    public void CommanderPointsAreSpentMovedAndReset()
    {
        OpenGame();
        // Of the 41 clicks, the first 40 move 武力 from 60 to 100 and spend all 40 points; the last
        // one changes nothing.
        for (int i = 0; i < 41; i++)
        {
            Do("click Addwuli");
        }
        Assert.Equal(new[] { "武力： 100", "智力： 60", "剩余点数： 0" }, new[] { Shown("Canvas/StartPanel/WuLi"), Shown("Canvas/StartPanel/ZhiLi"), Shown("Canvas/StartPanel/ShengYu") });
        // With no points left, a click on the other stat moves one point across, giving 99 and 61.
        Do("click Addzhili");
        Assert.Equal(new[] { "武力： 99", "智力： 61" }, new[] { Shown("Canvas/StartPanel/WuLi"), Shown("Canvas/StartPanel/ZhiLi") });
        Do("click AllZhiLi");
        Assert.Equal(new[] { "武力： 60", "智力： 100" }, new[] { Shown("Canvas/StartPanel/WuLi"), Shown("Canvas/StartPanel/ZhiLi") });
        Do("click AllWuLi");
        Assert.Equal(new[] { "武力： 100", "智力： 60" }, new[] { Shown("Canvas/StartPanel/WuLi"), Shown("Canvas/StartPanel/ZhiLi") });
        // FuWei restores 60, 60 and 40, so one click after it leaves 39.
        Do("click FuWei", "click Addzhili");
        Assert.Equal(new[] { "武力： 60", "智力： 61", "剩余点数： 39" }, new[] { Shown("Canvas/StartPanel/WuLi"), Shown("Canvas/StartPanel/ZhiLi"), Shown("Canvas/StartPanel/ShengYu") });
    }

    [Fact]
    public void StartingTheRunMakesTheCommanderAndShowsHowToPlayOnce()
    {
        GameManager game = OpenGame();
        // Without a typed name, the click keeps the start panel open and makes no card.
        Do("click InToGame");
        Assert.True(game.startmon.activeSelf);
        Assert.Equal(0, game.myheromon.childCount);

        Do("type 曹操", "click AllZhiLi", "click InToGame");
        SetHero commander = Cards(game.myheromon).Single();
        Assert.Equal(new object[] { "曹操", "100", 405 }, new object[] { commander.HeroName.text, commander.HeroNum.text, commander.WhichHero });
        Assert.NotEqual("WuJiang", commander._type);
        Assert.False(game.startmon.activeSelf);
        Assert.Equal("曹操", PlayerPrefs.GetString("YourName"));
        Assert.True(game.howtoplayimage.gameObject.activeSelf);

        // A reload keeps the saved name, and this second start shows no how-to-play; putting
        // everything on 武力 makes the card WuJiang.
        SceneManager.LoadScene(1);
        game = GameManager.I_gameManager;
        Do("click AllWuLi", "click InToGame");
        Assert.Equal("WuJiang", Cards(game.myheromon).Single()._type);
        Assert.False(game.howtoplayimage.gameObject.activeSelf);
    }

    [Fact]
    public void HowToPlayShowsItsSecondPageThenCloses()
    {
        GameManager game = OpenGame();
        Do("type 曹操", "click InToGame", "click ZhiDaoLe");
        Assert.Equal("howtoplay02", game.howtoplayimage.sprite.name);
        Do("click ZhiDaoLe");
        Assert.False(game.howtoplayimage.gameObject.activeSelf);
    }

    [Fact]
    public void PolicyButtonsSetThePolicyAndMoveTheHook()
    {
        GameManager game = Started();
        string[] buttons = { "ZhaoMuButton", "ZhengbingButton", "JingLianButton" };
        // Starting with policy 2 makes the first click move the hook away from -200.
        foreach (int policy in new[] { 2, 3, 1 })
        {
            Do("click " + buttons[policy - 1]);
            Assert.Equal(policy, game.zhengce);
            // Equal x values mean the hook's tween finished within the second that Do lets pass.
            Assert.Equal(game.buttons[policy - 1].position.x, game.gouzi.position.x);
        }
    }

    [Fact]
    public void NextYearRecruitsRaisesTroopsRefinesAndBringsWaves()
    {
        GameManager game = Started();
        Do("click ChangDay");
        // The commander plus one to three recruits.
        Assert.InRange(game.myheromon.childCount, 2, 4);
        Assert.Equal("公元185年", Shown("Canvas/Year"));
        Assert.EndsWith("\n公元185年：", game.downShowText.text);

        Do("click ZhengbingButton", "click ChangDay");
        // The range is 4175 to 5174: 3000, plus 500 to 1499, plus 675.
        Assert.InRange(game.myArmyNum, 3000 + 500 + 5 * 135, 3000 + 1499 + 5 * 135);
        Assert.Equal("我军人数： " + game.myArmyNum, Shown("Canvas/MyArmy"));

        int[] before = Cards(game.myheromon).Select(card => card._num).ToArray();
        Do("click JingLianButton", "click ChangDay");
        Assert.All(Cards(game.myheromon).Zip(before), pair => Assert.True(pair.First._num > pair.Second));
        // No wave has come yet in 187.
        Assert.Equal(0, game.thatheromon.childCount);

        // Year 188 brings the wave, and the 暂无敌军 label is hidden while the wave stands.
        Do("click ChangDay");
        Assert.True(game.thatheromon.childCount > 0);
        Assert.Equal("敌军人数： " + game.thatArmyNum, Shown("Canvas/ThatArmy"));
        Assert.False(game.onEnemy.activeSelf);
        // With the wave still on the field, this click leaves the year at 188.
        Do("click ChangDay");
        Assert.Equal("公元188年", Shown("Canvas/Year"));
    }

    [Fact]
    public void OwnCardClicksUpgradeUnderZhengbingAndJingLian()
    {
        GameManager game = AtWar();
        List<SetHero> own = Cards(game.myheromon), enemies = Cards(game.thatheromon);
        int[] before = own.Select(card => card._num).ToArray();
        // Under Zhengbing, one click on any own card raises every own card.
        Do("click ZhengbingButton", "hero 0");
        Assert.All(own.Zip(before), pair => Assert.True(pair.First._num > pair.Second));

        before = own.Select(card => card._num).ToArray();
        int[] enemyBefore = enemies.Select(card => card._num).ToArray();
        // Under JingLian only card 1 rises, and a click on an enemy card changes no enemy and
        // selects nothing.
        Do("click JingLianButton", "hero 1", "enemy 0");
        Assert.Equal(before.Where((num, i) => i != 1), own.Where((card, i) => i != 1).Select(card => card._num));
        Assert.True(own[1]._num > before[1]);
        Assert.Equal(enemyBefore, enemies.Select(card => card._num));
        Assert.Null(game.thatSelected);
    }

    [Fact]
    public void HeroesOnTheFieldAreNotRecruitedAndGearStopsAtTen()
    {
        GameManager game = Started();
        // Marking every hero as taken leaves nobody to recruit.
        Array.Fill(game.isPeoPleDie, true);
        Do("click ChangDay");
        Assert.Equal(1, game.myheromon.childCount);
        Assert.Contains("\n谁都没招募到", game.downShowText.text);

        SetHero commander = Cards(game.myheromon).Single();
        // These values are one step below the cap, so twenty clicks must leave both at 10.
        commander.jia = 9;
        commander.wuqi = 9;
        Do("click JingLianButton");
        for (int i = 0; i < 20; i++)
        {
            Do("hero 0");
        }
        Assert.Equal((10, 10, 100 + 2 * 3), (commander.jia, commander.wuqi, commander._num));
        Assert.DoesNotContain("级", commander.HeroEquip.text + commander.HeroWeapen.text);

        // The table's last hero can be recruited too.
        int last = Static.HeroName.Length - 1;
        // Only the last index is free, and RandleAHero is retried until it reports a recruit, so
        // the newest card must carry the table's last name.
        game.isPeoPleDie[last] = false;
        for (int tries = 0; tries < 2000 && !game.RandleAHero(); tries++)
        {
        }
        Assert.Equal(Static.HeroName[last], Cards(game.myheromon).Last().HeroName.text);
    }

    [Fact]
    public void BattlesDriveOffOrCaptureAndCostTroops()
    {
        GameManager game = AtWar();
        game.myArmyNum = 1000000;  // so large an army wins every battle
        int captured = 0, droveOff = 0;
        // Up to 60 battles are fought, until at least one enemy has been captured and one driven
        // off; which of the two happens is random.
        for (int tries = 0; tries < 60 && (captured == 0 || droveOff == 0); tries++)
        {
            if (game.thatheromon.childCount == 0)
            {
                // The next year brings a new wave once the old one is beaten.
                Do("click ChangDay");
            }
            int own = game.myheromon.childCount, enemies = game.thatheromon.childCount, enemyArmy = game.thatArmyNum, army = game.myArmyNum;
            SetHero enemy = Cards(game.thatheromon)[0];
            enemy.WhichHero = Cards(game.myheromon).Last().WhichHero;  // a wave may draw a hero the player holds
            // Even and odd tries click in the two orders: own card first, or enemy first.
            Do(tries % 2 == 0 ? new[] { "hero 0", "enemy 0" } : new[] { "enemy 0", "hero 0" });
            Assert.Equal(enemies - 1, game.thatheromon.childCount);
            // The enemy army loses the beaten card's share by integer division; for example, 900
            // with 3 cards leaves 600.
            Assert.Equal(enemyArmy - enemyArmy / enemies, game.thatArmyNum);
            Assert.True(game.myArmyNum < army);
            Assert.True(game.isPeoPleDie[enemy.WhichHero]);
            // A captured card has moved into the player's panel; a driven-off card has been
            // destroyed, which leaves it with no parent here.
            if (enemy.transform.parent == game.myheromon)
            {
                captured++;
                Assert.True(enemy.isMyHero);
                Assert.Equal(own + 1, game.myheromon.childCount);
            }
            else
            {
                droveOff++;
                Assert.Null(enemy.transform.parent);
                Assert.Equal(own, game.myheromon.childCount);
            }
            Assert.True(game.canSelected);
        }
        Assert.True(captured > 0 && droveOff > 0);
        Assert.Contains("，并招降敌将 ", game.downShowText.text);
        Assert.Contains("败走", game.downShowText.text);
        game.EndPaneShow();
        // Years lived come from the year text: "公元188年" gives 188, so 4; only enemies driven off
        // count as defeated.
        Assert.Equal("存活" + (int.Parse(game.year.text.Substring(2, 3)) - 184) + "年   击败数： " + droveOff, game.counttext.text);
    }

    [Fact]
    public void BattleLocksSelectionAndKeepsPanelSizes()
    {
        GameManager game = AtWar();
        game.myArmyNum = 1000000;  // so large an army wins the first battle
        SetHero commander = Cards(game.myheromon)[0], ordinary = Cards(game.myheromon)[1], enemy = Cards(game.thatheromon)[0];
        // Direct calls let no time pass, so the battle is still under way when selection is
        // checked and the next two clicks are made.
        commander.OnClickAHero();
        enemy.OnClickAHero();
        Assert.False(game.canSelected);
        enemy.OnClickAHero();
        commander.OnClickAHero();
        Host.Advance(1f);
        // The clicks made during the battle started no second battle, so the log holds a single
        // 阵亡.
        Assert.Equal(1, Count(game.downShowText.text, "阵亡"));
        Assert.True(game.canSelected);

        // A lost ordinary hero leaves the run going.
        game.myArmyNum = 3000;
        // The first battle may have emptied the wave.
        if (game.thatheromon.childCount == 0)
        {
            Do("click ChangDay");
        }
        enemy = Cards(game.thatheromon)[0];
        enemy._num = 100000;
        enemy.WhichHero = ordinary.WhichHero;  // a wave may draw a hero the player holds
        // Losing card 1 removes only that hero: it leaves the panel, is marked dead and is logged,
        // while the end panel stays hidden.
        Do("hero 1", "enemy 0");
        Assert.Null(ordinary.transform.parent);
        Assert.True(game.isPeoPleDie[ordinary.WhichHero]);
        Assert.Contains(ordinary.HeroName.text + " 被 " + enemy.HeroName.text, game.downShowText.text);
        Assert.False(game.endpanel.activeSelf);
        // After the loss, each panel's height still follows its cards at 170 per card.
        Assert.Equal(170f * game.myheromon.childCount, game.myheromon.sizeDelta.y);
        Assert.Equal(170f * game.thatheromon.childCount, game.thatheromon.sizeDelta.y);
    }

    [Fact]
    public void TheRunEndsWhenTheCommanderOrTheTroopsAreLost()
    {
        GameManager game = AtWar();
        // Card 0 is the commander, so losing this battle ends the run 4 years in, at 188, with no
        // enemy beaten.
        Cards(game.thatheromon)[0]._num = 100000;
        Do("hero 0", "enemy 0");
        Assert.True(game.endpanel.activeSelf);
        Assert.Equal(new[] { "存活4年   击败数： 0", "弱鸡，这才多久你就挂啦", "(结束原因：你被打死了！)" },
            new[] { Shown("Canvas/EndPanel/Count"), Shown("Canvas/EndPanel/ChiJi"), Shown("Canvas/EndPanel/Reason") });

        // Restart keeps the saved name.
        Do("click Restart");
        Assert.Equal("曹操", Shown("Canvas/StartPanel/NameInput/Text"));
        Assert.False(GameManager.I_gameManager.endpanel.activeSelf);

        Do("click AllWuLi", "click InToGame", "click ChangDay", "click ChangDay", "click ChangDay", "click ChangDay");
        // With no troops, the next battle ends the run for that reason instead.
        GameManager.I_gameManager.myArmyNum = 0;
        Do("hero 0", "enemy 0");
        Assert.Equal("(结束原因：没有士兵了！)", Shown("Canvas/EndPanel/Reason"));

        Do("click BackToManu");
        // BackToManu returns to scene 0, whose start button's label is printed at this path.
        Assert.Contains("Canvas/InToGame/Text: 开始", Program.Screen());
    }
}
