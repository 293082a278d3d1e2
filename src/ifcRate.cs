using System;
using UnityEngine;

// Scene sets: nothing beyond the PopUp; static labels "screens" 7 (message), 8 (rate button), 9 (later button).
/// <summary>
/// Rate dialog: rating opens the store page and remembers it (Options.rateDone).
/// </summary>
public class ifcRate : PopUp
{
    public enum RateType
    {
        Forzado,
        Opciones
    }

    Action onClose;

    /// <summary>
    /// A forced prompt is skipped once the player has rated.
    /// </summary>
    public void Show(Action _onClose, RateType _type)
    {
        onClose = _onClose;
        if (_type == RateType.Forzado)
        {
            PopupResult.enteredRate = true;
            if (Options.rateDone.content)
            {
                if (_onClose != null)
                {
                    _onClose();
                }
                return;
            }
        }

        maxTimeTransition = 1f;
        maxTimeTransitionExit = 0.5f;
        base.Show();
    }

    public void Rate()
    {
        MelvovexAudio.WEvent("click_positive", 0, 1, 1);
        Application.OpenURL(ifcOptions.rateWeb);
        Options.rateDone.SetValue(true);
        Close();
    }

    public void Back()
    {
        MelvovexAudio.WEvent("click_negative", 0, 1, 1);
        Close();
    }

    void Close()
    {
        Hide();
        if (onClose != null)
        {
            onClose();
        }
    }

    public override void ClickedVeil()
    {
        Back();
    }
}
