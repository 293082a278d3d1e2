/*
 * Main menu button handlers. Each mode button acts only when the zone screen is not showing and
 * survival1 is not active, so taps in those states are ignored; it then logs the press and asks
 * Interface.instance to switch mode. MoreGames reuses ifcOptions' static store link.
 */
using UnityEngine;

public class ifcMainMenu : MonoBehaviour {

    public void Campaign()
    {
        if (!Interface.instance.zoneScreen && !Interface.instance.survival1.active)
        {
            Analytics.MenuButton(Analytics.MenuButtons.Campana);
            Interface.instance.GoZones(true);
        }
    }

    public void Survival()
    {
        if (!Interface.instance.zoneScreen && !Interface.instance.survival1.active)
        {
            Analytics.MenuButton(Analytics.MenuButtons.Endless);
            Interface.instance.Survival();
        }
    }

    public void ZenMode()
    {
        if (!Interface.instance.zoneScreen && !Interface.instance.survival1.active)
        {
            Analytics.MenuButton(Analytics.MenuButtons.ZenMode);
            Interface.instance.ZenMode();
        }
    }

    public void Battle()
    {
        if (!Interface.instance.zoneScreen && !Interface.instance.survival1.active)
        {
            Analytics.MenuButton(Analytics.MenuButtons.Battle);
            Interface.instance.Multiplayer();
        }
    }


    public void MoreGames()
    {
        ifcOptions.SMoreGames();
    }

}
