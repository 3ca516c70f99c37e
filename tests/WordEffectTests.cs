/*
 * Checks the word effect and the pool it comes from, each test through a fresh Host. A word
 * command shows its image, logs its sound, and over about 1.45 seconds the image grows, holds,
 * fades and rises before it goes inactive. The next word takes the same pooled object back with
 * its scale, alpha and rise reset. The pool test registers a prefab under a Resources path and
 * follows one object from GetItem through Abandon to reuse by the same name.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WordEffectTests
{
	[Fact]
	public void WordShowsBouncesFadesRisesAndGoesBackToThePool()
	{
		var host = new Host();
		string screen = host.Execute("word great");
		Assert.Contains("word: great", screen);
		Assert.Contains("log: sound: compose_great", screen);

		var word = host.Effects.GetComponentInChildren<WordEffect>();
		// At 0.8 seconds the image has grown to 1.1 and is still opaque; 0.65 seconds more (1.45
		// in all) it is clear, risen to 4.5 and inactive.
		Engine.Run(0.8f);
		Assert.Equal(1.1f, word.image.transform.localScale.x, 2);
		Assert.Equal(1f, word.image.color.a, 2);
		Engine.Run(0.65f);
		Assert.Equal(0f, word.image.color.a, 2);
		Assert.Equal(4.5f, word.transform.localPosition.y, 2);
		Assert.False(word.gameObject.activeSelf);
		Assert.DoesNotContain("word:", host.Screen());
	}

	[Fact]
	public void ShuffleWordPlaysTheChangeSoundAndReuseUndoesTheLastUse()
	{
		var host = new Host();
		string screen = host.Execute("word shuffle");
		var first = host.Effects.GetComponentInChildren<WordEffect>();
		Assert.Equal("shuffling", first.image.spriteName);
		Assert.Contains("log: sound: change_block", screen);
		Engine.Run(2);

		screen = host.Execute("word crazy");
		var second = host.Effects.GetComponentInChildren<WordEffect>();
		// Same object: the first word went back to the pool during its 2-second run, and the
		// second took it out again.
		Assert.Same(first, second);
		Assert.Contains("word: crazy (scale 0.10, alpha 1.00, rise 0.0)", screen);
	}

	[Fact]
	public void PoolHandsOutTakesBackAndReusesByName()
	{
		new Host();
		var parent = new GameObject("parent").transform;
		var crash = new GameObject("Crash_blue");
		crash.AddComponent<Crash_blue>();
		Resources.Register("Prefabs/Crash_blue", crash);

		var item = BMPool.GetItem<Crash_blue>("Crash_blue", parent);
		Assert.NotSame(crash, item.gameObject);
		Assert.Same(parent, item.transform.parent);
		Assert.True(item.gameObject.activeInHierarchy);

		BMPool.Abandon(item.gameObject);
		Assert.False(item.gameObject.activeSelf);
		// Another name gives another object even while one is abandoned, so reuse goes by name.
		var other = BMPool.GetItem("Block_Crash_Effect");
		Assert.NotSame(item.gameObject, other);
		Assert.Same(item.gameObject, BMPool.GetItem("Crash_blue", parent));
		Assert.True(item.gameObject.activeSelf);
	}
}
