/*
 * Shows an end-of-level dialog whose text reports the move count, optionally with a second line
 * for the required count, and whose continue button closes it. The button is hidden as showing
 * starts and is shown again only from OnShown.
 */
using UnityEngine;
using SmartLocalization;
using TMPro;

public class FinalDialog : CoreDialog
{
    [SerializeField]
    TextMeshPro movesText;

    [SerializeField]
    CoreButton buttonContinue;

    protected override void OnAwake()
    {
        base.OnAwake();

        // Closing is the dialog's only action; GameScreen reacts to the Close result through the
        // dialog's status event.
        buttonContinue.OnClick += (sender) =>
        {
            Close();
        };
    }

    public override void Show()
    {
        base.Show();

        buttonContinue.Hide();
    }

    public void Show(int moves)
    {
        Show();

        // The localized "dialog.moves" text is a format string with the move count as argument
        // {0}, and it replaces any earlier text.
        movesText.text = string.Format(LanguageManager.Instance.GetTextValue("dialog.moves"), moves);
    }

    public void Show(int moves, int req)
    {
        Show(moves);

        movesText.text += "\n" + string.Format(LanguageManager.Instance.GetTextValue("dialog.req"), req);
    }

    protected override void OnShown()
    {
        base.OnShown();

        buttonContinue.Show(4);
    }
}
