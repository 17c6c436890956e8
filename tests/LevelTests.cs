/*
 * Checks the level-building spawners: each gets tagged prefabs, and the test counts the tags
 * spawned. The creators are expected to be gone once they are done. LevelCreator puts its piece at
 * its own position under _parentObject after a delay. The random creators pick one of their
 * objects by the drawn number. The skeleton spawner is checked against the enemy count and the
 * presence of the lich.
 */
using UnityEngine;
using Xunit;

/// <summary>Jobs 19 and 20: level building and the skeleton spawner.</summary>
public class LevelTests : SceneTest {
	GameObject parent;

	LevelCreator Creator (int drawMin, int drawMax) {
		parent = Obj ("Level");
		return Add<LevelCreator> (Obj ("Creator", "Untagged", 4, 0, 2), c => {
			(c._rare_min, c._frequent_max) = (drawMin, drawMax);
			c._rareObject = new[] { Prefab ("Rare", "Rare") };
			c._usualObject = new[] { Prefab ("Usual", "Usual") };
			c._frequentObject = new[] { Prefab ("Frequent", "Frequent") };
			c._parentObject = parent;
		});
	}

	/// <summary>
	/// Each row gives a range that holds one whole number, 1, 5 or 20, together with the piece that
	/// number selects.
	/// </summary>
	[Theory]
	[InlineData (1, 2, "Rare")]
	[InlineData (5, 6, "Usual")]
	[InlineData (20, 21, "Frequent")]
	public void LevelCreatorSpawnsThePieceOfItsNumberUnderItsParent (int drawMin, int drawMax, string piece) {
		var creator = Creator (drawMin, drawMax);
		Engine.Run (0.4f);
		Assert.Equal (0, Count (piece));
		Engine.Run (0.2f);
		var spawned = GameObject.FindGameObjectWithTag (piece);
		Assert.Same (parent.transform, spawned.transform.parent);
		Assert.Equal (new Vector3 (4, 0, 2), spawned.transform.position);
		Assert.Equal (1, Count ("Rare") + Count ("Usual") + Count ("Frequent"));
		Assert.True (creator == null);
	}

	[Fact]
	public void LevelCreatorOnALevelCubeSpawnsNothing () {
		var creator = Creator (1, 2);
		// A LevelCube overlapping the creator's trigger box stops it from spawning, though the
		// creator still removes itself.
		Box (creator.gameObject, true);
		Box (Obj ("Cube", "LevelCube", 4, 0, 2));
		Engine.Run (1f);
		Assert.Equal (0, Count ("Rare"));
		Assert.True (creator == null);
	}

	/// <summary>
	/// With a range up to 13, 6 picks the second object, 11 the third, and 3 none of them.
	/// </summary>
	[Theory]
	[InlineData (13, 6, "Two")]
	[InlineData (13, 11, "Three")]
	[InlineData (13, 3, null)]
	public void RandomCreatorSpawnsTheObjectOfItsRange (int max, int number, string tag) {
		var creator = Add<RandomCreator> (Obj ("Creator"), c => {
			c._randomRangeMax = max;
			(c._object1, c._object2, c._object3) = (Prefab ("1", "One"), Prefab ("2", "Two"), Prefab ("3", "Three"));
		});
		Draw (0, max, number);
		Engine.Frame ();
		Engine.Frame ();
		Assert.Equal (tag == null ? 0 : 1, Count ("One") + Count ("Two") + Count ("Three"));
		if (tag != null) Assert.Equal (1, Count (tag));
		Assert.True (creator == null);
	}

	[Theory]
	[InlineData (0, "One")]
	[InlineData (4, "Two")]
	[InlineData (7, "Three")]
	[InlineData (9, "Four")]
	public void RandomLevelCreatorSpawnsTheObjectOfItsRange (int number, string tag) {
		var creator = Add<RandomLevelCreator> (Obj ("Creator"), c => {
			c._randomRangeMax = 10;
			(c._object1, c._object2, c._object3, c._object4) = (Prefab ("1", "One"), Prefab ("2", "Two"), Prefab ("3", "Three"), Prefab ("4", "Four"));
		});
		Draw (0, 10, number);
		Engine.Frame ();
		Engine.Frame ();
		Assert.Equal (1, Count (tag));
		Assert.Equal (1, Count ("One") + Count ("Two") + Count ("Three") + Count ("Four"));
		Assert.True (creator == null);
	}

	[Fact]
	public void SkeletonsSpawnWhileTheLichLivesAndEnemiesAreFew () {
		var lich = Obj ("Lich", "Enemy");
		Add<RandomSkelCreat> (Obj ("Spawner"), s => { s.m_Skeleton = Prefab ("Skeleton", "Enemy"); s.m_timer_Min = s.m_timer_Max = 25; });
		Draw (10, 60, 15);
		Engine.Frame ();
		Assert.Equal (1, Count ("Enemy"));
		// One skeleton appears within the first second, and the next between 3 and 4 s.
		Engine.Run (1f);
		Assert.Equal (2, Count ("Enemy"));
		Engine.Run (2f);
		Assert.Equal (2, Count ("Enemy"));
		Engine.Run (1f);
		Assert.Equal (3, Count ("Enemy"));

		// Six more skeletons make 9, and none spawn in 10 s, so the spawner holds back at that
		// count.
		for (int i = 0; i < 6; i++) Obj ("Skeleton", "Enemy");
		Engine.Run (10f);
		Assert.Equal (9, Count ("Enemy"));
		Object.Destroy (GameObject.Find ("Skeleton"));
		// Removing the lich and one skeleton leaves 7, below 9, yet none spawn: without the lich
		// there are no new skeletons.
		Object.Destroy (lich);
		Engine.Run (10f);
		Assert.Equal (7, Count ("Enemy"));
	}
}
