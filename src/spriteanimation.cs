using UnityEngine;
using System.Collections;

/// <summary>
/// Scrolls the texture offset to step through sprite frames; anims holds the frame count of each
/// animation.
/// </summary>
public class spriteanimation : MonoBehaviour {
	
	
	
	public int[] anims;
	
	public int length;
	
	

	public float step=0.01f;
	
	public float delta;
	
	public float deltatime;
	
	public int breakanim;
	
	public int startanim;
	
	
	public bool Loop;
	
	public int currentanim;
	
	private float x;

	public float maxanim;
	
	public int skipframe;
	
	private int time;
	
	private int playing;
	
	
	
	// Use this for initialization
	void Start () {
		
		Debug.Log("Started Animscript");
		// length becomes the total frame count of all animations.
		for (int i=0; i<anims.Length; i++)
		{
			Debug.Log("animationcount");
			length+=anims[i];
		}
		
		Debug.Log("counting delta");
	}
	
	/// <summary>
	/// Setting breakanim to 1 and waiting a frame stops any running loop before this one resets the
	/// flag and starts; one that is still waiting stops as soon as it sees a newer animation playing.
	/// </summary>
	public IEnumerator PlayAnim(int num, bool loop)
	{
		Debug.Log("starting newanim");
		int anim=++playing;
		breakanim=1;
		yield return new WaitForEndOfFrame();
		
		
		
		Debug.Log("Animated");
		breakanim=0;
		// The animation's frames follow those of the animations before it on the sheet of length
		// frames.
		int first=0;
		for (int i=0; i<num; i++) first+=anims[i];
		if (loop)
		{
			while(true)
			{
				// A looping animation advances one frame per rendered frame; a one-shot animation
				// advances every 0.05 seconds.
				for (int x=0;x<anims[num];x++)
				{

				if (breakanim==1 || anim!=playing)
				{
					break;
				}


				
					renderer.material.mainTextureOffset=new Vector2((float)(first+x)/length, 1);
				
					yield return new WaitForEndOfFrame();
				}
				if (breakanim==1 || anim!=playing)
				{
					break;
				}
			}
		}
		else
		{
			for (int x=0;x<anims[num];x++)
			{
				if (breakanim==1 || anim!=playing)
				{
					break;
				}
			      renderer.material.mainTextureOffset=new Vector2((float)(first+x)/length, 1);
				
				yield return new WaitForSeconds(0.05f);
			}
		}
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		
		// Every skipframe+1 fixed steps the offset moves by step and wraps to 0 after passing
		// maxanim.
		if (time>=skipframe)
		{
		if (x<maxanim)
		{
			x+=step;
		}
		else
		{
			x=0;
		}
		renderer.material.mainTextureOffset=new Vector2(x, 1);
		time=0;
		}

		time+=1;
	}
	
}
