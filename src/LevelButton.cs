/*
 * Level select button that shows its level's number and one of three sprites for the level's
 * state: not completed, completed, or completed and mastered.
 */
using UnityEngine;
using TMPro;

public class LevelButton : CoreButton
{
    public const float SIZE = 180;
    public const float MARGIN = 16;

    public LevelData LevelResource { get; private set; }

    [SerializeField]
    TextMeshPro levelNumber;

    [SerializeField]
    tk2dSprite neprejdeny;
    [SerializeField]
    tk2dSprite prejdeny;
    [SerializeField]
    tk2dSprite medajla;

    public void Init(LevelData levelResource)
    {
        LevelResource = levelResource;

        levelNumber.text = levelResource.Number.ToString();
        Refresh();
    }

    /// <summary>
    /// Exactly one of the three sprites is active afterwards. Mastery is checked only for completed
    /// levels, and Refresh can be called again when the level's state changes.
    /// </summary>
    public void Refresh()
    {
        if(LevelResource.isCompleted)
        {
            if(LevelResource.isMastered)
            {
                neprejdeny.gameObject.SetActive(false);
                prejdeny.gameObject.SetActive(false);
                medajla.gameObject.SetActive(true);
            }
            else 
            {
                neprejdeny.gameObject.SetActive(false);
                prejdeny.gameObject.SetActive(true);
                medajla.gameObject.SetActive(false);
            }
        }
        else 
        {
            neprejdeny.gameObject.SetActive(true);
            prejdeny.gameObject.SetActive(false);
            medajla.gameObject.SetActive(false);
        }
    }
}
