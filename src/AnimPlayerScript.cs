/*
 * Plays a sprite-sheet animation from a JSON atlas. Awake decodes the atlas once into a frame
 * order list and per-frame rectangles. Each Update then picks the current frame from elapsed time
 * and points the renderer's material at that rectangle of one of the textures. ReInitAnim restarts
 * the timing, and it needs the lists to be filled first because it calls Update.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class AnimPlayerScript : MonoBehaviour {
	
	public List<Texture2D> texturesAnim;
	
	ArrayList framesOrder;
	ArrayList framesUV;
	
	public TextAsset json;
	
	public float framesPerSecond = 10f;
	public int firstIndex;
	
	public int index;
	
	private float startTime;
	
	// Use this for initialization
	void Awake () {
		
		Hashtable ht = (Hashtable)MiniJSON.JsonDecode(json.text);
		
		framesOrder = (ArrayList)((Hashtable)((Hashtable)ht["animations"])["all"])["frames"];
		framesUV = (ArrayList)ht["frames"];
		
		ReInitAnim();
	}
	
	// Update is called once per frame
	void Update () {
		// The frame comes from elapsed time. At 10 fps, 2.35 s after start with firstIndex 0 gives
		// index 23, which wraps to 3 on a 20-entry order list.
		index = (int)((Time.time - startTime) * framesPerSecond) + firstIndex;
		index = index % framesOrder.Count;
		int frame = Convert.ToInt32(framesOrder[index]);
		
		// Each atlas entry is read as x, y, width, height in pixels and then the index of the
		// texture in texturesAnim.
		ArrayList animDimensions = (ArrayList)framesUV[frame];
		
		int posX = Convert.ToInt32(animDimensions[0]);
		int posY = Convert.ToInt32(animDimensions[1]);
		int sizeX = Convert.ToInt32(animDimensions[2]);
		int sizeY = Convert.ToInt32(animDimensions[3]);
		
		Texture2D tex = texturesAnim[Convert.ToInt32(animDimensions[4])];
		
		// UV origin is bottom-left while atlas rows count from the top, so Y is flipped: posY 0
		// and sizeY 64 on a 256-high texture give offset 0.75.
		Vector2 offset = new Vector2((float)posX/(float)tex.width,1-(float)(posY+sizeY)/(float)tex.height);
		
		Vector2 scale = new Vector2((float)sizeX/(float)tex.width,(float)sizeY/(float)tex.height);
		
		renderer.material.mainTexture = tex;
		renderer.material.SetTextureOffset("_MainTex",offset);
		renderer.material.SetTextureScale("_MainTex",scale);
	}
	
	public void ReInitAnim(){
		startTime = Time.time;
		index = 0;
		
		Update();
	}
}
