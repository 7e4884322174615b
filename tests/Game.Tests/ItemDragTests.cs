/*
 * Checks how house items in the side panel are dragged and dropped. Build makes a slot that
 * accepts the items, a slot for another kind and three items wired to both, and stores them in
 * fields that the test body then reads. The test hands the items to the panel and moves them with
 * simulated touches. It drops one on nothing, one on the wrong slot and one on the matching slot,
 * and checks where each ends up and what the game counted.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class ItemDragTests : GameTest
{
	G13_HouseItem[] items;
	G_Helper slot, wrongSlot;

	/// <summary>
	/// Makes one drop target on the target layer with a 1 by 1 2D box. Its marker's e_Target holds
	/// the kind of item it accepts. Returns the G_Helper added to the same object.
	/// </summary>
	static G_Helper Slot(Transform root, string name, Vector3 pos, ETarget kind)
	{
		GameObject go = ShellScene.Make(name, root, pos);
		go.layer = ShellScene.TargetLayer;
		go.tag = "Target";
		ShellScene.Box2D(go, 1f, 1f, true);
		ShellScene.Add<scr_Target_Marker>(go).e_Target = kind;
		return ShellScene.Add<G_Helper>(go);
	}

	void Build(ShellScene sc)
	{
		Transform root = sc.roots["menu"].transform;
		// slot accepts t2, the kind every item needs; wrongSlot accepts t3, so a drop there must
		// be refused.
		slot = Slot(root, "Slot", new Vector3(-3f, -1f, 0f), ETarget.t2);
		wrongSlot = Slot(root, "WrongSlot", new Vector3(-3f, 2f, 0f), ETarget.t3);
		items = new G13_HouseItem[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject go = ShellScene.Make("Wall_" + i, root, new Vector3(0f, 0f, -0.5f));
			go.layer = ShellScene.ItemLayer;
			ShellScene.Box2D(go, 0.6f, 0.25f);
			G13_HouseItem item = items[i] = ShellScene.Add<G13_HouseItem>(go);
			item.m_Icon = ShellScene.Make("Icon", go.transform);
			item.m_Work = ShellScene.Make("Work", go.transform);
			item.m_Panel = sc.sm.m_SidePanel;
			item.e_NeedTarget = ETarget.t2;
			// The mask holds only the target layer's bit, so the item's ray can hit the slots but
			// not other items.
			item.m_RayMask = 1 << ShellScene.TargetLayer;
			item.m_Help_Obj = new[] { slot, wrongSlot };
		}
	}

	[Fact]
	public void PanelItemsFollowTheFingerReturnOffTargetAndLandOnTheirTarget()
	{
		Launch(Build);
		SwitchTo("menu");
		// What a game does to hand items over: enable dragging, fill the panel, slide it in.
		s.sm.m_itemController.Initilization();
		s.sm.m_SidePanel.SetItems(items.Cast<G_Following_Item>().ToList());
		s.sm.m_SidePanel.StartMove(true);
		// One second lets the panel finish sliding in before the resting positions are read.
		Engine.Run(1f);
		Vector3[] rest = items.Select(i => i.transform.position).ToArray();
		Near(new Vector3(7.3f, 0.6f, -0.75f), rest[0]);
		Near(new Vector3(7.3f, 1.2f, -0.75f), rest[2]);

		// Taken: the helpers show and the item follows the finger; dropped on nothing, it goes back.
		Engine.TouchDown(s.ToScreen(rest[0]));
		Engine.Frame();
		Engine.TouchMove(s.ToScreen(new Vector3(2f, -3f, 0f)));
		Engine.Run(0.2f);
		Assert.True(slot.gameObject.activeSelf);
		Assert.True(items[0].m_Work.activeSelf);
		// Casting to Vector2 drops z, so only the on-screen position is compared with the finger.
		Near(new Vector3(2f, -3f), (Vector2)items[0].transform.position);
		Engine.TouchUp();
		// Four seconds covers the glide back to the panel spot; the icon shows again and the
		// helpers hide.
		Engine.Run(4f);
		Near(rest[0], items[0].transform.position);
		Assert.True(items[0].m_Icon.activeSelf);
		Assert.False(slot.gameObject.activeSelf);

		// The slot for another kind of item does not take it either.
		s.Drag(rest[1], wrongSlot.transform.position);
		Engine.Run(4f);
		Near(rest[1], items[1].transform.position);
		// A refused drop leaves the job counter at zero.
		Assert.Equal(0, s.Current.m_JobCounter);

		s.Drag(rest[2], slot.transform.position);
		Engine.Run(1f);
		// A correct drop snaps the item onto the slot, turns the slot off, counts one job and
		// takes the item out of the panel, leaving 2 of the 3.
		Near((Vector2)slot.transform.position, (Vector2)items[2].transform.position);
		Assert.False(slot.m_enabled);
		Assert.Equal(1, s.Current.m_JobCounter);
		Assert.Equal(2, s.sm.m_SidePanel.m_Items.Count);
		// A sparkle lit where the item landed, then went out.
		GameObject sparkle = s.sm.m_Stars_PS_Item_Place.Single(p => p.activeSelf);
		// The sparkle sits one unit nearer the camera (z minus 1) than the placed item.
		Near(items[2].transform.position + new Vector3(0f, 0f, -1f), sparkle.transform.position);
		Engine.Run(2f);
		Assert.False(sparkle.activeSelf);
		NoExceptions();
	}
}
