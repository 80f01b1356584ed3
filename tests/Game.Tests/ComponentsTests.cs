/*
 * Plays scripted game sessions through text commands and checks the scene afterwards. The first
 * test covers the menu's floor scroll and pooled shop bullets, then a match with the Pirate hat:
 * camera follow, marker, parrot aim, upgrade zoom and a label clamped to the screen. The second
 * checks ServerTest's point spacing, its moving of a diamond, and its damaging and respawning of a
 * shape.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Job 23: the components that scenes and prefabs use around the game. Job 24: ServerTest.
/// </summary>
public class ComponentsTests
{
	static Transform Player()
	{
		return Session.Find<Transform>("Player");
	}

	[Fact]
	public void ComponentsFollowScrollTurnClampAndFire()
	{
		using (Session session = new Session())
		{
			// In the menu the floor scrolls and the shop preview tank fires from its pool of five.
			Material floor = GameObject.Find("Floor").GetComponent<Renderer>().material;
			Vector2 before = floor.mainTextureOffset;
			Transform pool = GameObject.Find("shopBulletPool").transform;
			Transform barrel = GameObject.Find("shopPlayer/Mesh/cannon/barrel").transform;
			session.Do("wait 0.1");
			Transform first = pool.GetChild(0);
			Assert.True(first.gameObject.activeSelf);
			float z = first.position.z;
			Assert.True(z > barrel.position.z);
			session.Do("wait 0.5");
			// Moving over 3 units in 0.5 s means the bullet travels faster than 6 units a second.
			Assert.True(first.position.z > z + 3f);
			// After its 2 s life it goes back to the pool and is the one fired next, from the barrel again.
			session.Do("wait 1.6");
			Assert.True(first.gameObject.activeSelf);
			// It is near the barrel again and the pool still has five children, so the bullet was
			// reused and no new one was made.
			Assert.True(first.position.z < z + 3f);
			Assert.Equal(5, pool.childCount);
			Vector2 after = floor.mainTextureOffset;
			// The waits total 0.1 + 0.5 + 1.6 = 2.2 s, so the offset grows about 0.1 a second on
			// each axis.
			Assert.Equal(before.x + 0.22f, after.x, 2);
			Assert.Equal(before.y + 0.22f, after.y, 2);

			PlayerPrefs_Saves.SaveConsumables(300);
			session.Do("click main_Gui/shop_Btn", "wait 0.65", "click shopHats_Btn", "wait 0.65", "click \"Button Pirate\"", "wait 0.65", "click shopUnlock_Gui/ok_Btn",
				"wait 0.65", "click main_Gui/play_Btn", "wait 0.5", "click aiDifficulty_Gui/ok_Btn", "wait 0.5");
			Camera camera = Camera.main;
			float startView = camera.orthographicSize;
			session.Do("down joystick 300 300", "drag joystick 400 300", "wait 2", "up joystick", "wait 1");
			Vector3 seen = camera.WorldToViewportPoint(Player().position);
			// After being pushed right for 2 s, the player stays in the middle fifth of the view,
			// so the camera has followed.
			Assert.InRange(seen.x, 0.4f, 0.6f);
			Assert.InRange(seen.y, 0.4f, 0.6f);
			Vector3 marker = GameObject.Find("PlayerMarker").transform.position;
			Assert.Equal(Player().position.x, marker.x, 3);
			Assert.Equal(Player().position.z - 3f, marker.z, 3);
			Assert.Equal(0.1f, marker.y, 3);

			// The parrot of the Pirate skin turns with the aim.
			Transform parrot = Player().Find("Mesh/Bodies/Pirate/Hat/Parrot");
			Assert.True(parrot.gameObject.activeInHierarchy);
			// Dragging the stick from 1500 to 1300 aims left, a yaw of 270 degrees for both the
			// body and the parrot.
			session.Do("down joystick 1500 300", "drag joystick 1300 300", "wait 1", "up joystick");
			Assert.Equal(270f, Player().Find("Mesh").eulerAngles.y, 1);
			Assert.Equal(270f, parrot.eulerAngles.y, 1);

			// After fourteen debug levels and a click on upgrade_1, the camera's orthographic size
			// must equal the chosen upgrade's View.
			session.Do("call Player UpgradeManager Debug_EarnLevel 14", "wait 0.1", "click upgrade_1", "wait 0.5");
			BaseUpgrade chosen = Player().GetComponent<UpgradeManager>().currentBaseUpgrade;
			Assert.True(chosen.View > startView);
			Assert.Equal(chosen.View, camera.orthographicSize, 3);

			session.Do("call clampedLabel GameObject SetActive true", "wait 0.1");
			RectTransform label = GameObject.Find("clampedLabel").GetComponent<RectTransform>();
			Vector3 overPlayer = camera.WorldToScreenPoint(Player().position);
			Assert.InRange(label.position.x, overPlayer.x - 10f, overPlayer.x + 10f);
			Assert.InRange(label.position.y, overPlayer.y - 10f, overPlayer.y + 10f);
			// The camera jumps far from the player: the label stops at the screen's edges (half its 120x40 size in).
			session.Do("call \"Main Camera\" Transform Translate 200,0,0", "wait 0.016");
			// 60 is 120 / 2 from the left edge; 1860 and 1060 then lie 60 and 20 in from the right
			// and top edges.
			Assert.Equal(60f, label.position.x, 3);
			session.Do("call \"Main Camera\" Transform Translate -400,-400,0", "wait 0.016");
			Assert.Equal(new Vector3(1860f, 1060f, 0f), label.position);
		}
	}

	[Fact]
	public void ServerTestLaysOutPointsAndServesShapesAndDiamonds()
	{
		using (Session session = new Session())
		{
			ServerTest server = Object.FindObjectOfType<ServerTest>();
			Assert.True(server.TestMode);
			ServerDiamond[] diamonds = server.ReturnDiamonds();
			ServerShape[] shapes = server.ReturnShapes();
			Assert.Equal(3, diamonds.Length);
			Assert.Equal(10, shapes.Length);
			// Copied, so adding the diamond and shape points below leaves ServerTest's own list
			// unchanged.
			List<Positions> points = new List<Positions>((List<Positions>)session.Host.Value("ServerTest", "ServerTest.AvailablePositions"));
			Assert.Equal(7, points.Count);
			foreach (ServerDiamond diamond in diamonds)
			{
				points.Add(diamond.positionValues);
			}
			foreach (ServerShape shape in shapes)
			{
				points.Add(shape.positionValues);
			}
			// 7 free points, 3 diamonds and 10 shapes make 20 points; all 190 pairs must be 3 or
			// more units apart.
			for (int i = 0; i < points.Count; i++)
			{
				for (int j = i + 1; j < points.Count; j++)
				{
					Assert.True(Vector3.Distance(points[i].GetPosition(), points[j].GetPosition()) >= 3f);
				}
			}

			Positions diamondAt = diamonds[1].positionValues;
			session.Do("call ServerTest ServerTest ExchangeDiamondPosition 1");
			// NotSame compares references: the diamond must get another Positions object.
			Assert.NotSame(diamondAt, server.ReturnDiamondPosition(1).positionValues);

			ServerShape target = shapes[4];
			Positions shapeAt = target.positionValues;
			float max = target.maxHealth;
			session.Do("call ServerTest ServerTest TakeDamageShape 4 5");
			Assert.Equal(max - 5f, target.currentHealth);
			// The percent is remaining health over maximum health, e.g. a maximum of 20 after 5
			// damage gives 0.75; the shape keeps its Positions.
			Assert.Contains("ReturnPercent = " + ((max - 5f) / max), session.Do("call ServerTest ServerTest ReturnPercent 4"));
			Assert.Same(shapeAt, server.ReturnShapePosition(4).positionValues);

			session.Do("call ServerTest ServerTest TakeDamageShape 4 " + max);
			// Damage equal to the full maximum gives full health again on a new Positions object,
			// and the percent reads 1.
			Assert.Equal(max, target.currentHealth);
			Assert.NotSame(shapeAt, server.ReturnShapePosition(4).positionValues);
			Assert.Contains("ReturnPercent = 1", session.Do("call ServerTest ServerTest ReturnPercent 4"));
		}
	}
}
