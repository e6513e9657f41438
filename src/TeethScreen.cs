/*
 * Screen that owns a HUD, a map overlay and an optional help menu, adds and removes their controls
 * as the screen is activated and deactivated, and updates them each frame. Activation arms a
 * one-unit timer. When Update counts it below 0, the map opens and, if game.FREE_VERSION is set,
 * help opens after it.
 */
using UnityEngine;

public class TeethScreen : GameScreen
{
    public HelpMenu theHelp;
    public HUD theHUD = new HUD();
    public MapOverlay theMap = new MapOverlay();
    /// <summary>
    /// Countdown before the map opens; any negative value means idle.
    /// </summary>
    public float openMapTimer = -1f;

    public void AddControls()
    {
        this.theHUD.AddControls();
    }

    public void RemoveControls()
    {
        this.theHUD.RemoveControls();
        this.theMap.RemoveControls();
    }

    public void OpenHelp()
    {
        // A help already open goes first, so its controls do not stay on screen.
        this.CloseHelp();
        this.theHelp = new HelpMenu();
    }

    public void CloseHelp()
    {
        if (this.theHelp != null)
        {
            this.theHelp.RemoveControls();
            this.theHelp = null;
        }
    }

    public void OpenMap()
    {
        this.theMap.AddControls();
        this.theHUD.SlideOffNav();
        this.theHUD.SlideOffDet();
        // Help is closed through game.mainScreen. Update opens help only after OpenMap, so this
        // close cannot undo it when game.mainScreen is this screen.
        game.mainScreen.CloseHelp();
        this.theHUD.ChangeBottomHUDType(HUD.BOTTOM_HUD_WIDE);
    }

    public void CloseMap()
    {
        this.theMap.RemoveControls();
        this.theHUD.ChangeBottomHUDType(HUD.BOTTOM_HUD_NAV);
    }

    public override void OnActivate()
    {

        this.AddControls();
        this.openMapTimer = 1f;
        base.OnActivate();
    }

    public override void OnDeactivate()
    {
        this.RemoveControls();
        this.CloseHelp();
        base.OnDeactivate();
    }

    public override bool Update(float elapsed)
    {
        this.theHUD.Update(elapsed);
        this.theMap.Update(elapsed);
        if (this.theHelp != null)
        {
            this.theHelp.Update(elapsed);
        }
        // Escape first slides both HUD panels off; it quits only when both are already off.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (this.theHUD.navOff && this.theHUD.detOff)
            {
                Application.Quit();
            }
            else
            {
                this.theHUD.SlideOffDet();
                this.theHUD.SlideOffNav();
            }
        }
        if (this.openMapTimer >= 0f)
        {
            this.openMapTimer -= elapsed;
            if (this.openMapTimer < 0f)
            {
                this.OpenMap();
                this.openMapTimer = -1f;
                if (game.FREE_VERSION)
                {
                    this.OpenHelp();
                }
            }
        }
        return base.Update(elapsed);
    }
}
