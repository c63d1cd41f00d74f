using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A shape (type 1) or a hole (type 2) of a wave. An item with a dir drifts across the screen; a
/// shape dropped on the hole of its shape and colour takes both away.
/// </summary>
public class DragItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public int type;
    public int shape;
    public int shapeColor;
    public float size = 1;
    public int dir;
    public Vector2 pos;
    public int ShowTime;

    public float speed = 100;
    [Tooltip("How near a hole a shape must be dropped")]
    public float reach = 100;

    bool pausing;
    Vector3 dragStart;

    /// <summary>
    /// shape 1-6 picks the sprite array in Game's order (the Hole arrays for a hole), shapeColor
    /// 1-n the sprite in it.
    /// </summary>
    public void InitItem()
    {
        Game game = UISingleton<Game>.instance;
        Sprite[][] sprites = type == 1
            ? new[] { game.circles, game.triangles, game.rectangle, game.ovals, game.squares, game.pentagons }
            : new[] { game.circlesHole, game.trianglesHole, game.rectangleHole, game.ovalsHole, game.squaresHole, game.pentagonsHole };
        GetComponent<Image>().sprite = sprites[shape - 1][shapeColor - 1];
        transform.localPosition = pos;
        transform.localScale = Vector3.one * size;
    }

    /// <summary>
    /// dir ±1 drifts along X, ±2 along Y; past one edge of the screen it comes in at the other.
    /// </summary>
    void Update()
    {
        if (dir == 0 || pausing)
            return;
        Vector3 p = transform.localPosition;
        float step = (dir > 0 ? speed : -speed) * Time.deltaTime;
        if (dir == 1 || dir == -1)
            p.x = Wrap(p.x + step, Screen.width / 2);
        else
            p.y = Wrap(p.y + step, Screen.height / 2);
        transform.localPosition = p;
    }

    float Wrap(float value, float edge)
    {
        return value > edge ? -edge : value < -edge ? edge : value;
    }

    public void PauseMove()
    {
        pausing = true;
    }

    public void GoOnMove()
    {
        pausing = false;
    }

    /// <summary>
    /// A drag during a hint ends it: the guide goes and play resumes.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (type != 1)
            return;
        dragStart = transform.localPosition;
        Game game = UISingleton<Game>.instance;
        if (game.isMovePausing)
        {
            Destroy(game.guide);
            game.GoOnAllMove();
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (type == 1)
            transform.position = eventData.position;
    }

    /// <summary>
    /// Over the hole of the same shape and colour (the match GetHintPos uses), both leave their
    /// roots at once and are destroyed; once both roots are empty the next wave, or the win, comes.
    /// Dropped elsewhere, the shape goes back.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        if (type != 1)
            return;
        Game game = UISingleton<Game>.instance;
        for (int i = 0; i < game.holeRoot.transform.childCount; i++)
        {
            GameObject hole = game.holeRoot.GetChild(i);
            DragItem item = hole.GetComponent<DragItem>();
            if (item.shape == shape && item.shapeColor == shapeColor && Vector3.Distance(hole.transform.position, eventData.position) < reach)
            {
                transform.SetParent(game.transform);
                hole.transform.SetParent(game.transform);
                Destroy(gameObject);
                Destroy(hole);
                SoundManager.instance.PlayerSound("Right");
                if (game.shapeRoot.transform.childCount == 0 && game.holeRoot.transform.childCount == 0)
                    game.ShowTime++;
                return;
            }
        }
        transform.localPosition = dragStart;
    }
}
