/*
 * Represents one board cell, either empty or holding an avatar spawned from a prefab chosen by its
 * level value. It draws its share of a path: a join point when linked to a previous cell, and a
 * rotated edge sprite toward the next one. An empty cell takes its color from its previous cell,
 * so a whole path shows its avatar's color. GameArea sets PrevCell and Edge as paths change and
 * calls AnimConnection and AnimDisConnection, which run coroutine pulses on the sprites and on the
 * avatar's scale.
 */
using UnityEngine;
using System.Collections;

public class GameCell : MonoBehaviour
{
    [SerializeField]
    tk2dSprite cellSprite;

    [SerializeField]
    tk2dSprite joinPoint;
    [SerializeField]
    tk2dSprite joinEdge;

    [SerializeField]
    Avatar[] avatarsPrefab;

    GameCell prevCell;
    public Avatar avatar;

    /// <summary>
    /// GameArea sizes its path array from this, so path indices equal avatar prefab indices.
    /// </summary>
    public int AvatarsCount { get { return avatarsPrefab.Length; } }
    
    public enum CellType
    {
        Empty = 0,
        Avatar = 1,
    }
    public CellType Type { get; private set; }
    public int AvatarIndex { get; private set; }

    public enum EdgeType
    {
        None = 0,
        Top = 1,
        Right = 2,
        Bottom = 3,
        Left = 4,
    }
    EdgeType edge;

    /// <summary>
    /// Set while a connection animation runs and cleared when the pipe coroutine ends, so
    /// disconnection pulses can't interrupt it.
    /// </summary>
    bool blockDisconectionAnim;

    /// <summary>
    /// Walks the PrevCell chain back to the start of the path: unlinked empty cells are black, and
    /// linked ones take the avatar's color.
    /// </summary>
    public Color Color
    {
        get
        {
            if (Type == CellType.Empty)
            {
                if (prevCell == null)
                {
                    return Color.black;
                }
                else
                {
                    return prevCell.Color;
                }
            }
            else
            {
                return avatar.Color;
            }
        }
    }

    public GameCell PrevCell
    {
        get
        {
            return prevCell;
        }
        set
        {
            // Clearing the old previous cell's Edge hides the edge sprite that pointed at this
            // cell.
            if (prevCell != null)
            {
                prevCell.Edge = EdgeType.None;
            }
            prevCell = value;

            if (Type == CellType.Empty)
            {
                // Avatar cells never toggle the join point here.
                joinPoint.gameObject.SetActive(prevCell != null);
            }

            // Color is read after prevCell changes, so the tint follows the new link; alpha is
            // forced to 1.
            joinPoint.color = joinEdge.color = new Color(Color.r, Color.g, Color.b, 1);
            // The outgoing edge is dropped; GameArea sets it again when the path continues from
            // this cell.
            Edge = EdgeType.None;
        }
    }

    public void Init(int data)
    {
        // Level value 0 makes an empty cell; value n places avatar n−1, so 3 uses
        // avatarsPrefab[2].
        if (data == 0)
        {
            Type = CellType.Empty;
            AvatarIndex = -1;
        }
        else
        {
            Type = CellType.Avatar;
            AvatarIndex = data - 1;
            avatar = Instantiate(avatarsPrefab[AvatarIndex], transform.position, Quaternion.identity);
			avatar.transform.parent = this.transform;
            if (avatar.Mouth != null)
            {
                avatar.Mouth.State = Mouth.StateType.OPEN_CLOSE;
            }
        }

        Reset();
    }

    public void Reset()
    {
        PrevCell = null;
    }

    public EdgeType Edge
    {
        get
        {
            return edge;
        }
        set
        {
            {
                edge = value;

                // Top leaves the edge sprite unrotated, while Right, Bottom and Left turn it −90,
                // 180 and 90 degrees about z.
                switch (edge)
                {
                    case EdgeType.Top:
                        joinEdge.gameObject.SetActive(true);
                        joinEdge.transform.rotation = Quaternion.Euler(0, 0, 0);
                        break;

                    case EdgeType.Right:
                        joinEdge.gameObject.SetActive(true);
                        joinEdge.transform.rotation = Quaternion.Euler(0, 0, -90);
                        break;

                    case EdgeType.Bottom:
                        joinEdge.gameObject.SetActive(true);
                        joinEdge.transform.rotation = Quaternion.Euler(0, 0, 180);
                        break;

                    case EdgeType.Left:
                        joinEdge.gameObject.SetActive(true);
                        joinEdge.transform.rotation = Quaternion.Euler(0, 0, 90);
                        break;

                    case EdgeType.None:
                        joinEdge.gameObject.SetActive(false);
                        break;
                }
            }
        }
    }

