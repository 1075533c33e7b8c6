/*
 * Checks that AnimPlayerScript plays an animation's frames, given as atlas rectangles in JSON,
 * across two textures, setting the material's texture, offset and scale for each frame, and that
 * it loops back to the start.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class AnimTest {
	// In-process: the engine stand-in is static, so the object is made here and switched off at the end.
	[Fact]
	public void PlaysTheAtlasFramesInOrderAndLoops() {
		var atlas0 = new Texture2D(64, 64);
		var atlas1 = new Texture2D(128, 32);
		var go = new GameObject("AnimTest");
		go.SetActive(false);
		var anim = go.AddComponent<AnimPlayerScript>();
		anim.json = new TextAsset("{\"frames\":[[0,0,32,32,0],[32,16,32,16,0],[64,0,64,32,1]],\"animations\":{\"all\":{\"frames\":[1,2,0]}}}");
		anim.texturesAnim = new List<Texture2D> { atlas0, atlas1 };
		go.SetActive(true);
		Material m = go.renderer.material;
		Vector2 Get(string f) => (Vector2)typeof(Material).GetField(f, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m);
		void Check(Texture2D tex, float ox, float oy, float sx, float sy) {
			Assert.Same(tex, m.mainTexture);
			Assert.Equal(new[] { ox, oy, sx, sy }, new[] { Get("offset").x, Get("offset").y, Get("scale").x, Get("scale").y });
		}
		// The first entry is frame 1, [32,16,32,16] on the 64×64 atlas: scale 32/64 = 0.5 and
		// 16/64 = 0.25, offset x 32/64 = 0.5 and y 1 − (16+16)/64 = 0.5, counted from the bottom.
		Check(atlas0, 0.5f, 0.5f, 0.5f, 0.25f);
		for (int i = 0; i < 5; i++) Host.Frame();
		Assert.Equal(1, anim.index);
		// Frame 2 on the 128×32 atlas: scale 64/128 = 0.5 and 32/32 = 1, offset 64/128 = 0.5 and 1
		// − 32/32 = 0.
		Check(atlas1, 0.5f, 0f, 0.5f, 1f);
		for (int i = 0; i < 3; i++) Host.Frame();
		Check(atlas0, 0f, 0.5f, 0.5f, 0.5f);
		for (int i = 0; i < 3; i++) Host.Frame();
		Assert.Equal(0, anim.index);
		// After frame 0 the index wraps to 0, so frame 1 shows again.
		Check(atlas0, 0.5f, 0.5f, 0.5f, 0.25f);
		go.SetActive(false);
	}
}
