/*
 * Declares game-wide enums for menu state, store, orientation, ad buttons, tank rotation, cannons,
 * mobs, server region, shapes, sorting, image sizes, upgrades and buffs; none of them holds data.
 */
using UnityEngine;

public enum WhichGuiIsOpen { Between, CanQuit, Settings_Gui, AIDifficulty, InApp_Gui, Game_Gui, ShopSelect_Gui, Shop_Gui, ShopUnlock_Gui, UpgradeStats_Gui, Tutorial_Gui };
public enum App_Stores { Amazon, Google, IOS, Debug };
public enum Orientation { Portrait, Landscape };
public enum LastPressed_AdButton { EarnConsumable, Revive };


public enum RotateType { TANK_FULL, CANNON, ROLLING};
public enum ServerRegion { USA, EU };
public enum Shapes { Cube, Pyramid, IcoSphere};
public enum CannonType { NORMAL_CANNONS, NO_CANNONS, MOB_GENERATING_CANNONS}
public enum MobType { TRIANGLE, SQUARE }
public enum SortOrder {Ascending, Descending}
public enum Resolutions { Icon, Icon512, Icon312x390, Feature, Android, iPhone_OLD, iPhone, iPad }
public enum ScaleMethod { Point, Bilinear}


[System.Serializable]
public enum UpgradeType
{
    /// <summary>
    /// Declaration order fixes each member's integer value, from MAX_HEALTH as 0 to PENETRATION as
    /// 7, so reordering changes what any stored or cast integer maps to.
    /// </summary>
    MAX_HEALTH,
    HEALTH_REGEN,
    BODY_DAMAGE,
    BULLET_SPEED,
    BULLET_DAMAGE,
    RELOAD,
    MOVEMENT_SPEED,
    PENETRATION
}
public enum BuffType { NONE, DAMAGE, HEALTH, SPEED, HEAL}
