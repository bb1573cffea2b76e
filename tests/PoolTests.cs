/*
 * Checks the pooling example on scene 2 and the pooling helpers. Button clicks spawn and despawn
 * clones, and the tests read the pool's clone list through reflection. Other tests cover a delayed
 * clone that despawns itself and a generic class pool that hands back stored instances. The rest
 * cover tiles filling an area, visibility against the main camera, and loading a prefab at a
 * position.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Lean;
using UnityEngine;
using Xunit;

public class PoolTests : Play
{
	static List<GameObject> Spawned()
	{
		var pool = Find("Pool").GetComponent<SimplePooling>();
		// Reads the private clones field by reflection, and ToList copies it, so later spawns
		// leave the list a test holds unchanged.
		return ((List<GameObject>)typeof(SimplePooling).GetField("clones", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(pool)).ToList();
	}

	[Fact]
	public void DespawnTakesTheNewestAndTheNextSpawnReusesIt()
	{
		// Despawning with nothing spawned must not print an error.
		Assert.DoesNotContain("[error]", Run("scene 2", "click Canvas/DespawnBtn"));
		Run("click Canvas/SpawnBtn", "click Canvas/SpawnBtn");
		var clones = Spawned();
		Assert.Equal(2, clones.Distinct().Count());
		// x² + y² must lie in 0..36, so each clone sits within radius 6 of the origin in the xy
		// plane.
		Assert.All(clones, c => Assert.InRange(c.transform.position.x * c.transform.position.x + c.transform.position.y * c.transform.position.y, 0, 36));
		Run("click Canvas/DespawnBtn");
		// Despawn takes the newest clone, index 1, and leaves the older one active, with its 2D
		// body's velocity and spin cleared.
		Assert.False(clones[1].activeSelf);
		Assert.True(clones[0].activeSelf);
		Assert.Equal(Vector2.zero, clones[1].GetComponent<Rigidbody2D>().velocity);
		Assert.Equal(0, clones[1].GetComponent<Rigidbody2D>().angularVelocity);
		Run("click Canvas/SpawnBtn");
		// The next spawn reuses the same inactive object at index 1 instead of making a new one.
		Assert.Same(clones[1], Spawned()[1]);
		Assert.True(clones[1].activeSelf);
	}

	[Fact]
	public void DelayedCloneDespawnsItselfAfterTheDelay()
	{
		Run("scene 2", "click Canvas/DelayedBtn");
		var clone = GameObject.Find("PooledBody(Clone)");
		Assert.Equal(new Vector3(1, 2, 0), clone.GetComponent<Rigidbody>().velocity);
		// The delay falls between 0.9 and 1.1 seconds: the clone is still active at 0.9 and
		// inactive 0.2 later.
		Run("wait 0.9");
		Assert.True(clone.activeSelf);
		Run("wait 0.2");
		Assert.False(clone.activeSelf);
		Assert.Equal(Vector3.zero, clone.GetComponent<Rigidbody>().velocity);
		Assert.Equal(Vector3.zero, clone.GetComponent<Rigidbody>().angularVelocity);
	}

	class Item
	{
		public int id;
	}

	[Fact]
	public void ClassPoolHandsBackDespawnedInstances()
	{
		// The pool holds nothing yet, so Spawn returns null.
		Assert.Null(LeanClassPool<Item>.Spawn());
		Item first = new Item { id = 1 }, second = new Item { id = 2 };
		LeanClassPool<Item>.Despawn(first);
		LeanClassPool<Item>.Despawn(second);
		// A predicate picks the matching instance, which then leaves the pool, so the same
		// predicate next yields null.
		Assert.Same(first, LeanClassPool<Item>.Spawn(i => i.id == 1));
		Assert.Null(LeanClassPool<Item>.Spawn(i => i.id == 1));
		// Without a predicate the remaining instance comes back, and after that the pool is empty.
		Assert.Same(second, LeanClassPool<Item>.Spawn());
		Assert.Null(LeanClassPool<Item>.Spawn());
	}

	[Fact]
	public void TilesRepeatTheSpriteOverTheScaledArea()
	{
		Run("scene 2", "wait 0.1");
		var tiles = Find("Tiles").transform;
		// Centres are compared as sorted formatted strings, so child order does not matter; the
		// six form a grid at x = -1, 0, 1 and y = -1, 1.
		var centres = Enumerable.Range(0, tiles.childCount).Select(i => tiles.GetChild(i).position.ToString()).OrderBy(p => p);
		Assert.Equal(new[] { "(-1.00, -1.00, 0.00)", "(-1.00, 1.00, 0.00)", "(0.00, -1.00, 0.00)", "(0.00, 1.00, 0.00)", "(1.00, -1.00, 0.00)", "(1.00, 1.00, 0.00)" }, centres);
		Assert.All(Enumerable.Range(0, 6), i => Assert.Equal(Vector3.one.ToString(), tiles.GetChild(i).lossyScale.ToString()));
		// The parent's own sprite renderer is switched off, so only the tiles are drawn.
		Assert.False(tiles.GetComponent<SpriteRenderer>().enabled);
	}

	[Fact]
	public void RendererIsVisibleOnlyInsideTheCamera()
	{
		Run("scene 2");
		var renderer = new GameObject("Sprite").AddComponent<SpriteRenderer>();
		// A new sprite at the origin is inside the main camera's view, while at x = 20 it is
		// outside.
		Assert.True(renderer.IsVisibleFrom(Camera.main));
		renderer.transform.position = new Vector3(20, 0, 0);
		Assert.False(renderer.IsVisibleFrom(Camera.main));
	}

	[Fact]
	public void TestButtonLoadsTheGame()
	{
		Assert.Contains("[scene] 1", Run("scene 2", "click Canvas/TestBtn"));
	}

	[Fact]
	public void LoadedPrefabStartsAtThePosition()
	{
		Assert.Equal(new Vector3(2, 3, 0), Util.LoadResPrefab("Prefab/Boom", new Vector3(2, 3, 0)).transform.position);
		// Without a position the prefab starts at the origin.
		Assert.Equal(Vector3.zero, Util.LoadResPrefab("Prefab/Boom").transform.position);
	}
}