    public void AnimConnection()
    {
        blockDisconectionAnim = true;
        // Stopping every coroutine cancels any disconnection pulse already running on this cell
        // before the connection pulse starts.
        StopAllCoroutines();
        StartCoroutine(AnimPipeCoroutine(4, false));
        if (Type != CellType.Empty)
        {
			if(avatar.Mouth)
            	avatar.Mouth.State = Mouth.StateType.CLOSE;
            StartCoroutine(AnimAvatarCoroutine(4));
        }
    }

    public void AnimDisConnection()
    {
        if (!blockDisconectionAnim)
        {
            StartCoroutine(AnimPipeCoroutine(5, false));
            if (Type != CellType.Empty)
            {
				if(avatar.Mouth)
                	avatar.Mouth.State = Mouth.StateType.OPEN_CLOSE;
                StartCoroutine(AnimAvatarCoroutine(5));
            }
        }
    }

    /// <summary>
    /// Cases differ in speed and wave count. Steps of 4·deltaTime last about 0.25 s with a two-lobe
    /// pulse, and steps of 2.666·deltaTime last about 0.375 s with three lobes. Cases 1–4 grow the
    /// sprites and 5–6 shrink them. With col false, as both callers pass, colors stay unchanged.
    /// </summary>
    IEnumerator AnimPipeCoroutine(int anim, bool col)
    {
        // finalColor captures the current tint so it can be restored after a colored flash.
        Color startColor = Color.white, finalColor = joinEdge.color;

        switch (anim)
        {
            //JOIN IN
            case 1:
            case 3:
                for (float t = 0; t <= 1; t += 4 * Time.deltaTime)
                {
                    if (col)
                    {
                        joinPoint.color = joinEdge.color = easeColor(finalColor, startColor, t);
                    }
                    joinEdge.transform.localScale = new Vector3(1 + easePulse(2, 0.5f, t), 1, 1);
                    joinPoint.transform.localScale = Vector3.one + easePulse(2, 0.5f, t) * Vector3.one;
                    yield return null;
                }
                break;

            case 2:
            case 4:
                for (float t = 0; t <= 1; t += 2.666f * Time.deltaTime)
                {
                    if (col)
                    {
                        joinPoint.color = joinEdge.color = easeColor(finalColor, startColor, t);
                    }
                    joinEdge.transform.localScale = new Vector3(1 + easePulse(3, 0.5f, t), 1, 1);
                    joinPoint.transform.localScale = Vector3.one + easePulse(3, 0.5f, t) * Vector3.one;
                    yield return null;
                }
                break;

            //JOIN OUT
            case 5:
                for (float t = 0; t <= 1; t += 4 * Time.deltaTime)
                {
                    if (col)
                    {
                        joinPoint.color = joinEdge.color = easeColor(finalColor, startColor, t);
                    }
                    joinEdge.transform.localScale = new Vector3(1 - easePulse(2, 0.5f, t), 1, 1);
                    joinPoint.transform.localScale = Vector3.one - easePulse(2, 0.5f, t) * Vector3.one;
                    yield return null;
                }
                break;

            case 6:
                for (float t = 0; t <= 1; t += 2.666f * Time.deltaTime)
                {
                    if (col)
                    {
                        joinPoint.color = joinEdge.color = easeColor(finalColor, startColor, t);
                    }
                    joinEdge.transform.localScale = new Vector3(1 - easePulse(3, 0.5f, t), 1, 1);
                    joinPoint.transform.localScale = Vector3.one - easePulse(3, 0.5f, t) * Vector3.one;
                    yield return null;
                }
                break;
        }
        // Whichever case ran, the sprites end at their captured tint and unit scale, and
        // disconnection animations are allowed again.
        joinPoint.color = joinEdge.color = finalColor;
        joinEdge.transform.localScale = joinPoint.transform.localScale = Vector3.one;

        blockDisconectionAnim = false;
    }

