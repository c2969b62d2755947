/*
 * An options screen for the game's mod menu. It holds three saved settings: the point toggle, the
 * shock toggle and an effect type, 0 for thud and 1 for explode. The constructor binds these, and
 * the plug-in's hooks read them directly. Button clicks change a value and set confChanged; the
 * next Update then shows the matching on/off images and description labels, saves the config and
 * clears the flag. Initialize sets the flag itself, so the first Update shows the saved state.
 */
using System.Linq;
using Menu.Remix;
using Menu.Remix.MixedUI;
using UnityEngine;

namespace ScavThudReforged;

public class ThudMenu : OptionInterface
{

    // Things
    public Configurable<bool> PointerConf;
    public Configurable<bool> ShockConf;
    public Configurable<int> ThudType;

    //UI
    OpSimpleButton pointBtn;
    OpSimpleButton shockBtn;

    OpImage pointImgOff;
    OpImage pointImgOn;

    OpImage shockImgOff;
    OpImage shockImgOn;

    OpLabel pointThudDesc;
    OpLabel shockThudDesc;
    OpLabel pointExplodeDesc;
    OpLabel shockExplodeDesc;

    /// <summary>
    /// Dirty flag, so images are updated and the config saved once per change rather than every
    /// frame.
    /// </summary>
    bool confChanged;


    public ThudMenu()
    {
        // Bound in the constructor, so values exist before the menu is ever opened; both toggles
        // default to off, so nothing happens until a player enables them.
        PointerConf = config.Bind("PointThud", false);
        ShockConf = config.Bind("ShockThud", false);

        //0=thud,1=explode
        ThudType = config.Bind("ThudType", 0, new ConfigAcceptableRange<int>(0, 1));
    }

    public override void Initialize()
    {
        base.Initialize();

        Tabs = new OpTab[1];
        Tabs[0] = new OpTab(this);
        var topText = new OpLabel(new Vector2(300, 575), Vector2.one, "Pick your poison...", FLabelAlignment.Center, true);

        #region Point

        // 420 - 110 = 310, so the point button sits right of the shock button at x 20. Both images
        // sit 103 units in from their button's left edge: 310 + 103 = 413 and 20 + 103 = 123.
        pointBtn = new OpSimpleButton(new Vector2(420 - 110, 400), new Vector2(270, 70), "");
        pointBtn.OnClick += PointBtnHook;

        shockBtn = new OpSimpleButton(new Vector2(20, 400), new Vector2(270, 70), "");
        shockBtn.OnClick += ShockBtnHook;

        // On and off images share one position; Update shows exactly one of each pair.
        pointImgOff = new OpImage(new Vector2(413, 403), CustomImage.GetEmbedded("pointNormal"));
        pointImgOn = new OpImage(new Vector2(413, 403), CustomImage.GetEmbedded("pointThud"));

        shockImgOff = new OpImage(new Vector2(123, 403), CustomImage.GetEmbedded("shockNormal"));
        shockImgOn = new OpImage(new Vector2(123, 403), CustomImage.GetEmbedded("shockThud"));


        // Thud and explode labels overlap in pairs; ThudType picks which pair is visible.
        pointThudDesc = new OpLabel(new Vector2(445, 370), new Vector2(1, 1),
            "When a scavenger points at something,\n a thud emanates the point.");

        shockThudDesc = new OpLabel(new Vector2(155, 370), new Vector2(1, 1),
            "When a scavenger is startled by something,\n a thud emanates from the scav");

        pointExplodeDesc = new OpLabel(new Vector2(445, 370), new Vector2(1, 1),
            "When a scavenger points at something,\n Explodes the point.");

        shockExplodeDesc = new OpLabel(new Vector2(155, 370), new Vector2(1, 1),
            "When a scavenger is startled by something,\n The scavenger explodes");

        // Set at once, so the correct labels appear even before the first Update.
        switch (ThudType.Value)
        {
            case 0:
                pointExplodeDesc.Hide();
                shockExplodeDesc.Hide();
                pointThudDesc.Show();
                shockThudDesc.Show();
                break;
            case 1:
                pointThudDesc.Hide();
                shockThudDesc.Hide();
                pointExplodeDesc.Show();
                shockExplodeDesc.Show();
                break;
        }

        #endregion

        #region ThudType

        // 428 - 30 = 398 puts the Thud button on the right, matching the point column.
        var thudBtnThud = new OpSimpleButton(new Vector2(428 - 30, 320), new Vector2(120, 1), "Thud");
        thudBtnThud.OnClick += ThudTypeThud;
        var thudBtnExplode =
            new OpSimpleButton(new Vector2(108, 320), new Vector2(120, 1), "Explode");
        thudBtnExplode.OnClick += ThudTypeExplode;

        #endregion

        var finalText = new OpLabel(new Vector2(10, 30), new(1, 1),
            "Thanks to:\n" +
            "Marlow (for epically epicly epic art)\n" +
            "Quillon (for the ideas game x2)\n" +
            "This mod saves config automatically", FLabelAlignment.Left);


        Tabs[0].AddItems(
            topText,
            pointBtn, pointImgOff, pointImgOn,
            shockBtn, shockImgOff, shockImgOn,
            finalText,
            pointThudDesc, shockThudDesc,
            pointExplodeDesc, shockExplodeDesc,
            thudBtnThud, thudBtnExplode
        );

        // Makes the first Update apply the saved toggles to the images and save.
        confChanged = true;
    }

