/*
 * Builds the game's object tree in code while the canvas is inactive. Make creates each child,
 * with an Image when a sprite name is given. The Button helpers add a Button and hook one
 * listener, and Pointer builds the hand-and-circle objects for Point and Guide. The panels' public
 * fields are filled from these objects. UIManager is added last and the canvas is activated only
 * at the end, so no component starts before every field is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What Unity's scene would hold, made in code: the canvas with every panel, its fields and button
/// listeners, the prefabs under an inactive holder, placeholder sprites, and last the UIManager,
/// whose Awake starts the game once the canvas is activated.
/// </summary>
public static class Scene
{
    public static GameObject canvas;

    public static void Build()
    {
        canvas = new GameObject("Canvas");
        // Kept inactive until the last step of Build, so components added below stay dormant while
        // fields are still unset.
        canvas.SetActive(false);
        canvas.AddComponent<Canvas>();
        // Centres the canvas; with Screen at 1920x1080 this is (960, 540), using integer division.
        canvas.transform.localPosition = new Vector3(Screen.width / 2, Screen.height / 2);
        var prefabs = new GameObject("Prefabs");
        // The template holder sits outside the canvas, so Find paths can't reach it. Being
        // inactive, it keeps its templates dormant even though the templates themselves are marked
        // active.
        prefabs.SetActive(false);

        var title = Panel<Title>("Title");
        var level = Panel<Level>("Level");
        var game = Panel<Game>("Game");
        var finish = Panel<Finish>("Finish");
        // Make's default leaves these panels inactive, as Panel does for Title, Level, Game and
        // Finish; Hint alone is made active.
        var pay = Make("Pay", canvas).AddComponent<Pay>();
        var pause = Make("PausePanel", canvas).AddComponent<PausePanel>();
        var rate = Make("Rate", canvas).AddComponent<RateManager>();
        var sign = Make("SignInPanel", canvas).AddComponent<SignInPanel>();
        var hint = Make("Hint", canvas, true).AddComponent<Hint>();

        title.soundOn = Make("soundOn", Button("Sound", title, title.Sound), true, "soundOn");
        // soundOff goes under the same Sound button as soundOn, found through soundOn's parent.
        title.soundOff = Make("soundOff", title.soundOn.transform.parent.gameObject, true, "soundOff");
        title.levelButton_1 = Button("Level_1", title, title.Level_1);
        title.levelButton_2 = Button("Level_2", title, title.Level_2);
        title.levelButton_3 = Button("Level_3", title, title.Level_3);
        title.point = Pointer<Point>("Point", title.gameObject).gameObject;
        title.payBtn = Button("Pay", title, title.Pay);
        title.pay = pay.gameObject;
        Button("SignIn", title, () => sign.gameObject.SetActive(true));

        // The LevelItem template gets a Button with no listener here.
        var item = Make("LevelItem", prefabs, true).AddComponent<LevelItem>();
        item.gameObject.AddComponent<Button>();
        item.levelNum = Make("levelNum", item.gameObject, true).AddComponent<Text>();
        item.locking = Make("locking", item.gameObject, false, "lock");
        item.pass = Make("pass", item.gameObject, false, "pass");
        item.point = Pointer<Point>("point", item.gameObject).gameObject;
        level.levelPrefab = item.gameObject;
        level.levelRoot = Make("levelRoot", level.gameObject, true);
        level.payBtn = Button("Pay", level, level.Pay);
        level.pay = pay.gameObject;
        Button("Back", level, level.Back);

        // Giving a sprite name adds the Image whose sprite DragItem.InitItem replaces.
        var shape = Make("Shape", prefabs, true, "");
        shape.AddComponent<DragItem>();
        // Fills every public Sprite[] field of Game with four placeholder sprites, for example
        // circles_1 to circles_4, so shapeColor values 1 to 4 index them.
        foreach (var field in typeof(Game).GetFields().Where(f => f.FieldType == typeof(Sprite[])))
            field.SetValue(game, Enumerable.Range(1, 4).Select(i => new Sprite { name = field.Name + "_" + i }).ToArray());
        game.shapePrefab = shape;
        game.bgRoot = Make("bgRoot", game.gameObject, true);
        game.holeRoot = Make("holeRoot", game.gameObject, true);
        game.shapeRoot = Make("shapeRoot", game.gameObject, true);
        // Pointer makes the Guide template active, unlike Point.
        game.guidePrefab = Pointer<Guide>("Guide", prefabs).gameObject;
        game.pausePanel = pause.gameObject;
        Button("Pause", game, pause.ShowPause);

        finish.rate = rate;
        Button("Next", finish, finish.Next);
        Button("Back", finish, finish.Back);

        pay.question = Make("question", pay.gameObject, true).AddComponent<Text>();
        pay.answer = Make("answer", pay.gameObject, true).AddComponent<Text>();
        for (int i = 0; i < 10; i++)
        {
            // Copied per pass so each listener keeps its own digit; capturing i would give every
            // button 10.
            int num = i;
            Button(num.ToString(), pay, () => pay.InputNum(num));
        }
        Button("Close", pay, pay.Close);

        // The pause panel starts fully transparent, as do the Rate and Hint panels below.
        pause.gameObject.AddComponent<CanvasGroup>().alpha = 0;
        pause.levelNum = Make("levelNum", pause.gameObject, true).AddComponent<Text>();
        pause.starRoot = Make("Stars", pause.gameObject, true);
        pause.star_1 = Make("star_1", pause.starRoot, true, "star");
        pause.star_2 = Make("star_2", pause.starRoot, true, "star");
        pause.star_3 = Make("star_3", pause.starRoot, true, "star");
        // Pairs each button name with the PausePanel method its click runs.
        foreach (var (name, click) in new (string, Action)[] { ("Continue", pause.Continue), ("Restart", pause.Restart),
            ("BackToMain", pause.BackToMain), ("Last", pause.Last), ("Next", pause.Next), ("Close", pause.Close) })
            Button(name, pause, click);

        rate.gameObject.AddComponent<CanvasGroup>().alpha = 0;
        Button("Confirm", rate, rate.OnConfirmBtnClick);
        Button("Close", rate, rate.Close);

        // The sign-in board nests as SignInPanel/CG/BG, with the CanvasGroup on CG, the board's
        // parent. Each slot is a Find path such as SignInPanel/CG/BG/3.
        var board = Make("BG", Make("CG", sign.gameObject, true), true);
        board.transform.parent.gameObject.AddComponent<CanvasGroup>();
        for (int i = 1; i <= 7; i++)
        {
            // Seven day slots named 1 to 7; in each, HasGet and Get start hidden and CoinFactory
            // shown.
            var slot = Make(i.ToString(), board, true, "day");
            Make("HasGet", slot, false, "hasGet");
            Make("Get", slot, false, "get");
            Make("CoinFactory", slot, true, "coins");
        }
        Make("CoinPrefab", board, false, "coin");
        Make("coinTarget", board, true, "coin");
        Make("CoinText", board, true).AddComponent<Text>();
        Button("Open", board, sign.SignIn);
        // BtnAD gets an empty listener, so clicking it does nothing.
        Button("BtnAD", board, () => { });
        Button("Close", board, sign.CloseSign);

        hint.gameObject.AddComponent<CanvasGroup>().alpha = 0;
        hint.tip = Make("tip", hint.gameObject, true).AddComponent<Text>();
        Button("Close", hint, hint.Close);

        var ui = Make("UIManager", canvas, true).AddComponent<UIManager>();
        // Panel order here is Title, Level, Game, Finish.
        ui.panels = new List<GameObject> { title.gameObject, level.gameObject, game.gameObject, finish.gameObject };
        canvas.SetActive(true);
    }

    /// <summary>
    /// A child object, active or not, with an Image showing a placeholder sprite where one is named.
    /// </summary>
    static GameObject Make(string name, GameObject parent, bool active = false, string sprite = null)
    {
        var go = new GameObject(name);
        // Parented before its active state is set, so the object's activeInHierarchy also depends
        // on its parent's.
        go.transform.SetParent(parent.transform);
        go.SetActive(active);
        if (sprite != null)
            go.AddComponent<Image>().sprite = new Sprite { name = sprite };
        return go;
    }

    static T Panel<T>(string name) where T : Component
    {
        return Make(name, canvas).AddComponent<T>();
    }

    static GameObject Button(string name, Component parent, Action click)
    {
        return Button(name, parent.gameObject, click);
    }

    static GameObject Button(string name, GameObject parent, Action click)
    {
        var go = Make(name, parent, true);
        go.AddComponent<Button>().onClick.AddListener(click);
        return go;
    }

    /// <summary>
    /// A hand over a circle that fades, as Point and Guide animate them.
    /// </summary>
    static T Pointer<T>(string name, GameObject parent) where T : Component
    {
        // Only Guide starts active; a Point stays hidden.
        var go = Make(name, parent, typeof(T) == typeof(Guide));
        var hand = Make("hand", go, true, "hand");
        var circle = Make("circle", go, true, "circle");
        circle.AddComponent<CanvasGroup>();
        // dynamic lets the same code set hand and circle on Point or Guide, which share no
        // declared type with those fields. A T without them fails with a runtime binder error.
        dynamic pointer = go.AddComponent<T>();
        pointer.hand = hand;
        pointer.circle = circle;
        return (T)pointer;
    }
}
