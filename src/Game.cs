/*
 * Runs one play session of a level. On enable it loads the level's JSON from Resources, and each
 * assignment to ShowTime spawns that wave's entries from the prefab: type 1 goes under shapeRoot
 * and any other type goes under holeRoot. When a wave has no entries and both roots are empty, the
 * Finish panel opens and this one closes. After 15 seconds of unpaused play, every moving item
 * freezes and a hint animation starts; the hint repeats while a matching pair exists and
 * isMovePausing stays set. Disabling destroys every spawned child and the current guide.
 */
using UnityEngine;
using Newtonsoft.Json;

public class Game : UISingleton<Game>
{
    [Header("以下存放全部图形图片")]
    public Sprite[] circles;
    public Sprite[] triangles;
    public Sprite[] rectangle;
    public Sprite[] ovals;
    public Sprite[] squares;
    public Sprite[] pentagons;

    public Sprite[] circlesHole;
    public Sprite[] trianglesHole;
    public Sprite[] rectangleHole;
    public Sprite[] ovalsHole;
    public Sprite[] squaresHole;
    public Sprite[] pentagonsHole;

    [Tooltip("当前展示次数")]
    int showTimes;

    [Tooltip("存放当前关卡图形集合")]
    public GameObject[] shapes;

    [Tooltip("图形预制件")]
    public GameObject shapePrefab;

    [Tooltip("根物体")]
    public GameObject shapeRoot;

    [Tooltip("根物体")]
    public GameObject holeRoot;

    [Tooltip("存放背景根物体")]
    public GameObject bgRoot;

    public GameObject guidePrefab;

    public GameObject guide;

    /// <summary>
    /// True while moving items are frozen. It stops the hint timer and gates GetHintPos.
    /// </summary>
    public bool isMovePausing;

    /// <summary>
    /// Seconds of unpaused play since the last hint.
    /// </summary>
    public float timer;

    public GameObject pausePanel;
    protected override void OnEnable()
    {
        base.OnEnable();
        // ReadLevel must resolve here, so CurrentLevel and CurrentLevelType have to be set before
        // this panel opens.
        shapes = new GameObject[ReadLevel().Length];
        // Assigning ShowTime runs SetLevel, which spawns every entry whose showTime is 0. This
        // happens before timer and isMovePausing are reset below.
        ShowTime = 0;
        timer = 0;
        isMovePausing = false;
        if( GameManager.instance.CurrentLevel == 1)
        {
            // On level 1, play starts frozen with a hint already shown. Pausing comes first
            // because GetHintPos returns early unless isMovePausing is set.
            PauseAllMove();
            GetHintPos();
        }
        TJAds.RemoveBanner(new TJAds.Param());
    }

    public LevelInfo[] ReadLevel()
    {
        // Builds the path LevelInfo/<type>/Level_<n>, so level 3 loads Level_3 in its type's
        // folder. The file is deserialized anew on every call, and its ShapeList is returned.
        return JsonConvert.DeserializeObject<LevelRoot>(Resources.Load<TextAsset>("LevelInfo/" + GameManager.instance.CurrentLevelType + "/Level_" + GameManager.instance.CurrentLevel).text).ShapeList;
    }

    public void SetLevel()
    {
        bool waveEmpty = true;
        for (int i = 0; i < ReadLevel().Length; i++)
        {

            // Each entry is spawned only in the wave whose number equals its showTime; an entry
            // with showTime 2 appears when ShowTime is set to 2.
            if (EX.ToInt( ReadLevel()[i].showTime) == ShowTime)
            {
                waveEmpty = false;
                GameObject item = Instantiate(shapePrefab);
                // Type 1 is a draggable shape, and every other value is treated as a hole.
                if(EX.ToInt(ReadLevel()[i].type) == 1)
                {
                    item.transform.SetParent(shapeRoot.transform);
                    item.name = "Shape";
                    item.GetComponent<DragItem>().type = 1;
                }
                else
                {
                    item.transform.SetParent(holeRoot.transform);
                    item.name = "Hole";
                    item.GetComponent<DragItem>().type = 2;
                }
                  
                // The index lets SetItem read the same entry's remaining fields.
                SetItem(item, i);
           
            }
        }
        // waveEmpty stays true only when no entry matched this ShowTime, so a wave with entries is
        // never mistaken for a win.
        if(waveEmpty && holeRoot.transform.childCount == 0 && shapeRoot.transform.childCount == 0)
        {
           
            Debug.Log("赢了");
            UIManager.instance.Open<Finish>();
            UIManager.instance.Close<Game>();
        }
    }
    void Update()
    {
        // The timer only advances while the panel is active and items are moving. Once it reaches
        // 15 seconds it freezes them, shows a hint and starts again from zero.
        if (gameObject.activeSelf && !isMovePausing)
        {
            timer += Time.deltaTime;
        }
        if (timer >= 15)
        {
            PauseAllMove();
            GetHintPos();
            timer = 0;
        }
    }

