/*
 * Runs the play screen: it turns mouse drags over the board into GameArea path calls, keeps the
 * connections, coverage, moves and best labels current, and chooses the end dialog. A press starts
 * a coroutine that lasts until the button is released, then finishes the path and checks the
 * result. Closing the perfect or completed dialog, like the next button, moves on to the next
 * unlocked level, or goes back when there is none.
 */
using UnityEngine;
using SmartLocalization;
using System.Collections;
using TMPro;

public class GameScreen : CoreScreen
{
    [SerializeField]
    CoreScreen settingsScreen;

    [SerializeField]
    TextMeshPro headerText;

    [SerializeField]
    TextMeshPro connectionsText;
    [SerializeField]
    TextMeshPro movesText;
    [SerializeField]
    TextMeshPro coverageText;

    [SerializeField]
    GameArea gameArea;

    [SerializeField]
    tk2dSprite pointer;

    [SerializeField]
    CoreButton buttonPrev;
    [SerializeField]
    CoreButton buttonNext;
    [SerializeField]
    CoreButton buttonReset;
    [SerializeField]
    CoreButton buttonSettings;

    [SerializeField]
    CoreDialog completedDialog;
    [SerializeField]
    CoreDialog notcompletedDialog;
    [SerializeField]
    CoreDialog perfectDialog;

    bool condialogshowed;

    protected override void OnAwake()
    {
        base.OnAwake();

        buttonPrev.OnClick += (sender) =>
        {
            OnPrevPressed();
        };

        buttonNext.OnClick += (sender) =>
        {
            OnNextPressed();
        };

        buttonReset.OnClick += (sender) =>
        {
            gameArea.Reset();
            Refresh();
        };

        buttonSettings.OnClick += (sender) =>
        {
            settingsScreen.Show(this);
        };

        perfectDialog.OnStatusChanged += (sender) =>
        {
            // Only the Off state with a Close result advances; other state changes are ignored.
            if (sender.CurrentState == CoreDialog.State.Off && sender.ResultState == CoreDialog.Result.Close)
            {
                OnNextPressed();
            }
        };

        completedDialog.OnStatusChanged += (sender) =>
        {
            if (sender.CurrentState == CoreDialog.State.Off && sender.ResultState == CoreDialog.Result.Close)
            {
                OnNextPressed();
            }
        };
    }

    public void Show(LevelData levelResource)
    {
        pointer.gameObject.SetActive(false);
		
        // Re-entering the level being played keeps its board, while a different or already solved
        // level is rebuilt.
        if (levelResource != gameArea.levelResource || gameArea.isCompleted)
        {
            Init(levelResource);
        }

		base.Show (null);
	}

    protected override void OnShow()
    {
        base.OnShow();

        Refresh();
    }

    void Init(LevelData levelResource)
    {
        headerText.text = LanguageManager.Instance.GetTextValue("level") + " " + levelResource.Number.ToString();
        condialogshowed = false;

        gameArea.Init(levelResource);
        Refresh();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        // No drag starts on a solved board or while dimm is active.
        if(Input.GetMouseButtonDown(0) && !gameArea.isCompleted && !dimm.gameObject.activeSelf)
        {
            StartCoroutine(HandleMouseCoroutine());
        }
    }

    IEnumerator HandleMouseCoroutine()
    {
        Vector3 lastMousePosition = Input.mousePosition;
        RaycastHit hit = new RaycastHit();

        // Takes the point one unit along the camera ray, then casts along +z (−Vector3.back) for
        // 10 units against layer 8 only.
        Ray r = Camera.main.ScreenPointToRay(Input.mousePosition);
        Vector3 pos = r.GetPoint(1);
        if (Physics.Raycast(pos, -Vector3.back, out hit, 10, 1 << 8))
        {
            GameCell cell = hit.transform.GetComponent<GameCell>();
            if (gameArea.CreatePath(cell))
            {
                pointer.gameObject.SetActive(true);
                pointer.transform.position = pos;
                pointer.color = new Color(cell.Color.r, cell.Color.g, cell.Color.b, 0.5f);
            }
        }
        do
        {
            // Raycasts and AddPath run only on frames where the mouse moved, and the pointer is
            // moved in the same step.
            if (lastMousePosition != Input.mousePosition)
            {
                r = Camera.main.ScreenPointToRay(Input.mousePosition);
                pos = pointer.transform.position = r.GetPoint(1);
                if (Physics.Raycast(pos, -Vector3.back, out hit, 10, 1 << 8))
                {
                    GameCell cell = hit.transform.GetComponent<GameCell>();
                    gameArea.AddPath(cell);
                }
            }
            yield return null;
        }
        while (Input.GetMouseButton(0));

        // The loop always runs at least one frame, so a quick click still reaches FinishPath.
        pointer.gameObject.SetActive(false);
        gameArea.FinishPath();
        Refresh();

        if(gameArea.Connections >= gameArea.levelResource.TotalConnections)
        {
            if(gameArea.Coverage >= 100)
            {
                // A negative Best means no record yet; otherwise only fewer moves replace it.
                if(gameArea.levelResource.Best < 0 || gameArea.Moves < gameArea.levelResource.Best)
                {
                    gameArea.levelResource.Best = gameArea.Moves;
                }

                // A perfect solve uses exactly one move per required connection.
                if(gameArea.Moves == gameArea.levelResource.TotalConnections)
                {
                    (perfectDialog as FinalDialog).Show(gameArea.Moves);
                }
                else 
                {
                    (completedDialog as FinalDialog).Show(gameArea.Moves, gameArea.levelResource.TotalConnections);
                }
            }
            else 
            {
                // All links are made but some cells are left uncovered.
                notcompletedDialog.Show();
            }
        }
    }

    void Refresh()
    {
        connectionsText.text = LanguageManager.Instance.GetTextValue( "game.connections" ) + ": " + gameArea.Connections.ToString() + "/" + gameArea.levelResource.TotalConnections.ToString();
        coverageText.text = LanguageManager.Instance.GetTextValue( "game.coverage" ) + ": " + gameArea.Coverage.ToString() + "%";
        movesText.text = LanguageManager.Instance.GetTextValue( "game.moves" ) + ": " + gameArea.Moves.ToString();
        // Best shows "-" while no record exists.
        movesText.text += " " + LanguageManager.Instance.GetTextValue( "game.best" ) + ": " + ((gameArea.levelResource.Best < 0) ? "-" : gameArea.levelResource.Best.ToString());
    }

    void OnPrevPressed()
    {
        if (gameArea.levelResource.Number > 1)
        {
            Init(PlayerData.GetLevelByNumber(gameArea.levelResource.Number - 1));
        }
    }

    /// <summary>
    /// Past the last level, or when the next one is locked, the screen goes back instead.
    /// </summary>
    void OnNextPressed()
    {
        if (gameArea.levelResource.Number < PlayerData.TotalLevels)
        {
            if(LevelScreen.IsUnlockedLevel(gameArea.levelResource.Number + 1))
                Init(PlayerData.GetLevelByNumber(gameArea.levelResource.Number + 1));
            else
                OnBackPressed();
        }
        else
        {
            OnBackPressed();
        }
    }
}
