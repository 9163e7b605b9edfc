/*
 * Sets up the door model for each stage. It picks a goblin or skeleton texture by stage number and
 * edition, applies it to every child material, shows the door and plays Open on every child
 * Animation; in the shop the door is hidden. Awake caches those materials and animations, so every
 * later call relies on it having run.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Door : MonoBehaviour	
{

	protected ArrayList materialList = new ArrayList();
	protected ArrayList animList = new ArrayList();
	protected GameObject gameObj;		
	protected Transform TM;

	
	protected Texture tex_background_goblin;
	protected Texture tex_background_skeleton;
	
	public virtual void OnStageStart(int stageNum){	
		// Stages up to 10 use the goblin door, except in the lite version from stage 4 on; stage
		// 11 and above always use the skeleton door. For example, stage 5 in lite gives skeleton.
		if(stageNum <= 10){
			if(GameManager.instance.isLiteVersion && stageNum >= 4)
				SetBackgroundSkeleton();			
			else
				SetBackgroundGoblin();
		}else{		
			SetBackgroundSkeleton();
		}
		
		gameObj.SetActiveRecursively(true);
		OpenDoor();
	}
	
	public virtual void OnShopStart(){
		gameObj.SetActiveRecursively(false);
	}
	
	public virtual void OpenDoor(){
		SetAnim("Open");			
	}
	
	public virtual void CloseDoor(){
		SetAnim("Close");
	}
	
	public virtual void Awake(){			

		gameObj = this.gameObject;
		TM = this.transform;
		
		Component[] renderers = TM.GetComponentsInChildren(typeof(Renderer));
		for(int i=0;i<renderers.Length;i++)
			if(((Renderer)renderers[i]).material)
				materialList.Add(((Renderer)renderers[i]).material);
		
		Component[] anims = TM.GetComponentsInChildren(typeof(Animation));
		for(int i=0;i<anims.Length;i++)
			animList.Add((Animation)anims[i]);	

	}
	
	public virtual void SetBackgroundGoblin(){
		// Each texture is loaded from Resources once and reused on later stages.
		if(tex_background_goblin == null)
			tex_background_goblin = (Texture)Resources.Load("Texture/door");
		SetMainTexture(tex_background_goblin);
	}
	
	public virtual void SetBackgroundSkeleton(){
		if(tex_background_skeleton == null)
			tex_background_skeleton= (Texture)Resources.Load("Texture/door2");
		SetMainTexture(tex_background_skeleton);
	}
	
	public virtual void SetMainTexture(Texture tex){
		foreach(Material mat in materialList){				
			mat.mainTexture = tex;
		}
	}
	
	public virtual void SetAnim(string animName){
		foreach(Animation anim in animList){
			anim.CrossFade(animName, 0.01f);
			anim.wrapMode = WrapMode.Once;			
		}
	}
}
