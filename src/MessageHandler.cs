/*
 * Handles the live traffic of a multiplayer session on the shared SmartFox connection that
 * NetworkUtils holds. Begin must run first: it checks that the connection is still up, subscribes
 * to extension, user-exit, connection-lost and ping events, turns on lag monitoring and announces
 * the local player to the room. Update then pumps the queued events each frame. Every extension
 * response goes through HandleMessage, which reads the command's fields and passes the decoded
 * values to MultiplayerController. Most commands that carry the ID of a player or enemy are
 * dropped when that ID is the local player's, so only other players are replicated.
 */
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class MessageHandler : MonoBehaviour
{
    [Header("REFERENCES")]
    public MPUi_Manager mpuimanager;
    public TextMeshProUGUI latencyText;
    public MultiplayerController mc;
    public GameController gc;

    private SmartFox sfs;   //connection object

    [HideInInspector] public bool isGameOverUI = false;

    /// <summary>
    /// Must run before any traffic can be handled, because `sfs` stays null until it does and
    /// Update pumps nothing.
    /// </summary>
    public void Begin()
    {
        if (!NetworkUtils.connection.IsConnected)
        {
            // A dropped connection sends the player back to the main scene without registering any
            // listeners.
            SceneManager.LoadScene("MainScene");
            return;
        }
        else
        {
            sfs = NetworkUtils.connection;
        }

        sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponce);
        sfs.AddEventListener(SFSEvent.USER_EXIT_ROOM, OnUserLeft);
        sfs.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
        sfs.AddEventListener(SFSEvent.PING_PONG, OnPingPong);

        // Lag monitoring produces the periodic PING_PONG events that OnPingPong shows as latency.
        sfs.EnableLagMonitor(true);

        //replicate
        Vector3 pos = gc.playerReferencesManager.thisTr.position;
        float angle = gc.playerReferencesManager.thisTr.rotation.eulerAngles.y;
        int exp = (int)gc.playerReferencesManager.upgradeManager.exp;
        string upgradeName = string.Empty;
        int buffID = -1;
        string bodyName = PlayerPrefs_Players.LoadSelectedPlayer_Name();
        int initialStars = gc.playerReferencesManager.statsManager.stars;
        
        //only for beginning by me
        mc.Send_UserJoined(NetworkUtils.localPlayerName, pos, angle, exp, upgradeName, buffID, bodyName, initialStars);
    }

    void Update()
    {
        // Events are queued by the client and only reach the listeners when pumped here on the
        // main thread.
        if (sfs != null)
            sfs.ProcessEvents();
    }

    private void OnApplicationQuit()
    {
        mpuimanager.Menu();
    }

    private void OnApplicationPause(bool isPaused)
    {
        // While the game-over UI is showing, pausing the app does not return to the menu.
        if (isGameOverUI)
            return;

        if (isPaused)
            mpuimanager.Menu();
    }

    private void OnPingPong(BaseEvent evt)
    {
        // The lag value is shown as whole milliseconds, for example 45 becomes "45ms".
        latencyText.text = (int)evt.Params["lagValue"] + "ms";
    }

    private void OnConnectionLost(BaseEvent e)
    {
        // Losing the connection clears the network state and returns the player to the main scene.
        NetworkUtils.Disconnect();
        SceneManager.LoadScene("MainScene");
    }

    private void OnExtensionResponce(BaseEvent e)
    {
        string cmd = (string)e.Params["cmd"];
        SFSObject dataObj = (SFSObject)e.Params["params"];

        HandleMessage(cmd, dataObj);
    }

    private void OnUserLeft(BaseEvent e)
    {
        User user = (User)e.Params["user"];

        // Uses the SmartFox user ID as the enemy key, which is the same ID space as "ENEMY.ID" in
        // the server messages.
        mc.Receive_RemoveEnemie(user.Id);
    }

    private void HandleMessage(string cmd, SFSObject objIn)
    {
        // Commands that match no case are ignored.
        switch (cmd)
        {
            case "SERVER.USER.JOINED":

                int newEnemyID = objIn.GetInt("ENEMY.ID");

                // Joins that echo the local player are skipped, so the local player is never added
                // as an enemy.
                if (newEnemyID != NetworkUtils.localPlayerID)
                {
                    string enemyName = objIn.GetUtfString("NAME");
                    // Newly joined enemies are placed on the ground plane at y 0, and their
                    // rotation is only around the Y axis.
                    Vector3 pos = new Vector3(objIn.GetFloat("POSX"), 0, objIn.GetFloat("POSZ"));
                    Vector3 rot = Vector3.up * objIn.GetFloat("ROTY");
                    float percent = objIn.GetFloat("HEALTH.PERCENT");
                    int exp = objIn.GetInt("EXP");
                    bool protection = objIn.GetBool("IS.PROTECTED");
                    string upgradeName = objIn.GetUtfString("UPGRADE.NAME");
                    int buffID = objIn.GetInt("BUFF.ID");
                    string bodyName = objIn.GetUtfString("BODY.NAME");
                    int initialStars = objIn.GetInt("STARS");

                    mc.Receive_AddEnemie(newEnemyID, enemyName, pos, rot, percent, exp, protection, upgradeName, buffID, bodyName, initialStars);
                }

                break;

            case "SERVER.UPDATE.ENEMIE_POSITION":

                int enemyID = objIn.GetInt("ENEMY.ID");

                if (enemyID != NetworkUtils.localPlayerID)
                {
                    // Position updates place enemies at height 2, unlike the joins and respawns,
                    // which use height 0.
                    Vector3 pos = new Vector3(objIn.GetFloat("POSX"), 2, objIn.GetFloat("POSZ"));
                    float rotY = objIn.GetFloat("ROTY");
                    mc.Receive_UpdateEnemiePosition(enemyID, pos, new Vector3(0,rotY,0));
                }

                break;

            case "SERVER.UPDATE.ENEMIE_INFO":

                int enemyInfoID = objIn.GetInt("ENEMY.ID");

                if (enemyInfoID != NetworkUtils.localPlayerID)
                {
                    float percentHealth = objIn.GetFloat("HEALTH.PERCENT");
                    int exp = objIn.GetInt("EXP");
                    bool isProtected = objIn.GetBool("IS.PROTECTED");

                    mc.Receive_UpdateEnemieInfo(enemyInfoID, percentHealth, exp, isProtected);
                }
                break;

            case "SERVER.SPAWN.BULLET":

                int bulletOwnerID = objIn.GetInt("OWNER.ID");

                // Bullets the local player fired are skipped here.
                if (bulletOwnerID != NetworkUtils.localPlayerID)
                {
                    int bulletID = objIn.GetInt("BULLET.ID");
                    Vector3 pos = new Vector3(objIn.GetFloat("POSX"), 2, objIn.GetFloat("POSZ"));
                    float rot = objIn.GetFloat("ROTY");
                    float speed = objIn.GetFloat("SPEED");
                    float scale = objIn.GetFloat("SCALE");

                    // The bullet's yaw becomes a rotation about the Y axis, and one scale value is
                    // applied to all three axes. For example, SCALE 1.5 gives (1.5, 1.5, 1.5).
                    mc.Receive_SpawnBullet(bulletOwnerID, bulletID, pos, Quaternion.Euler(Vector3.up * rot), speed, Vector3.one * scale);
                }

                break;

            case "SERVER.RECEIVE.DAMAGE":

                int senderID = objIn.GetInt("SENDER.ID");
                int receiverID = objIn.GetInt("RECEIVER.ID");
                float damage = objIn.GetFloat("DAMAGE");
                // Damage is not filtered by the local ID; both sender and receiver are passed on,
                // with a flat direction in the XZ plane.
                Vector3 direction = new Vector3(objIn.GetFloat("DIR.X"), 0, objIn.GetFloat("DIR.Z"));

                mc.Receive_ReceiveDamage(senderID, receiverID, damage, direction);

                break;

            case "SERVER.ENEMY.DIED":

                int deadEnemieID = objIn.GetInt("ENEMY.ID");
                int ownerID = objIn.GetInt("OWNER.ID");
                
                // Deaths are forwarded for every ID, including the local player's.
                mc.Receive_EnemyDied(deadEnemieID);

                break;

            case "SERVER.ENEMY.UPGRADE":

                int idEnemyUpgr = objIn.GetInt("ENEMY.ID");

                if (idEnemyUpgr != NetworkUtils.localPlayerID)
                {
                    string upgradeName = objIn.GetUtfString("UPGRADE.NAME");

                    mc.Receive_EnemyUpgrade(idEnemyUpgr, upgradeName);
                }

                break;

            case "SERVER.ENEMY.BUFF":

                int idEnemyBuff = objIn.GetInt("ENEMY.ID");

                if (idEnemyBuff != NetworkUtils.localPlayerID)
                {
                    int buffID = objIn.GetInt("BUFF.ID");

                    mc.Receive_EnemyBuff(idEnemyBuff, buffID);
                }
                break;

            case "SERVER.ENEMY.SPAWN.MOB":

                int idEnemySpawnMob = objIn.GetInt("ENEMY.ID");

                // Mob spawns, target updates and stop-shooting commands are only replayed for
                // other players' mobs.
                if (idEnemySpawnMob != NetworkUtils.localPlayerID)
                {
                    int mobID = objIn.GetInt("MOB.ID");
                    int mobType = objIn.GetInt("MOB.TYPE");
                    Vector3 mobPos = new Vector3(objIn.GetFloat("POSX"), 0f, objIn.GetFloat("POSZ"));

                    mc.Receive_EnemySpawnMob(idEnemySpawnMob, mobID, mobType, mobPos);
                }
                break;

            case "SERVER.ENEMY.UPDATE.MOB.TARGET":

                int idEnemyUpdateMob = objIn.GetInt("ENEMY.ID");

                if (idEnemyUpdateMob != NetworkUtils.localPlayerID)
                {
                    Vector3 dest = new Vector3(objIn.GetFloat("POSX"), 0f, objIn.GetFloat("POSZ"));
                    float newSpeed = objIn.GetFloat("SPEED");

                    mc.Receive_EnemyUpdateMobTarget(idEnemyUpdateMob, dest, newSpeed);
                }
                break;

            case "SERVER.ENEMY.STOP.SHOOTING.MOBS":

                int idEnemyStop = objIn.GetInt("ENEMY.ID");

                if (idEnemyStop != NetworkUtils.localPlayerID)
                {
                    mc.Receive_EnemyStopShootingMobs(idEnemyStop);
                }
                break;

            case "SERVER.DISABLE.BULLET":

                int deactivateBulletID = objIn.GetInt("BULLET.ID");

                // Bullet disables are not filtered by owner, so they also reach bullets the local
                // player fired.
                mc.Receive_DisableBullet(deactivateBulletID);
                break;

            case "SERVER.USER.EARN.EXP":

                // Experience in this command is for the local player and carries no enemy ID.
                int exp1 = objIn.GetInt("EXP");

                mc.Receive_Exp(exp1);

                break;

            case "SERVER.SPAWN.DIAMONDS":

                int diamondID = objIn.GetInt("DIAMOND.ID");
                float posXDiamond = objIn.GetFloat("POSX");
                float posZDiamond = objIn.GetFloat("POSZ");

                // Diamonds and shapes are world objects with their own IDs, so they are forwarded
                // without any local player check.
                mc.Receive_SpawnDiamond(diamondID, posXDiamond, posZDiamond);
                break;

            case "SERVER.CHANGE.DIAMOND":

                int diamondID1 = objIn.GetInt("DIAMOND.ID");
                float posXDiamond1 = objIn.GetFloat("POSX");
                float posZDiamond1 = objIn.GetFloat("POSZ");

                mc.Receive_ChangeDiamond(diamondID1, posXDiamond1, posZDiamond1);
                break;

            case "SERVER.USER.GOT.DIAMOND":

                // Carries no fields; it only tells the controller that the local player picked up
                // a diamond.
                mc.Receive_Diamond();

                break;

            case "SERVER.SPAWN.SHAPE":

                int shapeID = objIn.GetInt("SHAPE.ID");
                int shapeType = objIn.GetInt("SHAPE.TYPE");
                float posX = objIn.GetFloat("POSX");
                float posZ = objIn.GetFloat("POSZ");

                mc.Receive_SpawnShape(shapeID, shapeType, posX, posZ);
                break;

            case "SERVER.CHANGE.SHAPE":

                int shapeID1 = objIn.GetInt("SHAPE.ID");
                float posX1 = objIn.GetFloat("POSX");
                float posZ1 = objIn.GetFloat("POSZ");

                mc.Receive_ChangeShape(shapeID1, posX1, posZ1);
                break;

            case "SERVER.CHANGE.SHAPE.HEALTH":

                int shapeIDD = objIn.GetInt("SHAPE.ID");
                float healthP = objIn.GetFloat("HEALTH.PERCENT");

                // The shape's health arrives as a percentage rather than an absolute value.
                mc.Receive_ChangeShapeHealth(shapeIDD, healthP);
                break;

            case "SERVER.ENEMY.RESPAWN":

                // Respawns are not filtered by the local ID and reuse the join layout without the
                // name, health, protection, body and stars fields.
                int respawnID = objIn.GetInt("ENEMY.ID");
                Vector3 respawnPos = new Vector3(objIn.GetFloat("POSX"), 0, objIn.GetFloat("POSZ"));
                Vector3 respawnRot = Vector3.up * objIn.GetFloat("ROTY");
                int respawnExp = objIn.GetInt("EXP");
                string respawnUpgrade = objIn.GetUtfString("UPGRADE.NAME");
                int respawnBuffId = objIn.GetInt("BUFF.ID");

                mc.Receive_EnemyRespawn(respawnID, respawnPos, respawnRot, respawnExp, respawnUpgrade, respawnBuffId);

                break;
        }
    }
    
}