    /// <summary>
    /// Does nothing unless motion is paused. The last matching shape and hole by shape and colour
    /// wins; with no match no hint is shown.
    /// </summary>
    public void GetHintPos()
    {
        if (!isMovePausing)
            return;
        GameObject shapeEntity = null;
        GameObject holeEntity = null;

        for (int i = 0; i < shapeRoot.transform.childCount; i++)
        {
            for (int j = 0; j < holeRoot.transform.childCount; j++)
            {
                if(EX.GetChild(shapeRoot,i).GetComponent<DragItem>().shape == EX.GetChild(holeRoot, j).GetComponent<DragItem>().shape && EX.GetChild(shapeRoot, i).GetComponent<DragItem>().shapeColor == EX.GetChild(holeRoot, j).GetComponent<DragItem>().shapeColor)
                {
                    shapeEntity = EX.GetChild(shapeRoot, i);
                    holeEntity = EX.GetChild(holeRoot, j);
                }
            }
        }
        // holeEntity is always assigned together with shapeEntity, so checking one is enough.
        if (shapeEntity != null)
            ShowHint(shapeEntity, holeEntity);
        
    }
    public void ShowHint(GameObject ori,GameObject end)
    {
        Debug.Log("ShowHint" +ori +"  " + end);
        // Only the newest guide is kept in the field, which OnDisable destroys. The guide starts
        // at the shape's local position and animates toward the hole.
        guide = Instantiate(guidePrefab, transform);
        guide.transform.localPosition = ori.transform.localPosition;
        guide.GetComponent<Guide>().ShowAni(ori, end);
    }

    public void PauseAllMove()
    {
        isMovePausing = true;
        // Items with dir 0 never move, so only directional ones get PauseMove. GoOnAllMove below
        // mirrors this and also clears isMovePausing, which stops further hints.
        for (int i = 0; i < shapeRoot.transform.childCount; i++)
        {
            if(EX.GetChild(shapeRoot, i).GetComponent<DragItem>().dir != 0)
            {
                EX.GetChild(shapeRoot, i).GetComponent<DragItem>().PauseMove();
            }
        }
        for (int i = 0; i < holeRoot.transform.childCount; i++)
        {
            if (EX.GetChild(holeRoot, i).GetComponent<DragItem>().dir != 0)
            {
                EX.GetChild(holeRoot, i).GetComponent<DragItem>().PauseMove();
            }
        }
    }

    public void GoOnAllMove()
    {
        isMovePausing = false;
        for (int i = 0; i < shapeRoot.transform.childCount; i++)
        {
            if (EX.GetChild(shapeRoot, i).GetComponent<DragItem>().dir != 0)
            {
                EX.GetChild(shapeRoot, i).GetComponent<DragItem>().GoOnMove();
            }
        }
        for (int i = 0; i < holeRoot.transform.childCount; i++)
        {
            if (EX.GetChild(holeRoot, i).GetComponent<DragItem>().dir != 0)
            {
                EX.GetChild(holeRoot, i).GetComponent<DragItem>().GoOnMove();
            }
        }
    }

    public void SetItem(GameObject item,int index)
    {
        item.GetComponent<DragItem>().shape = EX.ToInt(ReadLevel()[index].shape);
        item.GetComponent<DragItem>().shapeColor = EX.ToInt(ReadLevel()[index].shapeColor);

        // Size 1 keeps full scale and size 2 becomes 0.8. Any other value leaves the component's
        // size unchanged.
        if(EX.ToInt(ReadLevel()[index].size) == 1)
        {
            item.GetComponent<DragItem>().size = 1;
        }
        else if (EX.ToInt(ReadLevel()[index].size) == 2)
        {
            item.GetComponent<DragItem>().size = 0.8f ;
        }

        // The sign of dir gives the direction and its magnitude gives the axis: X is 1, -X is -1,
        // Y is 2, -Y is -2 and "0" is 0. An unmatched string leaves dir unchanged.
        if (ReadLevel()[index].dir == "X")
        {
            item.GetComponent<DragItem>().dir = 1;
        }
        else if (ReadLevel()[index].dir == "-X")
        {
            item.GetComponent<DragItem>().dir = -1;
        }
        else if (ReadLevel()[index].dir == "Y")
        {
            item.GetComponent<DragItem>().dir = 2;
        }
        else if (ReadLevel()[index].dir == "-Y")
        {
            item.GetComponent<DragItem>().dir = -2;
        }
        else if(ReadLevel()[index].dir == "0")
        {
            item.GetComponent<DragItem>().dir = 0;
        }

        item.GetComponent<DragItem>().pos = EX.ToVec2(ReadLevel()[index].pos);
        item.GetComponent<DragItem>().ShowTime = EX.ToInt(ReadLevel()[index].showTime);
        // InitItem is called only after every field above has been assigned.
        item.GetComponent<DragItem>().InitItem();
    }

    public int ShowTime
    {
        get
        {
            return showTimes;
        }
        set
        {
            // Every assignment, even of the same value, calls SetLevel and so may spawn a wave or
            // finish the level.
            showTimes = value;
            SetLevel();
        }
    }

    public void ClearRoot()
    {
        // Destroys every child of the background, shape and hole roots so the next enable starts
        // empty.
        for (int i = 0; i < bgRoot.transform.childCount; i++)
        {
            Destroy(EX.GetChild(bgRoot, i));
        }
        for (int i = 0; i < shapeRoot.transform.childCount; i++)
        {
            Destroy(EX.GetChild(shapeRoot, i));
        }
        for (int i = 0; i < holeRoot.transform.childCount; i++)
        {
            Destroy(EX.GetChild(holeRoot, i));
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Runs whenever the panel closes, including after a win and when the pause menu closes and
        // reopens it to rebuild the level.
        ClearRoot();
        Destroy(guide);
    }
}
