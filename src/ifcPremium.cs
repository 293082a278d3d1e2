using System;
using UnityEngine.Purchasing;

// Scene sets: buyLabel (LocalizedText on the buy button); static labels "screens" 5 (offer), 13 (close button).
/// <summary>
/// Premium offer with the store's price; the buy button asks the store for the premium product.
/// </summary>
public class ifcPremium : PopUp
{
    public enum PremiumOrigin
    {
        PremiumIcon,
        Campaign,
        GameOverCampaignForced
    }

    /// <summary>
    /// Set by Game2 when a level ends where an interstitial may come; PopupResult clears it.
    /// </summary>
    public static bool interstitial;

    public LocalizedText buyLabel;

    Action onClose;

    /// <summary>
    /// A forced offer counts as today's daily offer (PopupResult.PremShown), so it comes once a day.
    /// </summary>
    public void Show(Action _onClose, PremiumOrigin _origin, bool _forced = false)
    {
        onClose = _onClose;
        if (_forced)
        {
            PopupResult.PremShown();
        }

        maxTimeTransition = 1f;
        maxTimeTransitionExit = 0.5f;

        Product product;
        string price = Purchases.products != null && Purchases.products.TryGetValue(Purchases.premiumSKU, out product) ? product.metadata.localizedPriceString : "?";
        buyLabel.Set(Localization.GetText("screens", 6).Replace("{0}", price));

        base.Show();
    }

    public void Buy()
    {
        MelvovexAudio.WEvent("click_positive", 0, 1, 1);
        Purchases.instance.TryPurchase(Purchases.premiumSKU);
    }

    /// <summary>
    /// Closes the offer once premium is bought.
    /// </summary>
    public void HidePurchase()
    {
        Hide();
    }

    public void Back()
    {
        MelvovexAudio.WEvent("click_negative", 0, 1, 1);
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
