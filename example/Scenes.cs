/*
 * Builds in code the objects that Unity's scenes would hold. Register gives Host a builder for the
 * menu at build index 0, one for the game at index 1, and a Hero prefab under Resources. Each
 * builder makes fresh objects whenever its scene loads, so a reload starts again from the values
 * set here. Buttons made by Press are named after the script method they call, which is how the
 * "click NAME" command finds them. The game scene's SceneContext injects the panels that
 * GameInstaller binds.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// A UI button as the scenes hold it: a click calls the public method of its target, as the OnClick
/// list set in Unity's Inspector does.
/// </summary>
public class Button : Component
{
    /// <summary>
    /// Instantiate remaps this to the copy when a button is copied together with its target, as
    /// happens with the Hero prefab.
    /// </summary>
    public Component target;
    public string method;

    public void Click()
    {
        // GetMethod takes only the name, so the method must be public and take no arguments, and
        // an overloaded name makes it throw. DoNotWrapExceptions lets the method's own exception
        // come out instead of a TargetInvocationException.
        target.GetType().GetMethod(method).Invoke(target, System.Reflection.BindingFlags.DoNotWrapExceptions, null, null, null);
    }
}

/// <summary>
/// What Unity's editor holds for the game: scene 0, the start menu; scene 1, the game, with every
/// field that its Inspector sets; and the Hero prefab under Resources "Prefabs/Hero".
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Clearing first keeps the indexes fixed when Register runs again, as it does in every
        // test: the menu stays at 0 and the game at 1.
        Host.Scenes.Clear();
        Host.Scenes.Add(Menu);
        Host.Scenes.Add(Game);
        Host.Resources["Prefabs/Hero"] = HeroPrefab();
    }

    static GameObject Make(string name, Transform parent, float x = 0)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent);
        gameObject.transform.position = new Vector3(x, 0, 0);
        return gameObject;
    }

    static Text Label(string name, Transform parent, string text)
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Picture(string name, Transform parent, string sprite, float x = 0)
    {
        Image image = Make(name, parent, x).AddComponent<Image>();
        image.sprite = new Sprite { name = sprite };
        return image;
    }

    static Button Clicks(GameObject gameObject, Component target, string method)
    {
        Button button = gameObject.AddComponent<Button>();
        button.target = target;
        button.method = method;
        return button;
    }

    /// <summary>
    /// A button named after the method it calls, with its label.
    /// </summary>
    static RectTransform Press(Transform parent, Component target, string method, string label, float x = 0)
    {
        // The child named Text puts each label at a path such as Canvas/InToGame/Text.
        GameObject button = Make(method, parent, x);
        Clicks(button, target, method);
        Label("Text", button.transform, label);
        return (RectTransform)button.transform;
    }

    static GameObject[] Menu()
    {
        GameObject camera = Make("Main Camera", null);
        camera.AddComponent<Camera>();
        GameObject canvas = Make("Canvas", null);
        Mamu mamu = canvas.AddComponent<Mamu>();
        Press(canvas.transform, mamu, "InToGame", "开始");
        Press(canvas.transform, mamu, "ExitGame", "退出");
        return new[] { camera, canvas };
    }

    static GameObject[] Game()
    {
        GameObject camera = Make("Main Camera", null);
        camera.AddComponent<Camera>();
        GameObject manager = Make("GameManager", null);
        GameManager game = manager.AddComponent<GameManager>();
        game.Bgaudio = manager.AddComponent<AudioSource>();
        // The music starts silent, and the tests expect a started run to raise it.
        game.Bgaudio.volume = 0f;
        game.audioSource = manager.AddComponent<AudioSource>();
        game.myaudio = new[] { new AudioClip { name = "click" }, new AudioClip { name = "battle" } };

        Transform canvas = Make("Canvas", null).transform;
        game.year = Label("Year", canvas, "公元184年：");
        game.myArmyText = Label("MyArmy", canvas, "我军人数： 3000");
        game.thstArmyText = Label("ThatArmy", canvas, "敌军人数： 0");
        game.downShowText = Label("Log", canvas, "公元184年：");
        // This order is the policy order, since the tests click buttons[policy - 1]. Gou starts at
        // -200, above the first button.
        game.buttons = new[]
        {
            Press(canvas, game, "ZhaoMuButton", "招募", -200),
            Press(canvas, game, "ZhengbingButton", "正兵", 0),
            Press(canvas, game, "JingLianButton", "精炼", 200)
        };
        Image gou = Picture("Gou", canvas, "gou", -200);
        Press(canvas, game, "ChangDay", "下一年");
        Transform heroMon = Make("HeroMon", canvas).transform;
        Transform thatMon = Make("ThatMon", canvas).transform;
        game.onEnemy = Label("OnEnemy", canvas, "暂无敌军").gameObject;
        Image jianTou = Picture("JianTou", canvas, "jiantou", -1000);

        GameObject start = Make("StartPanel", canvas);
        game.startmon = start;
        // The field keeps its text in its Text child, so typed text shows at
        // Canvas/StartPanel/NameInput/Text, and yournametytext is that same component.
        game.inputField = Make("NameInput", start.transform).AddComponent<InputField>();
        game.inputField.textComponent = Label("Text", game.inputField.transform, "");
        game.yournametytext = game.inputField.textComponent;
        game.yourwulitext = Label("WuLi", start.transform, "武力： 60");
        game.yourzhilitext = Label("ZhiLi", start.transform, "智力： 60");
        game.shengyutext = Label("ShengYu", start.transform, "剩余点数： 40");
        Press(start.transform, game, "Addwuli", "武力+1");
        Press(start.transform, game, "Addzhili", "智力+1");
        Press(start.transform, game, "AllWuLi", "全武力");
        Press(start.transform, game, "AllZhiLi", "全智力");
        Press(start.transform, game, "FuWei", "复位");
        Press(start.transform, game, "InToGame", "开始");

        game.howtoplayimage = Picture("HowToPlay", canvas, "howtoplay01");
        // The 知道了 button is a child of this image, so "click ZhiDaoLe" finds it only while the
        // image is active.
        game.howtoplayimage.gameObject.SetActive(false);
        game.howtoplay02 = new Sprite { name = "howtoplay02" };
        Press(game.howtoplayimage.transform, game, "ZhiDaoLe", "知道了");

        game.endpanel = Make("EndPanel", canvas);
        // Hidden for the same reason: Restart and BackToManu cannot be clicked until the panel is
        // shown.
        game.endpanel.SetActive(false);
        game.counttext = Label("Count", game.endpanel.transform, "");
        game.chijitext = Label("ChiJi", game.endpanel.transform, "");
        game.endreason = Label("Reason", game.endpanel.transform, "");
        Press(game.endpanel.transform, game, "Restart", "再来一局");
        Press(game.endpanel.transform, game, "BackToManu", "返回菜单");

        // SceneContext's execution order of -9999 wakes it before GameManager, so the bindings are
        // injected before GameManager's Awake.
        GameObject context = Make("SceneContext", null);
        GameInstaller installer = context.AddComponent<GameInstaller>();
        installer.HeroMon = (RectTransform)heroMon;
        installer.ThatMon = (RectTransform)thatMon;
        installer.Gou = (RectTransform)gou.transform;
        installer.JianTou = (RectTransform)jianTou.transform;
        context.AddComponent<SceneContext>().Installers.Add(installer);
        return new[] { camera, manager, canvas.gameObject, context };
    }

    static GameObject HeroPrefab()
    {
        // It has no parent and no builder returns it, so it stays out of every loaded scene and
        // out of the printed screen.
        GameObject hero = new GameObject("Hero");
        SetHero setHero = hero.AddComponent<SetHero>();
        // The target is the prefab's own SetHero; Instantiate points each copy's button at that
        // copy's SetHero, so "hero N" acts on the card it names.
        Clicks(hero, setHero, "OnClickAHero");
        setHero.HeroName = Label("HeroName", hero.transform, "");
        setHero.HeroNum = Label("HeroNum", hero.transform, "");
        setHero.HeroWeapen = Label("HeroWeapen", hero.transform, "");
        setHero.HeroEquip = Label("HeroEquip", hero.transform, "");
        return hero;
    }
}
