/*
 * Gathers the multiplayer protocol's identifiers as const strings: message names grouped by the
 * side that sends them, plus the nested Params class that names the keys inside message payloads.
 * A message is identified by the string value, not by the field name.
 */
using UnityEngine;

public static class DataTypes
{
    // Messages sent by the server
    public const string SERVER_ALLOW_CONNECTION         = "SERVER.ALLOW.CONNECTION";
    public const string SERVER_SPAWN_DIAMONDS           = "SERVER.SPAWN.DIAMONDS";
    public const string SERVER_CHANGE_DIAMOND           = "SERVER.CHANGE.DIAMOND";
    public const string SERVER_SPAWN_SHAPE              = "SERVER.SPAWN.SHAPE";
    public const string SERVER_CHANGE_SHAPE             = "SERVER.CHANGE.SHAPE";
    public const string SERVER_CHANGE_SHAPE_HEALTH      = "SERVER.CHANGE.SHAPE.HEALTH";
    public const string SERVER_PLAYER_ID                = "SERVER.PLAYER.ID";
    public const string SERVER_USER_JOINED              = "SERVER.USER.JOINED";
    public const string SERVER_USER_LEFT                = "SERVER.USER.LEFT";
    /// <summary>
    /// ENEMIE is spelled this way inside the value itself, so renaming it changes the message name
    /// that is sent or matched.
    /// </summary>
    public const string SERVER_UPDATE_ENEMIE_POSITION   = "SERVER.UPDATE.ENEMIE_POSITION";
    public const string SERVER_UPDATE_ENEMIE_INFO       = "SERVER.UPDATE.ENEMIE_INFO";
    public const string SERVER_SPAWN_BULLET             = "SERVER.SPAWN.BULLET";
    public const string SERVER_RECEIVE_DAMAGE           = "SERVER.RECEIVE.DAMAGE";
    public const string SERVER_ENEMY_DIED               = "SERVER.ENEMY.DIED";
    public const string SERVER_ENEMY_UPGRADE            = "SERVER.ENEMY.UPGRADE";
    public const string SERVER_ENEMY_BUFF               = "SERVER.ENEMY.BUFF";
    public const string SERVER_ENEMY_SPAWN_MOB          = "SERVER.ENEMY.SPAWN.MOB";
    public const string SERVER_ENEMY_UPDATE_MOB_TARGET  = "SERVER.ENEMY.UPDATE.MOB.TARGET";
    public const string SERVER_ENEMY_STOP_SHOOTING_MOBS = "SERVER.ENEMY.STOP.SHOOTING.MOBS";
    public const string SERVER_DISABLE_BULLET           = "SERVER.DISABLE.BULLET";
    /// <summary>
    /// The field name says GET but the value says GOT; code refers to the field, while the value is
    /// what travels.
    /// </summary>
    public const string SERVER_USER_GET_DIAMOND         = "SERVER.USER.GOT.DIAMOND";
    public const string SERVER_USER_EARN_EXP            = "SERVER.USER.EARN.EXP";
    public const string SERVER_ENEMY_RESPAWN            = "SERVER.ENEMY.RESPAWN";

    // Messages sent by the client
    public const string CLIENT_VALIDATE                 = "CLIENT.VALIDATE";
    public const string CLIENT_JOINED                   = "CLIENT.JOINED";
    public const string CLIENT_NAME                     = "CLIENT.NAME";
    public const string CLIENT_BODY                     = "CLIENT.BODY";
    public const string CLIENT_UPDATE_PLAYER_POSITION   = "CLIENT.UPDATE_PLAYER_POSITION";
    public const string CLIENT_UPDATE_PLAYER_INFO       = "CLIENT.UPDATE_PLAYER_INFO";
    public const string CLIENT_SPAWN_BULLET             = "CLIENT.SPAWN_BULLET";
    public const string CLIENT_SHOOT_ENEMY              = "CLIENT.SHOOT_ENEMY";
    public const string CLIENT_DIED                     = "CLIENT.DIED";
    public const string CLIENT_UPGRADE                  = "CLIENT.UPGRADE";
    public const string CLIENT_BUFF                     = "CLIENT.BUFF";
    public const string CLIENT_SPAWN_MOB                = "CLIENT.SPAWN_MOB";
    public const string CLIENT_UPDATE_MOB_TARGET        = "CLIENT.UPDATE_MOB_TARGET";
    public const string CLIENT_STOP_SHOOTING_MOBS       = "CLIENT.STOP_SHOOTING_MOBS";
    public const string CLIENT_BULLET_HIT_BULLET        = "CLIENT.BULLET_HIT_BULLET";
    public const string CLIENT_CRASH_ENEMY              = "CLIENT.CRASH_ENEMY";
    public const string CLIENT_DISABLE_BULLET           = "CLIENT.DISABLE_BULLET";
    public const string CLIENT_HIT_DIAMOND              = "CLIENT.HIT_DIAMOND";
    public const string CLIENT_HIT_SHAPE                = "CLIENT.HIT_SHAPE";
    public const string CLIENT_RESPAWN                  = "CLIENT.RESPAWN";

    // Parameter keys carried by the messages
    public static class Params
    {
        /// <summary>
        /// These keys name fields inside a message's payload, not messages themselves.
        /// </summary>
        public const string ERROR_CODE      = "ERROR.CODE";
        public const string VERSION         = "VERSION";
        public const string STORE           = "STORE";
        public const string STARS           = "STARS";
        public const string SHAPE_TYPE      = "SHAPE.TYPE";
        /// <summary>
        /// OWNER_ID, SENDER_ID and RECEIVER_ID are separate keys, so one message can name several
        /// players at once.
        /// </summary>
        public const string OWNER_ID        = "OWNER.ID";
        public const string SENDER_ID       = "SENDER.ID";
        public const string RECEIVER_ID     = "RECEIVER.ID";
        public const string PLAYER_ID       = "PLAYER.ID";
        public const string ENEMY_ID        = "ENEMY.ID";
        public const string BULLET_ID       = "BULLET.ID";
        public const string BULLET_B_ID     = "BULLET.B.ID";
        public const string BUFF_ID         = "BUFF.ID";
        public const string MOB_ID          = "MOB.ID";
        public const string DIAMOND_ID      = "DIAMOND.ID";
        public const string SHAPE_ID        = "SHAPE.ID";
        public const string NAME            = "NAME";
        /// <summary>
        /// Position uses only X and Z, and rotation only Y. These three values leave out the dot
        /// that most other keys use.
        /// </summary>
        public const string POS_X           = "POSX";
        public const string POS_Z           = "POSZ";
        public const string ROT_Y           = "ROTY";
        public const string EXP             = "EXP";
        public const string IS_PROTECTED    = "IS.PROTECTED";
        public const string UPGRADE_NAME    = "UPGRADE.NAME";
        public const string BODY_NAME       = "BODY.NAME";
        public const string HEALTH_PERCENT  = "HEALTH.PERCENT";
        public const string SPEED           = "SPEED";
        public const string SCALE           = "SCALE";
        public const string PENETRATION     = "PENETRATION";
        public const string MOB_TYPE        = "MOB.TYPE";
        public const string DAMAGE          = "DAMAGE";
        /// <summary>
        /// Direction likewise has only X and Z components, but these keys keep the dot.
        /// </summary>
        public const string DIR_X           = "DIR.X";
        public const string DIR_Z           = "DIR.Z";
    }
}