    IEnumerator AnimAvatarCoroutine(int anim)
    {
        Vector3 startScale = Vector3.one;
        Vector3 finalScale = Vector3.one * 1.5f;

        switch (anim)
        {
            //JOIN IN
            case 1:
                for (float t = 0; t <= 1; t += 4 * Time.deltaTime)
                {
                    avatar.transform.localScale = Vector3.one + easePulse(2, 0.5f, t) * Vector3.one;
                    yield return null;
                }
                break;
                
            case 2:
                for (float t = 0; t <= 1; t += 2.666f * Time.deltaTime)
                {
                    avatar.transform.localScale = Vector3.one + easePulse(3, 0.5f, t) * Vector3.one; 
                    yield return null;
                }
                break;

            case 3:
                for (float t = 0; t <= 1; t += 4 * Time.deltaTime)
                {
                    EdgeType e = (Edge == EdgeType.None) ? prevCell.Edge : Edge;
                    if (e == EdgeType.Left || e == EdgeType.Right)
                    {
                        avatar.transform.localScale = new Vector3(1 - easePulse(2, 0.5f, t), 1 + easePulse(2, 0.5f, t), 1);
                    }
                    else if (e == EdgeType.Bottom || e == EdgeType.Top)
                    {
                        avatar.transform.localScale = new Vector3(1 + easePulse(2, 0.5f, t), 1 - easePulse(2, 0.5f, t), 1);
                    }
                    yield return null;
                }
                break;

            case 4:
                for (float t = 0; t <= 1; t += 2.666f * Time.deltaTime)
                {
                    // The end avatar has no Edge of its own, so the squash follows the previous
                    // cell's edge, or Left when unlinked. Horizontal links narrow the avatar and
                    // stretch it vertically, and vertical links do the reverse.
                    EdgeType e = (Edge == EdgeType.None) ? (prevCell != null) ? prevCell.Edge : EdgeType.Left : Edge;
                    if (e == EdgeType.Left || e == EdgeType.Right)
                    {
                        avatar.transform.localScale = new Vector3(1 - easePulse(3, 0.5f, t), 1 + easePulse(3, 0.5f, t), 1);
                    }
                    else if (e == EdgeType.Bottom || e == EdgeType.Top)
                    {
                        avatar.transform.localScale = new Vector3(1 + easePulse(3, 0.5f, t), 1 - easePulse(3, 0.5f, t), 1);
                    }
                    yield return null;
                }
                break;

            //JOIN OUT
            case 5:
                for (float t = 0; t <= 1; t += 4 * Time.deltaTime)
                {
                    avatar.transform.localScale = Vector3.one - easePulse(2, 0.5f, t) * Vector3.one;
                    yield return null;
                }
                break;

            case 6:
                for (float t = 0; t <= 1; t += 2.666f * Time.deltaTime)
                {
                    avatar.transform.localScale = Vector3.one - easePulse(3, 0.5f, t) * Vector3.one;
                    yield return null;
                }
                break;
        }
        // The avatar returns to unit scale however the loop ended.
        avatar.transform.localScale = startScale;
    }

    /// <summary>
    /// Damped sine that is zero at value 0 and 1: with f=2 and magnitude 0.5 it gives 0.375 at
    /// value 0.25 and −0.125 at 0.75.
    /// </summary>
    public static float easePulse(int f, float magnitude, float value)
    {
        return magnitude * Mathf.Sin(f * value * Mathf.PI) * (1 - value);
    }

    /// <summary>
    /// Goes from start to final over the first half and back over the second, so values 0.25 and
    /// 0.75 both give the midpoint.
    /// </summary>
    public static Color easeColor(Color start, Color final, float value)
    {
        if (value < 0.5f)
            return Color.Lerp(start, final, value * 2);
        return Color.Lerp(final, start, (value - 0.5f) * 2);
    }
}