    #region Thud type

    /// <summary>
    /// Plays the mod's own thud as a preview of the chosen effect.
    /// </summary>
    void ThudTypeThud(UIfocusable trigger)
    {
        ThudType.Value = 0;
        trigger.PlaySound(SoundExtend.scavThudding);
        confChanged = true;
    }

    void ThudTypeExplode(UIfocusable trigger)
    {
        ThudType.Value = 1;
        // The explode option previews with the game's bomb sound.
        trigger.PlaySound(SoundID.Bomb_Explode);
        confChanged = true;
    }

    #endregion

    #region Shock

    /// <summary>
    /// Only flips the value; Update swaps the images on the next frame.
    /// </summary>
    void ShockBtnHook(UIfocusable trigger)
    {
        ShockConf.Value = !ShockConf.Value;
        confChanged = true;
    }

    #endregion

    #region Point

    void PointBtnHook(UIfocusable trigger)
    {
        PointerConf.Value = !PointerConf.Value;
        confChanged = true;
    }

    #endregion

    public override void Update()
    {
        base.Update();

        if (!confChanged) return;

        if (PointerConf.Value)
        {
            // Each First finds the item that is this field, so the field must have been added to
            // the tab in Initialize; otherwise First throws.
            Tabs[0].items.First(e => e == pointImgOn).Show();
            Tabs[0].items.First(e => e == pointImgOff).Hide();
        }
        else
        {
            Tabs[0].items.First(e => e == pointImgOn).Hide();
            Tabs[0].items.First(e => e == pointImgOff).Show();
        }

        if (ShockConf.Value)
        {
            Tabs[0].items.First(e => e == shockImgOn).Show();
            Tabs[0].items.First(e => e == shockImgOff).Hide();
        }
        else
        {
            Tabs[0].items.First(e => e == shockImgOn).Hide();
            Tabs[0].items.First(e => e == shockImgOff).Show();
        }


        switch (ThudType.Value)
        {
            case 0:
                pointExplodeDesc.Hide();
                shockExplodeDesc.Hide();
                pointThudDesc.Show();
                shockThudDesc.Show();
                break;
            case 1:
                pointThudDesc.Hide();
                shockThudDesc.Hide();
                pointExplodeDesc.Show();
                shockExplodeDesc.Show();
                break;
        }

        // Saving after every change keeps settings without an apply step, as the credit text tells
        // players.
        ConfigConnector.SaveConfig(false);
        confChanged = false;
    }
}

/// <summary>
/// Holds the mod's custom sound ID. It is null until RegisterValues runs, and null again after
/// UnregisterValues.
/// </summary>
public static class SoundExtend
{
    public static SoundID scavThudding;

    public static void RegisterValues()
    {
        // The true argument registers the new entry with the game's sound list.
        scavThudding = new SoundID("scavThudding", true);
    }

    public static void UnregisterValues()
    {
        // The null check makes repeat calls, or a call before registering, do nothing.
        if (scavThudding != null)
        {
            scavThudding.Unregister();
            scavThudding = null;
        }
    }
}
