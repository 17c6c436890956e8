/*
 * Builds a scene, steps frames and compares the resulting rotations and positions. The billboard
 * test pitches the camera by 40 degrees. It expects the parallel billboard to copy the camera's
 * forward, and the near one to yaw toward +x with a pitch between 11.8 and 11.9 degrees. The far
 * one and the one not yet visible should stay unrotated. Visibility messages then turn the visible
 * one, and the static counter goes up to 1 and back to 0. The follower test moves the player and
 * the camera between two frames and checks where each follower ends.
 */
using UnityEngine;
using Xunit;

/// <summary>Jobs 16 and 17: billboards and followers.</summary>
public class CameraTests : SceneTest {
	[Fact]
	public void BillboardsTurnTowardsTheCamera () {
		var camera = MainCamera ();
		camera.transform.rotation = Quaternion.Euler (40, 0, 0);
		var parallel = Add<FaceCamObject> (Obj ("Parallel", "Untagged", 0, 0, 5));
		var near = Add<FaceCamObject2> (Obj ("Near", "Untagged", 10, 0, 0));
		var far = Add<FaceCamObject2> (Obj ("Far", "Untagged", 40, 0, 0));
		var character = Add<FaceCameraChar> (Obj ("Character", "Untagged", 0, 5, 10));
		Add<FaceCamTestCounter> (Obj ("Counter"));
		var visible = Add<FaceCamTest> (Obj ("Visible", "Untagged", -10, 0, 0));
		Engine.Frame ();
		Near (camera.transform.forward, parallel.transform.forward);
		Near (new Vector3 (1, 0, 0), Quaternion.Euler (0, near.transform.rotation.eulerAngles.y, 0) * Vector3.forward);
		Assert.InRange (near.transform.rotation.eulerAngles.x, 11.8f, 11.9f);
		Assert.Equal (Quaternion.identity, far.transform.rotation);
		Near (Vector3.forward, character.transform.forward);
		Assert.Equal (Quaternion.identity, visible.transform.rotation);
		Assert.Equal (0, FaceCamTestCounter.m_Counter);

		visible.gameObject.SendMessage ("OnBecameVisible");
		Engine.Frame ();
		Near (new Vector3 (-1, 0, 0), Quaternion.Euler (0, visible.transform.rotation.eulerAngles.y, 0) * Vector3.forward);
		Assert.Equal (1, FaceCamTestCounter.m_Counter);
		visible.gameObject.SendMessage ("OnBecameInvisible");
		Engine.Frame ();
		Assert.Equal (0, FaceCamTestCounter.m_Counter);
	}

	[Fact]
	public void FollowersKeepToTheirTargets () {
		var camera = MainCamera ();
		var player = Obj ("Player", "Player", 2, 0, 4);
		var map = Add<FollowCam> (Obj ("Map camera"), f => { f.targetPlayer = player.transform; f.targetMap = Obj ("Target", "Untagged", 10, 20, 0).transform; });
		var follower = Add<FollowObject> (Obj ("Follower"));
		Engine.Frame ();
		player.transform.position = new Vector3 (6, 0, 4);
		camera.transform.position = new Vector3 (1, 2, 3);
		Engine.Frame ();
		// The map camera is expected at (8, 10, 2) after the player has moved to (6, 0, 4) with
		// the map target at (10, 20, 0), while the follower sits exactly on the camera.
		Near (new Vector3 (8, 10, 2), map.transform.position);
		Near (new Vector3 (1, 2, 3), follower.transform.position);
	}
}
