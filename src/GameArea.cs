/*
 * Builds a square board of cells from level data and keeps one path of cells per avatar prefab,
 * indexed by AvatarIndex. A drag calls CreatePath once on press, AddPath for each cell passed
 * over, and FinishPath on release. currentPath holds the path being drawn between those calls and
 * is null otherwise. AddPath relinks crossed paths only visually, while FinishPath actually cuts
 * the other paths and counts moves. Recalculate then derives Connections and Coverage, which
 * isCompleted compares with the level's targets.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameArea : MonoBehaviour
{
    public delegate void OnCompletedEventHandler(GameArea sender);
    public event OnCompletedEventHandler OnCompleted;

    [SerializeField]
    GameCell cellPrefab;

    [SerializeField]
    protected AudioClip[] disconnectSound;

    [SerializeField]
    protected AudioClip[] dragPipeSound;

    List<GameCell> cells = new List<GameCell>();

    /// <summary>
    /// One list per avatar prefab, indexed by AvatarIndex; each list holds cells in drag order from
    /// the avatar where drawing started.
    /// </summary>
    List<GameCell>[] paths;   

    /// <summary>
    /// The path of the previous finished drag, compared by reference in FinishPath to decide
    /// whether a new move began.
    /// </summary>
    List<GameCell> lastPath;
    List<GameCell> currentPath;

    public LevelData levelResource { get; private set; }
    public int Connections { get; private set; }
    public int Coverage { get; private set; }
    public int Moves { get; private set; }
    public bool isCompleted { get { return Connections >= levelResource.TotalConnections && Coverage >= 100; } }

    /// <summary>
    /// Time of the last throttled avatar sound; further sounds within 0.4 s of it are skipped.
    /// </summary>
    float lastPlaySoundTime;

    public void Init(LevelData levelResource)
    {
        foreach (GameCell cell in cells)
        {
            Destroy(cell.gameObject);
        }
        cells.Clear();

        transform.localScale = Vector3.one;

        // Cells are laid out 207 units apart, centred on this transform, with row 0 at the top.
        // The scale is reset first so these positions are in unscaled units.
        Rect rect = new Rect(0, 0, 207, 207);

        Vector3 pos = Vector3.zero;
        // Example: Size 5 puts the first row 414 units above the centre (5·207/2 − 103.5), and
        // each next row sits 207 lower.
        pos.y = transform.position.y + (levelResource.Size * rect.height / 2) - rect.height / 2;
        for (int i = 0; i < levelResource.Size; i++)
        {
            pos.x = transform.position.x - (levelResource.Size * rect.width / 2) + rect.width / 2;
            for (int k = 0; k < levelResource.Size; k++)
            {
                GameCell cell = Instantiate(cellPrefab, pos, Quaternion.identity);
                // Cells are stored row-major, so index i·Size+k is row i, column k; GetSide relies
                // on this order.
                cell.name = "cell" + (i * levelResource.Size + k).ToString();
                cell.Init(levelResource.CellsData[i * levelResource.Size + k]);
                cell.transform.parent = transform;

                cells.Add(cell);

                pos.x += rect.width;
            }
            pos.y -= rect.height;
        }

        this.levelResource = levelResource;

        Reset();

        // Integer division first, then float scaling. Size 5 gives 216/216 = 1, Size 6 gives
        // 180/216 ≈ 0.83, and Size 7 gives 154/216 ≈ 0.71, keeping the board about 1035 units
        // wide.
        int scale = 1080 / levelResource.Size;
        transform.localScale = Vector3.one * scale / 216;
    }

    public void Reset()
    {
        // New lists replace the old ones, so lastPath matches none of them and the first drag
        // after a reset counts as a move.
        paths = new List<GameCell>[cellPrefab.AvatarsCount];
        for (int i = 0; i < paths.Length; i++)
        {
            paths[i] = new List<GameCell>();
        }

        for (int i = 0; i < cells.Count; i++)
        {
            cells[i].Reset();
        }

        Moves = 0;

        Recalculate();
    }

    public bool CreatePath(GameCell cell)
    {
        // Pressing an empty cell resumes the path that already passes through it, cut back to that
        // cell. An empty cell on no path returns false and leaves currentPath unchanged.
        if (cell.Type == GameCell.CellType.Empty)
        {
            foreach (List<GameCell> path in paths)
            {
                if (path.Contains(cell))
                {
                    currentPath = path;
                    foreach (GameCell c in path)
                    {
                        // A path counts as connected when it starts at an avatar and ends on a
                        // cell with the same AvatarIndex. Empty cells have index -1, so an open
                        // path never matches and its cells don't animate.
                        if (path[0].Type == GameCell.CellType.Avatar && path[0].AvatarIndex == path[path.Count - 1].AvatarIndex)
                        {
                            c.AnimDisConnection();
                        }
                    }

                    // Example: path A,B,C,D pressed at B keeps A,B and unlinks C and D.
                    int idx = path.IndexOf(cell) + 1;
                    for (int i = idx; i < path.Count; i++)
                    {
                        path[i].PrevCell = null;
                    }
                    path.RemoveRange(idx, path.Count - idx);

                    if(path[0].Type == GameCell.CellType.Avatar)
                    {
						if(path[0].avatar.Mouth != null)
                        	path[0].avatar.Mouth.State = Mouth.StateType.CLOSE_OPEN;
                        if (Time.realtimeSinceStartup > lastPlaySoundTime + 0.4f)
                        {
                            CoreAudio.PlaySound(path[0].avatar.clickSound);
                            lastPlaySoundTime = Time.realtimeSinceStartup;
                        }
                    }

                    return true;
                }
            }
        }
        else
        {
            // Pressing an avatar restarts that avatar's path from scratch, holding only the
            // pressed cell.
            currentPath = paths[cell.AvatarIndex];
            foreach (GameCell c in currentPath)
            {
                // Count > 1 keeps a lone avatar, which is both first and last, from being treated
                // as connected.
                if (currentPath.Count > 1 && currentPath[0].Type == GameCell.CellType.Avatar && currentPath[0].AvatarIndex == currentPath[currentPath.Count - 1].AvatarIndex)
                {
                    c.AnimDisConnection();
                }
                c.PrevCell = null;
            }
            currentPath.Clear();

            currentPath.Add(cell);

            if (cell.avatar.Mouth != null)
                cell.avatar.Mouth.State = Mouth.StateType.CLOSE_OPEN;
            if (Time.realtimeSinceStartup > lastPlaySoundTime + 0.4f)
            {
                CoreAudio.PlaySound(cell.avatar.clickSound);
                lastPlaySoundTime = Time.realtimeSinceStartup;
            }

            return true;
        }
        return false;
    }

    public bool AddPath(GameCell cell)
    {
        bool accepted = false;

        // After FinishPath, currentPath stays null until CreatePath succeeds, so a drag that began
        // on an unused empty cell adds nothing.
        if (currentPath != null && currentPath.Count > 0)
        {
            if(currentPath.Contains(cell))
            {
                // Moving back over an earlier cell of the path trims everything after it. Hovering
                // over the tail changes nothing but still counts as accepted.
                if(currentPath[currentPath.Count - 1] != cell)
                {
                    int idx = currentPath.IndexOf(cell) + 1;
                    for (int i = idx; i < currentPath.Count; i++)
                    {
                        currentPath[i].PrevCell = null;
                    }
                    currentPath.RemoveRange(idx, currentPath.Count - idx);

                    // The sound index is path length minus one, clamped to the last clip: with 4
                    // clips, a 3-cell path plays clip 2 and a 9-cell path plays clip 3.
                    int sound = currentPath.Count - 1 < dragPipeSound.Length ? currentPath.Count - 1 : dragPipeSound.Length - 1;
                    CoreAudio.PlaySound(dragPipeSound[sound]);
                }
                accepted = true;
            }

            // Relinks each path's cells from its start up to the first cell now in currentPath.
            // Cells that a trimmed currentPath released then show the other path's links again.
            foreach (List<GameCell> path in paths)
            {
                for (int i = 1; i < path.Count; i++)
                {
                    if (currentPath.Contains(path[i]))
                    {
                        break;
                    }
                    path[i].PrevCell = path[i - 1];
                    path[i - 1].Edge = GetSide(path[i - 1], path[i]);
                }
            }            

            // Extension needs an empty cell or an avatar matching the start. The tail must still
            // be empty or be the lone start avatar, so a path stops once it reaches an avatar. The
            // tail itself yields side None, so it is never added twice.
            if (cell.Type == GameCell.CellType.Empty || cell.AvatarIndex == currentPath[0].AvatarIndex)
            {
                if (currentPath[currentPath.Count - 1].Type == GameCell.CellType.Empty || currentPath.Count == 1)
                {
                    GameCell.EdgeType side = GetSide(currentPath[currentPath.Count - 1], cell);
                    if (side != GameCell.EdgeType.None)
                    {
                        foreach (List<GameCell> path in paths)
                        {
                            if (path.Contains(cell))
                            {
                                // Other paths through the cell are only unlinked visually from the
                                // cell onward. Their lists are cut in FinishPath, which lets the
                                // drag retreat and restore them.
                                int idx = path.IndexOf(cell) + 1;
                                for (int i = idx; i < path.Count; i++)
                                {
                                    if (!currentPath.Contains(path[i]))
                                    {
                                        path[i].PrevCell = null;
                                    }
                                }
                            }
                        }
                        
                        // PrevCell is set before the tail's Edge because the setter clears the
                        // edge of the cell's old previous cell, which may be this same tail.
                        cell.PrevCell = currentPath[currentPath.Count - 1];
                        currentPath[currentPath.Count - 1].Edge = side;
                        currentPath.Add(cell);

                        int sound = currentPath.Count - 1 < dragPipeSound.Length ? currentPath.Count - 1 : dragPipeSound.Length - 1;
                        CoreAudio.PlaySound(dragPipeSound[sound]);

                        accepted = true;
                    }
                }
            }
        }

        return accepted;
    }

    /// <summary>
    /// Returns the side of last that faces cell, using row-major indices. The modulo checks stop a
    /// row wrap: on Size 5, indices 5 and 4 are consecutive but lie in different rows, so the
    /// result is None.
    /// </summary>
    GameCell.EdgeType GetSide(GameCell last, GameCell cell)
    {
        int indexLast = cells.IndexOf(last);
        int indexCell = cells.IndexOf(cell);

        if (indexLast - indexCell == 1 && indexLast % levelResource.Size != 0)
        {
            return GameCell.EdgeType.Left;
        }
        else if (indexLast - indexCell == -1 && indexCell % levelResource.Size != 0)
        {
            return GameCell.EdgeType.Right;
        }
        else if (indexLast - indexCell == levelResource.Size)
        {
            return GameCell.EdgeType.Top;
        }
        else if (indexLast - indexCell == -levelResource.Size)
        {
            return GameCell.EdgeType.Bottom;
        }
        return GameCell.EdgeType.None;
    }

    public void FinishPath()
    {
        if (currentPath != null)
        {
            // Only a drag on a different path from the last one adds a move, so reshaping the same
            // path over several drags counts once.
            if (lastPath == null || lastPath != currentPath)
            {
                Moves++;
                lastPath = currentPath;
            }

            // The outer loop runs over all paths and the inner loop over the finished path's
            // cells. Another path holding one of those cells is cut from that cell onward, and the
            // finished path itself is animated or sounded once per cell.
            foreach (List<GameCell> path in paths)
            {
                foreach (GameCell c in currentPath)
                {
                    if (path != currentPath)
                    {
                        if (path.Contains(c))
                        {
                            foreach (GameCell cc in path)
                            {
                                if (path.Count > 1 && path[0].Type == GameCell.CellType.Avatar && path[0].AvatarIndex == path[path.Count - 1].AvatarIndex)
                                {
                                    cc.AnimDisConnection();
                                }
                            }

                            int idx = path.IndexOf(c);
                            path.RemoveRange(idx, path.Count - idx);
                        }
                    }
                    else 
                    {
                        if (path.Count > 1 && path[0].Type == GameCell.CellType.Avatar && path[0].AvatarIndex == path[path.Count - 1].AvatarIndex)
                        {
                            // Only an avatar with no PrevCell, which is the start of the path,
                            // plays the connect sound; the end avatar is linked.
                            if (c.Type != GameCell.CellType.Empty && c.PrevCell == null)
                            {
                                CoreAudio.PlaySound(c.avatar.connectSound);
                            }
                            c.AnimConnection();
                        }
                        else if (c.Type == GameCell.CellType.Avatar)
                        {
							if(c.avatar.Mouth != null)
                            	c.avatar.Mouth.State = Mouth.StateType.OPEN_CLOSE;
                            if (Time.realtimeSinceStartup > lastPlaySoundTime + 0.4f)
                            {
                                lastPlaySoundTime = Time.realtimeSinceStartup;
                                CoreAudio.PlaySound(disconnectSound[Random.Range(0, disconnectSound.Length)]);
                            }
                        }
                    }
                }
            }
        }
        currentPath = null;
        Recalculate();
    }

    void Recalculate()
    {
        Connections = 0;
        int usedcells = 0;
        foreach (List<GameCell> path in paths)
        {
            foreach (GameCell c in path)
            {
                usedcells++;
            }
            // Counts paths of two or more cells with avatars at both ends; AddPath only lets a
            // path end on an avatar matching its start.
            if (path.Count > 1 && path[0].Type == GameCell.CellType.Avatar && path[path.Count - 1].Type == GameCell.CellType.Avatar)
            {
                Connections++;
            }
        }
        // Integer percentage, truncated: 24 used cells of 25 gives 96, so 100 needs as many path
        // cells as board cells.
        Coverage = usedcells * 100 / cells.Count;
    }
}
